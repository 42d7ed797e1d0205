using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeFleetEquipment
	/// <summary>Fleet equipment an inspection type needs.</summary>
	public interface IInspectionTypeFleetEquipment : IComponent
	{
		/// <summary>Key of the row.</summary>
		int InspectionTypeFleetEquipmentKey { get; set; }
		/// <summary>The asset type.</summary>
		int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>Fleet equipment type needed.</summary>
		string EquipmentCode { get; set; }
		/// <summary>Units needed.</summary>
		double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		double StandardUsage { get; set; }
	}
	#endregion
}
