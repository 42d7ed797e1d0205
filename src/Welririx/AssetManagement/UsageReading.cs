using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement
{
	#region UsageReading
	/// <summary>A usage reading (hours, miles) of an asset, taken on a work order.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.USAGEREADING")]
	public class UsageReading : Component, IUsageReading
	{
		#region Properties
		/// <summary>Key of the reading.</summary>
		[Key]
		public int UsageReadingKey { get; set; }
		/// <summary>The asset.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>The work order the reading was taken on (1: none).</summary>
		[Column("WORKORDER", RefProperty = "WorkOrderNumber")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		/// <summary>The value read.</summary>
		public double Reading { get; set; }
		/// <summary>When it was read.</summary>
		public DateTime ReadingDate { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
