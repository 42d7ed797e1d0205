using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Storm
{
	#region StormServiceLine
	/// <summary>An asset of type storm service line: its row in the Storm tables.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_STORM.STORMSERVICELINE")]
	public class StormServiceLine : Component, IStormServiceLine
	{
		#region Properties
		/// <summary>Key of the asset.</summary>
		[Key, Column("COMPKEY")]
		public int AssetKey { get; set; }
		/// <summary>The unit ID.</summary>
		[ID, Column("UNITID")]
		public string ID { get; set; } = string.Empty;
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>The address.</summary>
		[Column("ADDRKEY")]
		public IAddress Address
		{
			get { return GetReference<IAddress>("Address"); }
			set { SetReference("Address", value); }
		}
		/// <summary>Location text qualifying the address.</summary>
		public string AddressQualifier { get; set; } = string.Empty;
		/// <summary>Area the asset lies in.</summary>
		[Column("AREA", RefProperty = "Code")]
		public IArea Area
		{
			get { return GetReference<IArea>("Area"); }
			set { SetReference("Area", value); }
		}
		/// <summary>Sub-area the asset lies in.</summary>
		[Column("SUBAREA", RefProperty = "Code")]
		public ISubArea SubArea
		{
			get { return GetReference<ISubArea>("SubArea"); }
			set { SetReference("SubArea", value); }
		}
		/// <summary>Unit type of the asset.</summary>
		[Column("UNITTYPE", RefProperty = "Code")]
		public IUnitTypeCode UnitType
		{
			get { return GetReference<IUnitTypeCode>("UnitType"); }
			set { SetReference("UnitType", value); }
		}
		/// <summary>Length.</summary>
		public double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		public string LengthUOM { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
