using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IHistoricalPerformanceIndicatorCollection
	/// <summary>The readings taken on a work order.</summary>
	public interface IHistoricalPerformanceIndicatorCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		int WorkOrder { get; set; }
	}
	#endregion
}
