using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	#region ISubArea
	/// <summary>A sub-area of the agency.</summary>
	public interface ISubArea : IComponent, IComponentCode
	{
	}
	#endregion
}
