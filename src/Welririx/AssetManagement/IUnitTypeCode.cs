using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IUnitTypeCode
	/// <summary>A unit type code of an asset type.</summary>
	public interface IUnitTypeCode : IComponent, IComponentCode
	{
	}
	#endregion
}
