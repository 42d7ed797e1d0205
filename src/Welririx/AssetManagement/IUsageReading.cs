using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement
{
	#region IUsageReading
	/// <summary>A usage reading (hours, miles) of an asset, taken on a work order.</summary>
	public interface IUsageReading : IComponent
	{
		/// <summary>The asset.</summary>
		IAsset Asset { get; set; }
		/// <summary>The work order the reading was taken on (1: none).</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>The value read.</summary>
		double Reading { get; set; }
		/// <summary>When it was read.</summary>
		DateTime ReadingDate { get; set; }
	}
	#endregion
}
