using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeContractor
	/// <summary>Contracted work an inspection type needs.</summary>
	public interface IInspectionTypeContractor : IComponent
	{
		/// <summary>Key of the row.</summary>
		int InspectionTypeContractorKey { get; set; }
		/// <summary>The asset type.</summary>
		int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>Hourly rate.</summary>
		decimal Rate { get; set; }
		/// <summary>Hours.</summary>
		double StandardHours { get; set; }
	}
	#endregion
}
