using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Use
{
	#region UseApplication
	/// <summary>An application for the use of a right of way or facility, linked to work orders.</summary>
	[Serializable]
	[Table("CDR_USE.USEAPPLICATION")]
	public class UseApplication : Component, IUseApplication
	{
		#region Properties
		/// <summary>Key of the application.</summary>
		[Key]
		public int UseApplicationKey { get; set; }
		/// <summary>Number of the application.</summary>
		[ID]
		public string ApplicationNumber { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
