using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeTool
	/// <summary>Tools an inspection type needs.</summary>
	public interface IInspectionTypeTool : IComponent
	{
		/// <summary>Key of the row.</summary>
		int InspectionTypeToolKey { get; set; }
		/// <summary>The asset type.</summary>
		int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>Tool needed.</summary>
		string ToolCode { get; set; }
		/// <summary>Tools needed.</summary>
		double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		double StandardUsage { get; set; }
	}
	#endregion
}
