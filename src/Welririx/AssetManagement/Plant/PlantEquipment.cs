using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Plant
{
	#region PlantEquipment
	/// <summary>A unit of plant equipment: an asset whose usage (hours or miles) is recorded and charged at the rate of its unit type.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_PLANT.PLANTEQUIPMENT")]
	public class PlantEquipment : Component, IPlantEquipment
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
		/// <summary>Description of the unit.</summary>
		public string UnitDesc { get; set; } = string.Empty;
		/// <summary>The unit type (plant equipment type) whose rate the unit is charged at; reads as its code where a string is expected.</summary>
		[Column("UNITTYPE", RefProperty = "Code")]
		public PlantEquipmentType UnitType
		{
			get { return GetReference<PlantEquipmentType>("UnitType"); }
			set { SetReference("UnitType", value); }
		}
		/// <summary>Usage recorded so far (hours or miles).</summary>
		public double TotalUsage { get; set; }
		/// <summary>Number of the work order or group project that last added usage.</summary>
		public int TotalUsageSource { get; set; }
		/// <summary>What last added usage.</summary>
		public TotalUsageSourceType TotalUsageSourceType { get; set; }
		/// <summary>Licence the unit belongs to.</summary>
		public string SystemLicense { get; set; } = string.Empty;
		#endregion

		#region Detail
		/// <summary>The unit itself, loaded by key when it was not yet loaded for that key (and the key is set).</summary>
		[NotMapped]
		public IPlantEquipment Detail
		{
			get
			{
				if ((!IsLoaded || AssetKey != m_LoadedKey) && AssetKey > 0)
					LoadByKey();
				return this;
			}
		}
		#endregion

		#region Usage
		/// <summary>The total usage as last loaded (NaN: not loaded).</summary>
		private double m_LoadedUsage = double.NaN;
		/// <summary>The key of the unit as last loaded (0: not loaded here).</summary>
		private int m_LoadedKey;

		/// <summary>Loads by key and remembers the total usage read (to tell later whether it changed).</summary>
		public override Result LoadByKey()
		{
			Result r = base.LoadByKey();
			m_LoadedUsage = TotalUsage;
			m_LoadedKey = AssetKey;
			return r;
		}

		/// <summary>Loads by unit ID and remembers the total usage read.</summary>
		public override Result LoadByID()
		{
			Result r = base.LoadByID();
			m_LoadedUsage = TotalUsage;
			m_LoadedKey = AssetKey;
			return r;
		}

		/// <summary>
		/// Updates the unit. When its total usage differs from the one loaded, a usage reading of
		/// the new total dated <paramref name="chargeDate"/> is added for the asset (within the
		/// caller's transaction).
		/// </summary>
		public Result Update(DateTime chargeDate)
		{
			Result r = Update();
			if (r.HasFailed) return r;
			if (double.IsNaN(m_LoadedUsage) || m_LoadedUsage != TotalUsage)
			{
				IUsageReading reading = ServerApplication.NewComponent<IUsageReading>(UserInfo);
				reading.Asset.AssetKey = AssetKey;
				reading.Reading = TotalUsage;
				reading.ReadingDate = chargeDate == DateTime.MinValue ? ServerApplication.GetDateNow() : chargeDate;
				if (TotalUsageSourceType == TotalUsageSourceType.WorkOrder || TotalUsageSourceType == TotalUsageSourceType.WorkOrderCost)
					reading.WorkOrder.WorkOrderNumber = TotalUsageSource;
				r += reading.Add();
				if (r.IsSuccess) m_LoadedUsage = TotalUsage;
			}
			return r;
		}
		#endregion
	}
	#endregion
}
