using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.CRM
{
	#region IIncident
	/// <summary>An incident reported to the agency.</summary>
	public interface IIncident : IComponent
	{
		/// <summary>Key of the incident.</summary>
		int IncidentKey { get; set; }
		/// <summary>Where.</summary>
		IAddress Address { get; set; }
		/// <summary>Location text.</summary>
		string Location { get; set; }
		/// <summary>Comments.</summary>
		string Comments { get; set; }
	}
	#endregion
}
