using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeVehicle
	/// <summary>Vehicles an inspection type needs.</summary>
	public interface IInspectionTypeVehicle : IComponent
	{
		/// <summary>Key of the row.</summary>
		int InspectionTypeVehicleKey { get; set; }
		/// <summary>The asset type.</summary>
		int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>Vehicle type needed.</summary>
		string VehicleCode { get; set; }
		/// <summary>Vehicles needed.</summary>
		double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		double StandardUsage { get; set; }
	}
	#endregion
}
