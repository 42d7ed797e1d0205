using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionIndexBase
	/// <summary>The member of <see cref="InspectionIndex"/> named like the class (C# allows it only when inherited).</summary>
	[Serializable]
	public abstract class InspectionIndexBase : Component
	{
		/// <summary>Name of the index.</summary>
		[Column("INSPINDEX")]
		public string InspectionIndex { get; set; } = string.Empty;
	}
	#endregion

	#region InspectionIndex
	/// <summary>An index (condition rating) an inspection of an asset type records.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPECTIONINDEX")]
	public class InspectionIndex : InspectionIndexBase, IInspectionIndex
	{
		#region Properties
		/// <summary>Key of the index.</summary>
		[Key]
		public int InspectionIndexKey { get; set; }
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		#endregion
	}
	#endregion
}
