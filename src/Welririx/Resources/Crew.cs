using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region Crew
	/// <summary>A crew of employees charged together.</summary>
	[Serializable]
	[Table("RESOURCES.CREW")]
	public class Crew : Component, ICrew
	{
		#region Properties
		/// <summary>Key of the crew.</summary>
		[Key]
		public int CrewKey { get; set; }
		/// <summary>Code of the crew.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
