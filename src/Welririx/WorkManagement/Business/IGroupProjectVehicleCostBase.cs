using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectVehicleCost that the cost deletion reads (key and what it is for); implemented by GroupProjectVehicleCost.</summary>
	public interface IGroupProjectVehicleCostBase : IComponent
	{
		/// <summary>The cost key of the group project vehicle cost base.</summary>
		int CostKey { get; set; }
		/// <summary>The vehicle of the group project vehicle cost base.</summary>
		Welririx.AssetManagement.Fleet.IVehicle Vehicle { get; set; }
	}
}
