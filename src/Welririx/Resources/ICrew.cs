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
	}
	#endregion
}
