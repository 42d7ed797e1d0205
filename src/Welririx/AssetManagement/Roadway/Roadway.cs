using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Roadway
{
	#region Roadway
	/// <summary>A roadway: a linear asset measured in feet from its start.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.ROADWAY")]
	public class Roadway : Component, IRoadway
	{
		#region Properties
		/// <summary>Key of the roadway.</summary>
		[Key, Column("COMPKEY")]
		public int AssetKey { get; set; }
		/// <summary>The roadway's ID.</summary>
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
		/// <summary>Distance of its start along the route, in feet.</summary>
		public double StartDistanceFeet { get; set; }
		/// <summary>Its length, in feet.</summary>
		public double RoadwayLengthInFeet { get; set; }
		/// <summary>What happened to the roadway (splits, merges, length changes).</summary>
		public IRoadwayHistoryCollection History
		{
			get { return GetCollection<IRoadwayHistoryCollection>("History", "Roadway"); }
		}
		#endregion
	}
	#endregion
}
