// STAND-IN for Welririx.CRM.SRInfoViewerChildApplet, the CRM module's service request screen that
// the work order viewer and the service request cost viewer open by moniker. The real one is the
// CRM module's own; this shows the shared read-only view (stubs/StandIns/ViewerStandIn.cs) of the
// service request in the database.
#region Using
using System;
using Welririx.Core;
using Welririx.StandIns;
#endregion

namespace Welririx.CRM
{
	/// <summary>The service request of the number, read-only.</summary>
	public class SRInfoViewerChildApplet : ViewerStandIn
	{
		protected override string Module { get { return "CRM"; } }
		protected override string Component { get { return "ServiceRequest"; } }
		protected override string[] Columns { get { return new[] { "ServiceRequest.ServiceRequestNumber", "ServiceRequest.Description", "ServiceRequest.IsAssigned", "ServiceRequest.IsResolved", "ServiceRequest.ScheduledStartDateTime" }; } }

		/// <summary>Opens on the service request.</summary>
		public override Result InitView(object requestNumber)
		{
			return OpenRecord("ServiceRequest.ServiceRequestNumber", Converter.CastToInt(requestNumber));
		}
	}
}
