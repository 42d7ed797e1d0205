// STAND-INS for the Incident module's screens that the work order viewer opens by moniker:
// Welririx.Incident.LookupIncidentApplet (link an incident) and IncidentViewerApplet (show the
// linked incident). The real ones are the Incident module's own; these show the shared lookup and
// read-only views (stubs/StandIns/) over the incidents in the database (Welririx.CRM.Incident).
#region Using
using System;
using Welririx.Core;
using Welririx.StandIns;
#endregion

namespace Welririx.Incident
{
	/// <summary>Incidents; the GridState's SelectedKey is the incident key.</summary>
	public class LookupIncidentApplet : LookupStandIn
	{
		protected override string Module { get { return "CRM"; } }
		protected override string Component { get { return "Incident"; } }
		protected override string[] Columns { get { return new[] { "Incident.IncidentKey", "Incident.Location", "Incident.Comments" }; } }
		protected override int FilterIndex { get { return 1; } }
	}

	/// <summary>The incident of the key, read-only.</summary>
	public class IncidentViewerApplet : ViewerStandIn
	{
		protected override string Module { get { return "CRM"; } }
		protected override string Component { get { return "Incident"; } }
		protected override string[] Columns { get { return new[] { "Incident.IncidentKey", "Incident.Location", "Incident.Comments", "Incident.Address.StreetNumber", "Incident.Address.StreetName" }; } }

		/// <summary>Opens on the incident.</summary>
		public override Result InitView(object incidentKey)
		{
			return OpenRecord("Incident.IncidentKey", Converter.CastToInt(incidentKey));
		}
	}
}
