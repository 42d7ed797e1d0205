using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionTypeContractor
	/// <summary>Contracted work an inspection type needs.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPTYPECONT")]
	public class InspectionTypeContractor : Component, IInspectionTypeContractor
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int InspectionTypeContractorKey { get; set; }
		/// <summary>The asset type.</summary>
		public int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Hourly rate.</summary>
		public decimal Rate { get; set; }
		/// <summary>Hours.</summary>
		[Column("STDHRS")]
		public double StandardHours { get; set; }
		#endregion
	}
	#endregion
}
