using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>A spot inspection type (table WORKMANAGEMENT.SPOTINSPECTIONTYPE): a code and what its recorded value is (format, length, decimals, unit, or a code component named by Moniker). It expires like other set-up rows.</summary>
	[Serializable]
	public class SpotInspectionType : WorkManagementComponent, ISpotInspectionType
	{
		#region Properties
		/// <summary>The code of the spot inspection type.</summary>
		[ID] public string Code { get; set; }
		/// <summary>The decimals of the spot inspection type.</summary>
		public int Decimals { get; set; }
		/// <summary>The description of the spot inspection type.</summary>
		public string Description { get; set; }
		/// <summary>The format type of the spot inspection type.</summary>
		public SpotInspectionFormatType FormatType { get; set; }
		/// <summary>The length of the spot inspection type.</summary>
		public int Length { get; set; }
		/// <summary>The moniker of the spot inspection type.</summary>
		public string Moniker { get; set; }
		/// <summary>The uom of the spot inspection type. (stored by code).</summary>
		[Column("UOM", RefProperty = "Code")]
		public UnitOfMeasure UOM
		{
			get { return GetReference<UnitOfMeasure>("UOM"); }
			set { SetReference("UOM", value); }
		}
		IComponentCode ISpotInspectionType.UOM { get { return UOM; } set { SetReference("UOM", value); } }
		/// <summary>The key.</summary>
		[Key] public int SpotInspectionTypeKey { get; set; }
		/// <summary>The date from which the type is no longer offered (empty: never).</summary>
		public DateTime ExpireDate { get; set; }
		#endregion

		#region Methods

		/// <summary>Loads the type of the code when one is set (the setup pages name a type by its code), else as Component.Load.</summary>
		public override Result Load()
		{
			return string.IsNullOrWhiteSpace(Code) ? base.Load() : LoadByID();
		}

		/// <summary>Loads the type of the key; without a key, the type of the code.</summary>
		public override Result LoadByKey()
		{
			return SpotInspectionTypeKey == 0 && !string.IsNullOrWhiteSpace(Code) ? LoadByID() : base.LoadByKey();
		}

		/// <summary>Adds the type: it needs a code that no other type has, and a length that fits its format.</summary>
		public override Result Add()
		{
			Result r = Check();
			return r.HasFailed ? r : base.Add();
		}

		/// <summary>Saves the type: its code must stay unique and its length fit its format.</summary>
		public override Result Update()
		{
			Result r = Check();
			return r.HasFailed ? r : base.Update();
		}

		private Result Check()
		{
			if (string.IsNullOrEmpty(Code) || Code.Trim().Length == 0)
				return new Result(this, 6601, ResultSeverity.UserError, "The spot inspection type needs a code");
			if (FormatType == SpotInspectionFormatType.Decimal && Decimals >= Length - 1 && Length > 0)
				return new Result(this, 6602, ResultSeverity.UserError, "The decimals must leave room for digits before the point");
			if (FormatType == SpotInspectionFormatType.Code && string.IsNullOrEmpty(Moniker))
				return new Result(this, 6603, ResultSeverity.UserError, "A code spot inspection type needs the code component");
			string code = Code;
			int key = SpotInspectionTypeKey;
			SpotInspectionTypeCollection same = NewCollection<SpotInspectionTypeCollection>();
			Result r = same.Load<ISpotInspectionType>(s => s.Code == code);
			if (r.HasFailed) return r;
			foreach (object o in same)
				if (((SpotInspectionType)o).SpotInspectionTypeKey != key)
					return new Result(this, 6604, ResultSeverity.UserError, "A spot inspection type '" + code + "' already exists");
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The SpotInspectionType items, filtered by the properties below.</summary>
	[Serializable]
	public class SpotInspectionTypeCollection : ComponentCollection<ISpotInspectionType>, ISpotInspectionTypeCollection
	{
	}

	/// <summary>A spot inspection value recorded on a work order (table WORKMANAGEMENT.HISTORICALSPOTINSPECTIONDETAIL).</summary>
	[Serializable]
	public class HistoricalSpotInspectionDetail : WorkManagementComponent, IHistoricalSpotInspectionDetail
	{
		#region Properties
		/// <summary>The code of the historical spot inspection detail.</summary>
		[Column("SPOTINSPECTIONTYPEKEY")]
		public ISpotInspectionType Code
		{
			get { return GetReference<ISpotInspectionType>("Code"); }
			set { SetReference("Code", value); }
		}
		/// <summary>The observed of the historical spot inspection detail.</summary>
		public DateTime Observed { get; set; }
		/// <summary>The spot inspection key of the historical spot inspection detail.</summary>
		[Key] public int SpotInspectionKey { get; set; }
		/// <summary>The value of the historical spot inspection detail.</summary>
		public string Value { get; set; }
		/// <summary>The work order of the historical spot inspection detail.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the value: it needs a work order and a type; an empty observed time becomes now; the value must fit the type.</summary>
		public override Result Add()
		{
			Result r = Check();
			return r.HasFailed ? r : base.Add();
		}

		/// <summary>Saves the value, which must fit the type.</summary>
		public override Result Update()
		{
			Result r = Check();
			return r.HasFailed ? r : base.Update();
		}

		private Result Check()
		{
			if (WorkOrder.WorkOrderNumber <= 0 || Code.PrimaryKey == null || Converter.CastToInt(Code.PrimaryKey) <= 0)
				return new Result(this, 6611, ResultSeverity.UserError, "The spot inspection needs a work order and a type");
			if (!Code.IsLoaded) Code.LoadByKey();
			if (Observed == NullDefault.DateTimeDefault) Observed = ServerApplication.GetDateNow();
			string v = Value ?? "";
			if (v.Length == 0) return Result.Success;
			if (Code.Length > 0 && Code.FormatType != SpotInspectionFormatType.Code && Code.FormatType != SpotInspectionFormatType.Selection && v.Length > Code.Length)
				return new Result(this, 6612, ResultSeverity.UserError, "The value is longer than " + Code.Length + " characters");
			double d; int i; DateTime t;
			if (Code.FormatType == SpotInspectionFormatType.Integer && !int.TryParse(v, out i))
				return new Result(this, 6613, ResultSeverity.UserError, "'" + v + "' is not a whole number");
			if (Code.FormatType == SpotInspectionFormatType.Decimal && !double.TryParse(v, out d))
				return new Result(this, 6614, ResultSeverity.UserError, "'" + v + "' is not a number");
			if ((Code.FormatType == SpotInspectionFormatType.Date || Code.FormatType == SpotInspectionFormatType.Time) && !DateTime.TryParse(v, out t))
				return new Result(this, 6615, ResultSeverity.UserError, "'" + v + "' is not a date or time");
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The HistoricalSpotInspectionDetail items, filtered by the properties below.</summary>
	[Serializable]
	public class HistoricalSpotInspectionDetailCollection : ComponentCollection<IHistoricalSpotInspectionDetail>, IHistoricalSpotInspectionDetailCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>A detail page shown on every work order (of an activity, asset type or unit type when given) or in bulk update (table WORKMANAGEMENT.GLOBALWODETAILPAGE).</summary>
	[Serializable]
	public class GlobalWODetailPage : WorkManagementComponent, IGlobalWODetailPage
	{
		#region Properties
		/// <summary>The activity of the global wodetail page (stored by code, as the pages and the bulk update match it).</summary>
		[Column("ACTIVITY", RefProperty = "ActivityCode")]
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>The asset type of the global wodetail page.</summary>
		public Welririx.AssetManagement.IAssetType AssetType
		{
			get { return GetReference<Welririx.AssetManagement.IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>Whether the global wodetail page: is bulk updatable.</summary>
		public bool IsBulkUpdatable { get; set; }
		/// <summary>The unit type of the global wodetail page.</summary>
		public string UnitType { get; set; }
		/// <summary>The key.</summary>
		[Key] public int GlobalWODetailPageKey { get; set; }
		/// <summary>The page (control class or .ascx path) the detail shows.</summary>
		public string ClassName { get; set; }
		/// <summary>The title of the page's tab.</summary>
		public string Title { get; set; }
		/// <summary>The description of the page.</summary>
		public string Description { get; set; }
		/// <summary>Position among the detail pages.</summary>
		public int DisplayOrder { get; set; }
		/// <summary>The formula deciding whether the page shows (none: always).</summary>
		public IEventHandler DisplayFormula
		{
			get { return GetReference<IEventHandler>("DisplayFormula"); }
			set { SetReference("DisplayFormula", value); }
		}
		/// <summary>From when the page shows (empty: always).</summary>
		public DateTime EffectiveDate { get; set; }
		/// <summary>From when the page no longer shows (empty: never).</summary>
		public DateTime ExpireDate { get; set; }
		#endregion
	}

	/// <summary>The GlobalWODetailPage items, filtered by the properties below.</summary>
	[Serializable]
	public class GlobalWODetailPageCollection : ComponentCollection<IGlobalWODetailPage>, IGlobalWODetailPageCollection
	{
	}

	/// <summary>A detail page shown on work order log entries (of a log type when given) (table WORKMANAGEMENT.GLOBALWOLOGDETAILPAGE).</summary>
	[Serializable]
	public class GlobalWOLogDetailPage : WorkManagementComponent, IGlobalWOLogDetailPage
	{
		#region Properties
		/// <summary>The log type of the global wolog detail page. (stored by code).</summary>
		[Column("LOGTYPE", RefProperty = "Code")]
		public WOLogType LogType
		{
			get { return GetReference<WOLogType>("LogType"); }
			set { SetReference("LogType", value); }
		}
		IComponentCode IGlobalWOLogDetailPage.LogType { get { return LogType; } set { SetReference("LogType", value); } }
		/// <summary>The key.</summary>
		[Key] public int GlobalWOLogDetailPageKey { get; set; }
		/// <summary>The page (control class or .ascx path) the detail shows.</summary>
		public string ClassName { get; set; }
		/// <summary>The title of the page's tab.</summary>
		public string Title { get; set; }
		/// <summary>The description of the page.</summary>
		public string Description { get; set; }
		/// <summary>Position among the detail pages.</summary>
		public int DisplayOrder { get; set; }
		/// <summary>The formula deciding whether the page shows (none: always).</summary>
		public IEventHandler DisplayFormula
		{
			get { return GetReference<IEventHandler>("DisplayFormula"); }
			set { SetReference("DisplayFormula", value); }
		}
		/// <summary>From when the page shows (empty: always).</summary>
		public DateTime EffectiveDate { get; set; }
		/// <summary>From when the page no longer shows (empty: never).</summary>
		public DateTime ExpireDate { get; set; }
		#endregion
	}

	/// <summary>The GlobalWOLogDetailPage items, filtered by the properties below.</summary>
	[Serializable]
	public class GlobalWOLogDetailPageCollection : ComponentCollection<IGlobalWOLogDetailPage>, IGlobalWOLogDetailPageCollection
	{
	}
}
