using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionLaborCostCollection
	/// <summary>Labor costs of inspections.</summary>
	public interface IAssetInspectionLaborCostCollection : IComponentCollection
	{
	}
	#endregion
}
