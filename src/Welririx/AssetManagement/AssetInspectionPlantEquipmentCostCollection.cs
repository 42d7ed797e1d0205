using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetInspectionPlantEquipmentCostCollection
	/// <summary>Plant equipment costs of inspections.</summary>
	[Serializable]
	public class AssetInspectionPlantEquipmentCostCollection : ComponentCollection<IAssetInspectionPlantEquipmentCost>, IAssetInspectionPlantEquipmentCostCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Inspection equals this value (unset: all).</summary>
		public int Inspection { get; set; }
		#endregion
	}
	#endregion
}
