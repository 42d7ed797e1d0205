using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	#region IArea
	/// <summary>An area of the agency (for addresses and assets).</summary>
	public interface IArea : IComponent, IComponentCode
	{
	}
	#endregion
}
