using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionLaborCost
	/// <summary>A labor cost of an inspection.</summary>
	public interface IAssetInspectionLaborCost : IComponent
	{
		/// <summary>Hours worked.</summary>
		double HoursWorked { get; set; }
		/// <summary>Total cost.</summary>
		decimal TotalCost { get; set; }
	}
	#endregion
}
