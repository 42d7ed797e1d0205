using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionVehicleCost
	/// <summary>A vehicle cost of an inspection.</summary>
	public interface IAssetInspectionVehicleCost : IComponent
	{
		/// <summary>Units used.</summary>
		double QuantityUsed { get; set; }
		/// <summary>Total cost.</summary>
		decimal TotalCost { get; set; }
	}
	#endregion
}
