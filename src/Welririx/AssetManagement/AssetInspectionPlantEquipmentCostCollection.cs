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
		/// <summary>Loads only the items whose InspectionKey equals this value (unset: all).</summary>
		public int InspectionKey { get; set; }
		#endregion
	}
	#endregion
}
