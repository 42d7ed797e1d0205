using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionFleetEquipmentCostCollection
	/// <summary>Fleet equipment costs of inspections.</summary>
	public interface IAssetInspectionFleetEquipmentCostCollection : IComponentCollection
	{
	}
	#endregion
}
