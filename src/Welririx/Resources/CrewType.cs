using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region CrewType
	/// <summary>A kind of crew charged at one rate.</summary>
	[Serializable]
	[Table("RESOURCES.CREWTYPE")]
	public class CrewType : Component, ICrewType
	{
		#region Properties
		/// <summary>Key of the crew type.</summary>
		[Key]
		public int CrewTypeKey { get; set; }
		/// <summary>Code of the crew type.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Hourly rate.</summary>
		public decimal Rate { get; set; }
		#endregion
	}
	#endregion
}
