using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region HistoricalPerformanceIndicatorCollection
	/// <summary>The readings taken on a work order.</summary>
	[Serializable]
	public class HistoricalPerformanceIndicatorCollection : ComponentCollection<IHistoricalPerformanceIndicator>, IHistoricalPerformanceIndicatorCollection
	{
		#region Properties
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		public int WorkOrder { get; set; }
		#endregion
	}
	#endregion
}
