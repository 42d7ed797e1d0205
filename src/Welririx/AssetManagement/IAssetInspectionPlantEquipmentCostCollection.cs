using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionPlantEquipmentCostCollection
	/// <summary>Plant equipment costs of inspections.</summary>
	public interface IAssetInspectionPlantEquipmentCostCollection : IComponentCollection
	{
	}
	#endregion
}
