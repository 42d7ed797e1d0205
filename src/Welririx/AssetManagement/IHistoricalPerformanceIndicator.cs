using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement
{
	#region IHistoricalPerformanceIndicator
	/// <summary>A reading of a performance indicator of an asset, taken on a work order.</summary>
	public interface IHistoricalPerformanceIndicator : IComponent
	{
		/// <summary>Key of the reading.</summary>
		int PerformanceHistoryKey { get; set; }
		/// <summary>The asset's performance indicator read.</summary>
		IAssetPerformanceIndicator PerformanceKey { get; set; }
		/// <summary>The work order the reading was taken on.</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>The value read.</summary>
		double Value { get; set; }
		/// <summary>When it was read.</summary>
		DateTime ReadingDate { get; set; }
	}
	#endregion
}
