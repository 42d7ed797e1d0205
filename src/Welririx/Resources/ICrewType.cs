using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region ICrewType
	/// <summary>A kind of crew charged at one rate.</summary>
	public interface ICrewType : IComponent
	{
	}
	#endregion
}
