using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionTypeBase
	/// <summary>The member of <see cref="InspectionType"/> named like the class (C# allows it only when inherited).</summary>
	[Serializable]
	public abstract class InspectionTypeBase : Component
	{
		/// <summary>Code of the inspection type.</summary>
		[ID, Column("INSPTYPE")]
		public string InspectionType { get; set; } = string.Empty;
	}
	#endregion

	#region InspectionType
	/// <summary>An inspection type of an asset type.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPECTIONTYPE")]
	public class InspectionType : InspectionTypeBase, IInspectionType
	{
		#region Properties
		/// <summary>Key of the inspection type.</summary>
		[Key, Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>The asset type inspected.</summary>
		[Column("ASSETTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Unit the inspections of this type are counted in (code).</summary>
		public string UnitOfWork { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
