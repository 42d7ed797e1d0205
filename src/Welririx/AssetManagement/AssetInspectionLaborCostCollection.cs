using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetInspectionLaborCostCollection
	/// <summary>Labor costs of inspections.</summary>
	[Serializable]
	public class AssetInspectionLaborCostCollection : ComponentCollection<IAssetInspectionLaborCost>, IAssetInspectionLaborCostCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Inspection equals this value (unset: all).</summary>
		public int Inspection { get; set; }
		#endregion
	}
	#endregion
}
