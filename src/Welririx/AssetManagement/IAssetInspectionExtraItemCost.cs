using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionExtraItemCost
	/// <summary>An extra item cost of an inspection.</summary>
	public interface IAssetInspectionExtraItemCost : IComponent
	{
	}
	#endregion
}
