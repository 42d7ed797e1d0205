using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement
{
	#region HistoricalPerformanceIndicator
	/// <summary>A reading of a performance indicator of an asset, taken on a work order.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.HISTPERFIND")]
	public class HistoricalPerformanceIndicator : Component, IHistoricalPerformanceIndicator
	{
		#region Properties
		/// <summary>Key of the reading.</summary>
		[Key]
		public int PerformanceHistoryKey { get; set; }
		/// <summary>The asset's performance indicator read.</summary>
		[Column("PERFKEY")]
		public IAssetPerformanceIndicator PerformanceKey
		{
			get { return GetReference<IAssetPerformanceIndicator>("PerformanceKey"); }
			set { SetReference("PerformanceKey", value); }
		}
		/// <summary>The work order the reading was taken on.</summary>
		[Column("WORKORDER", RefProperty = "WorkOrderNumber")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		/// <summary>The value read.</summary>
		public double Value { get; set; }
		/// <summary>When it was read.</summary>
		public DateTime ReadingDate { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
