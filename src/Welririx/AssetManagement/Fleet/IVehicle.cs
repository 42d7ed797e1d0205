using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Fleet
{
	#region IVehicle
	/// <summary>A vehicle of the fleet: an asset whose usage (hours or miles) is recorded and charged at the rate of its unit type.</summary>
	public interface IVehicle : IComponent, IBaseAsset
	{
		/// <summary>The unit type (vehicle type) whose rate the unit is charged at; reads as its code where a string is expected.</summary>
		VehicleType UnitType { get; set; }
		/// <summary>Usage recorded so far (hours or miles).</summary>
		double TotalUsage { get; set; }
		/// <summary>Number of the work order or group project that last added usage.</summary>
		int TotalUsageSource { get; set; }
		/// <summary>What last added usage.</summary>
		TotalUsageSourceType TotalUsageSourceType { get; set; }
		/// <summary>Licence the unit belongs to.</summary>
		string SystemLicense { get; set; }
		/// <summary>The unit itself, loaded by key when it was not yet.</summary>
		IVehicle Detail { get; }
		/// <summary>Updates the unit and, when its total usage changed since it was loaded, records a usage reading of the new total dated chargeDate.</summary>
		Result Update(DateTime chargeDate);
		/// <summary>Loads the unit whose unit ID is ID (NoDataFound when none).</summary>
		Result LoadAssetByIDandType();
	}
	#endregion
}
