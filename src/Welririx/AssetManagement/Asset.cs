using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.AssetManagement
{
	#region Asset
	/// <summary>An asset: one thing the agency maintains.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSET")]
	public class Asset : Component, IAsset
	{
		#region Properties
		/// <summary>Key of the asset.</summary>
		[Key, Column("COMPKEY")]
		public int AssetKey { get; set; }
		/// <summary>The asset's unit ID.</summary>
		[ID, Column("UNITID")]
		public string ID { get; set; } = string.Empty;
		/// <summary>Second unit ID.</summary>
		[Column("UNITID2")]
		public string ID2 { get; set; } = string.Empty;
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>Unit type of the asset.</summary>
		public string UnitType { get; set; } = string.Empty;
		/// <summary>Description of the unit.</summary>
		public string UnitDesc { get; set; } = string.Empty;
		/// <summary>Area.</summary>
		public string Area { get; set; } = string.Empty;
		/// <summary>Sub-area.</summary>
		public string SubArea { get; set; } = string.Empty;
		/// <summary>Parallel line number.</summary>
		public string ParallelLineNumber { get; set; } = string.Empty;
		/// <summary>Location text qualifying the address.</summary>
		public string AddressQualifier { get; set; } = string.Empty;
		/// <summary>The asset's address.</summary>
		[Column("ADDRKEY")]
		public IAddress Address
		{
			get { return GetReference<IAddress>("Address"); }
			set { SetReference("Address", value); }
		}
		/// <summary>The asset at the start of a linear asset (its upstream node).</summary>
		[Column("UNITIDASSET")]
		public IAsset UnitIDAsset
		{
			get { return GetReference<IAsset>("UnitIDAsset"); }
			set { SetReference("UnitIDAsset", value); }
		}
		/// <summary>The asset at the end of a linear asset (its downstream node).</summary>
		[Column("UNITID2ASSET")]
		public IAsset UnitID2Asset
		{
			get { return GetReference<IAsset>("UnitID2Asset"); }
			set { SetReference("UnitID2Asset", value); }
		}
		/// <summary>Asset type of the start node.</summary>
		[Column("UNITIDTYPE")]
		public IAssetType UnitIDType
		{
			get { return GetReference<IAssetType>("UnitIDType"); }
			set { SetReference("UnitIDType", value); }
		}
		/// <summary>Asset type of the end node.</summary>
		[Column("UNITID2TYPE")]
		public IAssetType UnitID2Type
		{
			get { return GetReference<IAssetType>("UnitID2Type"); }
			set { SetReference("UnitID2Type", value); }
		}
		/// <summary>The asset's warranties.</summary>
		public IAssetWarrantyCollection Warranties
		{
			get { return GetCollection<IAssetWarrantyCollection>("Warranties", "Asset"); }
		}
		/// <summary>The asset's safety messages.</summary>
		public IAssetSafetyMessagesCollection SafetyMessages
		{
			get { return GetCollection<IAssetSafetyMessagesCollection>("SafetyMessages", "Asset"); }
		}
		#endregion

		#region Detail
		[NonSerialized]
		private IAssetDetail m_Detail;

		/// <summary>
		/// The asset as the component of its asset type (AssetType.ComponentMoniker, e.g. the
		/// vehicle), loaded by the asset's key when first read. A type that names no component,
		/// or a key with no row there, gives a detail without component.
		/// </summary>
		[NotMapped]
		public IAssetDetail Detail
		{
			get
			{
				if (m_Detail == null || (m_Detail.Component != null && !Equals(m_Detail.Component.PrimaryKey, AssetKey)))
				{
					IComponent comp = null;
					string moniker = AssetType.ComponentMoniker;
					if (!string.IsNullOrEmpty(moniker) && AssetKey > 0)
					{
						comp = ServerApplication.NewComponent(moniker, UserInfo);
						if (comp != null)
						{
							Result r = comp.SetProperty("AssetKey", AssetKey);
							if (r.IsSuccess) r += comp.LoadByKey();
							if (!r.IsSuccess || r.IsNoDataFound) comp = null;
						}
					}
					m_Detail = new AssetDetail(comp);
				}
				return m_Detail;
			}
		}
		#endregion

		#region GetFormattedAssetID
		/// <summary>
		/// The unit ID as screens show it: for a linear asset between two nodes (UnitIDAsset and
		/// UnitID2Asset set) "from node - to node" after the ID when it has none of its own;
		/// else the ID, followed by " / ID2" when it has a second ID.
		/// </summary>
		public string GetFormattedAssetID()
		{
			string id = (ID ?? string.Empty).Trim();
			string id2 = (ID2 ?? string.Empty).Trim();
			if (id.Length == 0 && AutoLoad)
			{
				string from = UnitIDAsset.ID;
				string to = UnitID2Asset.ID;
				if (!string.IsNullOrEmpty(from) || !string.IsNullOrEmpty(to))
					return (from ?? string.Empty).Trim() + " - " + (to ?? string.Empty).Trim();
			}
			return id2.Length > 0 ? id + " / " + id2 : id;
		}
		#endregion
	}
	#endregion
}
