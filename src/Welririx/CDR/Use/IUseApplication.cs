using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Use
{
	#region IUseApplication
	/// <summary>An application for the use of a right of way or facility, linked to work orders.</summary>
	public interface IUseApplication : IComponent
	{
		/// <summary>Key of the application.</summary>
		int UseApplicationKey { get; set; }
		/// <summary>Number of the application.</summary>
		string ApplicationNumber { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
	}
	#endregion
}
