using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionPlantEquipmentCost
	/// <summary>A plant equipment cost of an inspection.</summary>
	public interface IAssetInspectionPlantEquipmentCost : IComponent
	{
		/// <summary>Key of the cost.</summary>
		int CostKey { get; set; }
		/// <summary>Number of the inspection.</summary>
		int InspectionKey { get; set; }
		/// <summary>Key of the inspection type.</summary>
		int InspectionType { get; set; }
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>Plant equipment type charged.</summary>
		string EquipmentCode { get; set; }
		/// <summary>Units used.</summary>
		double QuantityUsed { get; set; }
		/// <summary>Total cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>When it was charged.</summary>
		DateTime ChargeDateTime { get; set; }
	}
	#endregion
}
