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
		/// <summary>Loads only the items whose InspectionKey equals this value (unset: all).</summary>
		public int InspectionKey { get; set; }
		#endregion
	}
	#endregion
}
