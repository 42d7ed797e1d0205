/*
 * Maps a reported incident to the CRM.INCIDENT table: the address is a component reference held
 * through the base class, and location and comments are text that starts as empty strings.
 */
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.CRM
{
	#region Incident
	/// <summary>An incident reported to the agency.</summary>
	[Serializable]
	[Table("CRM.INCIDENT")]
	public class Incident : Component, IIncident
	{
		#region Properties
		/// <summary>Key of the incident.</summary>
		[Key]
		public int IncidentKey { get; set; }
		/// <summary>Where.</summary>
		[Column("ADDRKEY")]
		public IAddress Address
		{
			// The getter and setter both pass the key "Address", so this string must be changed in
			// both places or they stop sharing one reference.
			get { return GetReference<IAddress>("Address"); }
			set { SetReference("Address", value); }
		}
		/// <summary>Location text.</summary>
		public string Location { get; set; } = string.Empty;
		/// <summary>Comments.</summary>
		public string Comments { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
