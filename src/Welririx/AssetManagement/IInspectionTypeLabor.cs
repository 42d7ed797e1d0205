using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IInspectionTypeLabor
	/// <summary>Labor an inspection type needs: hours of a job class.</summary>
	public interface IInspectionTypeLabor : IComponent
	{
		/// <summary>Key of the row.</summary>
		int InspectionTypeLaborKey { get; set; }
		/// <summary>The asset type.</summary>
		int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>Job class needed.</summary>
		string JobClass { get; set; }
		/// <summary>Number of people.</summary>
		double QuantityRequired { get; set; }
		/// <summary>Hours each.</summary>
		double StandardHours { get; set; }
	}
	#endregion
}
