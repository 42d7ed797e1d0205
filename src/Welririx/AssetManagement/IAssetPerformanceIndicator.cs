using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement
{
	#region IAssetPerformanceIndicator
	/// <summary>A performance indicator of an asset: the range its readings should keep, and the work order to create when a reading leaves it.</summary>
	public interface IAssetPerformanceIndicator : IComponent
	{
		/// <summary>Key of the indicator.</summary>
		int PerformanceKey { get; set; }
		/// <summary>The asset.</summary>
		IAsset Asset { get; set; }
		/// <summary>The indicator measured.</summary>
		IPerformanceIndicatorCode Code { get; set; }
		/// <summary>Lowest acceptable reading.</summary>
		double LowestValue { get; set; }
		/// <summary>Highest acceptable reading.</summary>
		double HighestValue { get; set; }
		/// <summary>What a reading out of range does: never, confirm or always create a work order.</summary>
		AlwaysConfirmNever CreateWorkOrder { get; set; }
		/// <summary>Activity of the work order created.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>Standard work order to create instead (unset: none).</summary>
		IStandardWorkOrder StandardWorkOrder { get; set; }
	}
	#endregion
}
