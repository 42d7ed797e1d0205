using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionVehicleCostCollection
	/// <summary>Vehicle costs of inspections.</summary>
	public interface IAssetInspectionVehicleCostCollection : IComponentCollection
	{
	}
	#endregion
}
