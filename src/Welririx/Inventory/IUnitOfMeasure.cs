using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IUnitOfMeasure
	/// <summary>A unit parts are stocked or issued in.</summary>
	public interface IUnitOfMeasure : IComponent, IComponentCode
	{
	}
	#endregion
}
