using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement
{
	#region AssetPerformanceIndicator
	/// <summary>A performance indicator of an asset: the range its readings should keep, and the work order to create when a reading leaves it.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETPERFIND")]
	public class AssetPerformanceIndicator : Component, IAssetPerformanceIndicator
	{
		#region Properties
		/// <summary>Key of the indicator.</summary>
		[Key, Column("PERFKEY")]
		public int PerformanceKey { get; set; }
		/// <summary>The asset.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>The indicator measured.</summary>
		[Column("CODE", RefProperty = "Code")]
		public IPerformanceIndicatorCode Code
		{
			get { return GetReference<IPerformanceIndicatorCode>("Code"); }
			set { SetReference("Code", value); }
		}
		/// <summary>Lowest acceptable reading.</summary>
		public double LowestValue { get; set; }
		/// <summary>Highest acceptable reading.</summary>
		public double HighestValue { get; set; }
		/// <summary>What a reading out of range does: never, confirm or always create a work order.</summary>
		public AlwaysConfirmNever CreateWorkOrder { get; set; }
		/// <summary>Activity of the work order created.</summary>
		[Column("ACTKEY")]
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>Standard work order to create instead (unset: none).</summary>
		[Column("STDWOKEY")]
		public IStandardWorkOrder StandardWorkOrder
		{
			get { return GetReference<IStandardWorkOrder>("StandardWorkOrder"); }
			set { SetReference("StandardWorkOrder", value); }
		}
		#endregion
	}
	#endregion
}
