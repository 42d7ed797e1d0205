using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.UsageArea
{
	#region IUsageArea
	/// <summary>An asset of type usage area: its row in the UsageArea tables.</summary>
	public interface IUsageArea : IComponent, IBaseAsset
	{
		/// <summary>Area.</summary>
		double AreaSize { get; set; }
		/// <summary>Unit of the area.</summary>
		string AreaSizeUnitOfMeasure { get; set; }
	}
	#endregion
}
