// STAND-INS for the CRM module's service request lookups that the first commit opens by moniker:
// Welririx.CRM.SRLookupApplet (create screen, work order lookup and viewer) and SRLookupLiteApplet
// (bulk completion, dashboard items). The real ones are the CRM module's search screens; these
// show the shared lookup view (stubs/StandIns/LookupStandIn.cs) over the service requests in the
// database; the GridState's SelectedKey is the request number the callers put in their field.
#region Using
using System;
using Welririx.Core;
using Welririx.StandIns;
#endregion

namespace Welririx.CRM
{
	/// <summary>Service requests whose number starts with the caller's; SelectedKey is the request number.</summary>
	public class SRLookupApplet : LookupStandIn
	{
		protected override string Module { get { return "CRM"; } }
		protected override string Component { get { return "ServiceRequest"; } }
		protected override string[] Columns { get { return new[] { "ServiceRequest.ServiceRequestNumber", "ServiceRequest.Description", "ServiceRequest.IsResolved" }; } }

		/// <summary>Opens on the requests starting with the number (0: all); the flags are the real screen's window modes.</summary>
		public Result InitView(bool modal, bool popupMode, int requestNumber)
		{
			return OpenLookup(requestNumber > 0 ? requestNumber.ToString() : null, null);
		}
	}

	/// <summary>The service requests (the dashboard's and bulk completion's link field); SelectedKey is the request number.</summary>
	public class SRLookupLiteApplet : SRLookupApplet
	{
	}
}
