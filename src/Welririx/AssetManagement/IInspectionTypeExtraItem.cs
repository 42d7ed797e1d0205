using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeExtraItem
	/// <summary>Extra items an inspection type needs.</summary>
	public interface IInspectionTypeExtraItem : IComponent
	{
		/// <summary>Key of the row.</summary>
		int InspectionTypeExtraItemKey { get; set; }
		/// <summary>The asset type.</summary>
		int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>Extra item needed.</summary>
		string ExtraItemCode { get; set; }
		/// <summary>Items needed.</summary>
		double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		double StandardUsage { get; set; }
	}
	#endregion
}
