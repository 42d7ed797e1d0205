using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionTypeLabor
	/// <summary>Labor an inspection type needs: hours of a job class.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPTYPELABR")]
	public class InspectionTypeLabor : Component, IInspectionTypeLabor
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int InspectionTypeLaborKey { get; set; }
		/// <summary>The asset type.</summary>
		public int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Job class needed.</summary>
		public string JobClass { get; set; } = string.Empty;
		/// <summary>Number of people.</summary>
		[Column("QTYREQD")]
		public double QuantityRequired { get; set; }
		/// <summary>Hours each.</summary>
		[Column("STDHRS")]
		public double StandardHours { get; set; }
		#endregion
	}
	#endregion
}
