using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>The create and edit option of one work flow item for all work orders of an activity (table WORKMANAGEMENT.ACTIVITYCONSTRAINT).</summary>
	[Serializable]
	public class ActivityConstraint : WorkManagementComponent, IActivityConstraint
	{
		#region Properties
		/// <summary>The activity of the activity constraint.</summary>
		[ID]
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>The activity constraint key of the activity constraint.</summary>
		[Key] public int ActivityConstraintKey { get; set; }
		/// <summary>The create option of the activity constraint.</summary>
		public string CreateOption { get; set; }
		/// <summary>The edit option of the activity constraint.</summary>
		public string EditOption { get; set; }
		/// <summary>The work flow item of the activity constraint.</summary>
		[ID] public string WorkFlowItem { get; set; }
		#endregion
	}

	/// <summary>The ActivityConstraint items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivityConstraintCollection : ComponentCollection<IActivityConstraint>, IActivityConstraintCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int Activity { get; set; }
		/// <summary>Filter: the work flow item.</summary>
		public string WorkFlowItem { get; set; }
	}

	/// <summary>An asset type (optionally a unit type, attribute or feature) an activity may be done on (table WORKMANAGEMENT.ACTIVITYASSETTYPE).</summary>
	[Serializable]
	public class ActivityAssetType : WorkManagementComponent, IActivityAssetType
	{
		#region Properties
		/// <summary>The activity of the activity asset type.</summary>
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>The activity asset type key of the activity asset type.</summary>
		[Key] public int ActivityAssetTypeKey { get; set; }
		/// <summary>The asset feature of the activity asset type.</summary>
		public int AssetFeature { get; set; }
		/// <summary>The asset type of the activity asset type.</summary>
		public Welririx.AssetManagement.IAssetType AssetType
		{
			get { return GetReference<Welririx.AssetManagement.IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>The attribute type of the activity asset type.</summary>
		public int AttributeType { get; set; }
		/// <summary>The unit type of the activity asset type.</summary>
		public string UnitType { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Looks for another row of this activity with the given asset type and this unit type:
		/// Success (and that row loaded) when one exists, NoDataFound when the pair is free.
		/// </summary>
		public Result CheckForExistingItem(int assetType)
		{
			int act = Activity.ActivityDefinitionKey;
			object typeKey = assetType;
			string unit = UnitType ?? "";
			int key = ActivityAssetTypeKey;
			ActivityAssetTypeCollection same = NewCollection<ActivityAssetTypeCollection>();
			same.Activity = act;
			Result r = same.Load();
			if (r.HasFailed) return r;
			foreach (IActivityAssetType t in same)
			{
				if (t.ActivityAssetTypeKey == key) continue;
				if (Equals(Converter.CastToString(t.AssetType.PrimaryKey), Converter.CastToString(typeKey)) && string.Equals(t.UnitType ?? "", unit, StringComparison.OrdinalIgnoreCase))
				{
					ActivityAssetTypeKey = t.ActivityAssetTypeKey;
					return LoadByKey();
				}
			}
			return Result.NoDataFound;
		}
		#endregion
	}

	/// <summary>The ActivityAssetType items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivityAssetTypeCollection : ComponentCollection<IActivityAssetType>, IActivityAssetTypeCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int Activity { get; set; }
		/// <summary>Filter: the asset type key.</summary>
		public int AssetType { get; set; }
	}

	/// <summary>A detail an activity asks for at a milestone: a component (ClassName) filled in with the work order, shown when its formula holds (table WORKMANAGEMENT.ACTIVITYDETAILTYPE).</summary>
	[Serializable]
	public class ActivityDetailType : WorkManagementComponent, IActivityDetailType
	{
		#region Properties
		/// <summary>The activity of the activity detail type.</summary>
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>The activity detail type key of the activity detail type.</summary>
		[Key] public int ActivityDetailTypeKey { get; set; }
		/// <summary>The add on condition formula of the activity detail type.</summary>
		public IEventHandler AddOnConditionFormula
		{
			get { return GetReference<IEventHandler>("AddOnConditionFormula"); }
			set { SetReference("AddOnConditionFormula", value); }
		}
		/// <summary>The class name of the activity detail type.</summary>
		public string ClassName { get; set; }
		/// <summary>The description of the activity detail type.</summary>
		public string Description { get; set; }
		/// <summary>Position among the detail pages.</summary>
		public int DisplayOrder { get; set; }
		/// <summary>From when the detail shows (empty: always).</summary>
		public DateTime EffectiveDate { get; set; }
		/// <summary>From when the detail no longer shows (empty: never).</summary>
		public DateTime ExpireDate { get; set; }
		/// <summary>The kind of application the detail belongs to (stored by code).</summary>
		[Column("APPLICATIONTYPE", RefProperty = "Code")]
		public DetailApplicationType ApplicationType
		{
			get { return GetReference<DetailApplicationType>("ApplicationType"); }
			set { SetReference("ApplicationType", value); }
		}
		#endregion
	}

	/// <summary>The ActivityDetailType items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivityDetailTypeCollection : ComponentCollection<IActivityDetailType>, IActivityDetailTypeCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int Activity { get; set; }
	}

	/// <summary>A detail value kept with a milestone detail type (table WORKMANAGEMENT.ACTIVITYDETAIL).</summary>
	[Serializable]
	public class ActivityDetail : WorkManagementComponent, IActivityDetail
	{
		#region Properties
		/// <summary>The activity detail key of the activity detail.</summary>
		[Key] public int ActivityDetailKey { get; set; }
		/// <summary>The activity detail type of the activity detail.</summary>
		public string ActivityDetailType { get; set; }
		#endregion
	}

	/// <summary>A safety message shown for an activity or one of its tasks (table WORKMANAGEMENT.ACTIVITYSAFETYMESSAGE).</summary>
	[Serializable]
	public class ActivitySafetyMessage : WorkManagementComponent, IActivitySafetyMessage
	{
		#region Properties
		/// <summary>The activity key of the activity safety message.</summary>
		[Column("ACTKEY")]
		public IActivityDefinition ActivityKey
		{
			get { return GetReference<IActivityDefinition>("ActivityKey"); }
			set { SetReference("ActivityKey", value); }
		}
		/// <summary>The code of the activity safety message. (stored by code).</summary>
		[Column("CODE", RefProperty = "Code")]
		public SafetyMessage Code
		{
			get { return GetReference<SafetyMessage>("Code"); }
			set { SetReference("Code", value); }
		}
		IComponentCode IActivitySafetyMessage.Code { get { return Code; } set { SetReference("Code", value); } }
		/// <summary>The comments of the activity safety message.</summary>
		public string Comments { get; set; }
		/// <summary>The expire date of the activity safety message.</summary>
		public DateTime ExpireDate { get; set; }
		/// <summary>The safety message key of the activity safety message.</summary>
		[Key] public int SafetyMessageKey { get; set; }
		/// <summary>The sort order of the activity safety message.</summary>
		public int SortOrder { get; set; }
		/// <summary>The task of the activity safety message.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		#endregion
	}

	/// <summary>The ActivitySafetyMessage items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivitySafetyMessageCollection : ComponentCollection<IActivitySafetyMessage>, IActivitySafetyMessageCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int ActivityKey { get; set; }
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>A spot inspection type that work orders of an activity record (table WORKMANAGEMENT.ACTIVITYSPOTINSPECTION).</summary>
	[Serializable]
	public class ActivitySpotInspection : WorkManagementComponent, IActivitySpotInspection
	{
		#region Properties
		/// <summary>The activity of the activity spot inspection.</summary>
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>The activity spot inspection key of the activity spot inspection.</summary>
		[Key] public int ActivitySpotInspectionKey { get; set; }
		/// <summary>The detail code of the activity spot inspection.</summary>
		[Column("SPOTINSPECTIONTYPEKEY")]
		public ISpotInspectionType DetailCode
		{
			get { return GetReference<ISpotInspectionType>("DetailCode"); }
			set { SetReference("DetailCode", value); }
		}
		#endregion

		#region Methods
		/// <summary>Adds the spot inspection; a type named only by its code (as the edit page sets it) is looked up first.</summary>
		public override Result Add()
		{
			Result r = ResolveDetailCode();
			return r.HasFailed ? r : base.Add();
		}

		/// <summary>Saves the spot inspection; a type named only by its code is looked up first.</summary>
		public override Result Update()
		{
			Result r = ResolveDetailCode();
			return r.HasFailed ? r : base.Update();
		}

		private Result ResolveDetailCode()
		{
			SpotInspectionType type = DetailCode as SpotInspectionType;
			if (type == null || type.SpotInspectionTypeKey > 0)
				return Result.Success;
			if (string.IsNullOrEmpty(type.Code) || type.Code.Trim().Length == 0)
				return new Result(this, 6261, ResultSeverity.UserError, "The spot inspection needs a type");
			Result r = type.LoadByID();
			if (r.HasFailed) return r;
			if (r.IsNoDataFound || type.SpotInspectionTypeKey <= 0)
				return new Result(this, 6262, ResultSeverity.UserError, "There is no spot inspection type '" + type.Code + "'");
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The ActivitySpotInspection items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivitySpotInspectionCollection : ComponentCollection<IActivitySpotInspection>, IActivitySpotInspectionCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int Activity { get; set; }
	}

	/// <summary>An inspection index of an asset type that an activity updates through its formula (table WORKMANAGEMENT.AFFECTEDINDEXES).</summary>
	[Serializable]
	public class AffectedIndexes : WorkManagementComponent, IAffectedIndexes
	{
		#region Properties
		/// <summary>The activity of the affected indexes.</summary>
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>The affected indexes key of the affected indexes.</summary>
		[Key] public int AffectedIndexesKey { get; set; }
		/// <summary>The asset type of the affected indexes.</summary>
		public Welririx.AssetManagement.IAssetType AssetType
		{
			get { return GetReference<Welririx.AssetManagement.IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>The handler key of the affected indexes.</summary>
		public IEventHandler HandlerKey
		{
			get { return GetReference<IEventHandler>("HandlerKey"); }
			set { SetReference("HandlerKey", value); }
		}
		/// <summary>The index of the affected indexes.</summary>
		public Welririx.AssetManagement.IInspectionIndex Index
		{
			get { return GetReference<Welririx.AssetManagement.IInspectionIndex>("Index"); }
			set { SetReference("Index", value); }
		}
		#endregion
	}

	/// <summary>The AffectedIndexes items, filtered by the properties below.</summary>
	[Serializable]
	public class AffectedIndexesCollection : ComponentCollection<IAffectedIndexes>, IAffectedIndexesCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int Activity { get; set; }
	}
}
