using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ICrew
	/// <summary>A crew of employees charged together.</summary>
	public interface ICrew : IComponent
	{
		/// <summary>Key of the crew.</summary>
		int CrewKey { get; set; }
		/// <summary>Code of the crew.</summary>
		string Code { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
	}
	#endregion
}
