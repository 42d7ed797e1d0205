using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetInspectionFleetEquipmentCostCollection
	/// <summary>Fleet equipment costs of inspections.</summary>
	[Serializable]
	public class AssetInspectionFleetEquipmentCostCollection : ComponentCollection<IAssetInspectionFleetEquipmentCost>, IAssetInspectionFleetEquipmentCostCollection
	{
		#region Properties
		/// <summary>Loads only the items whose InspectionKey equals this value (unset: all).</summary>
		public int InspectionKey { get; set; }
		#endregion
	}
	#endregion
}
