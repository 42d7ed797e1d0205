using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Planning;
using Welririx.Resources;

namespace Welririx.AssetManagement
{
	#region AssetInspection
	/// <summary>An inspection of an asset.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETINSPECTION")]
	public class AssetInspection : Component, IAssetInspection
	{
		#region Properties
		/// <summary>Number of the inspection.</summary>
		[Key, Column("INSPKEY")]
		public int InspectionNumber { get; set; }
		/// <summary>The asset inspected.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>Code of the inspection type.</summary>
		[Column("INSPTYPE")]
		public string InspectionType { get; set; } = string.Empty;
		/// <summary>Key of the inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Responsibility code.</summary>
		[Column("RESP")]
		public string Responsibility { get; set; } = string.Empty;
		/// <summary>When the inspection was completed.</summary>
		[Column("COMPDTTM")]
		public DateTime CompletedDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the inspection is scheduled.</summary>
		[Column("SCHEDDTTM")]
		public DateTime ScheduledDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the inspection started.</summary>
		[Column("STARTDTTM")]
		public DateTime StartDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>The inspector assigned.</summary>
		[Column("ASSIGNEDTO", RefProperty = "EmployeeID")]
		public IEmployee AssignedTo
		{
			get { return GetReference<IEmployee>("AssignedTo"); }
			set { SetReference("AssignedTo", value); }
		}
		/// <summary>Key shared by the inspections made together (one form for several assets).</summary>
		[Column("COMMONKEY")]
		public int CommonInspectionKey { get; set; }
		/// <summary>Start of the inspected stretch of a linear asset, in feet.</summary>
		public double LinearFromFeet { get; set; }
		/// <summary>End of the inspected stretch of a linear asset, in feet.</summary>
		public double LinearToFeet { get; set; }
		/// <summary>The resource plan the inspection counts against (0: none).</summary>
		public int PlanKey { get; set; }
		#endregion
	}
	#endregion
}
