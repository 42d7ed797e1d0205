using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>An activity definition (table WORKMANAGEMENT.ACTDEFN, key ACTKEY): what work orders do, with its tasks, milestones, allowed asset types, details, safety messages and settings. An expired activity is kept for the work orders that name it.</summary>
	[Serializable]
	[Table("ACTDEFN")]
	public class ActivityDefinition : WorkManagementComponent, IActivityDefinition
	{
		#region Properties
		/// <summary>The acdetail types of the activity definition.</summary>
		[NotMapped] public IActivityDetailTypeCollection ACDetailTypes { get { return GetCollection<IActivityDetailTypeCollection>("ACDetailTypes", "Activity"); } }
		/// <summary>The activity code of the activity definition.</summary>
		[ID, Column("ACTCODE")] public string ActivityCode { get; set; }
		/// <summary>The activity cost of the activity definition.</summary>
		public decimal ActivityCost { get; set; }
		/// <summary>The activity definition key of the activity definition.</summary>
		[Key, Column("ACTKEY")] public int ActivityDefinitionKey { get; set; }
		/// <summary>Whether the activity definition: allow asset exchange.</summary>
		public bool AllowAssetExchange { get; set; }
		/// <summary>Whether the activity definition: allow asset install.</summary>
		public bool AllowAssetInstall { get; set; }
		/// <summary>Whether the activity definition: allow asset removal.</summary>
		public bool AllowAssetRemoval { get; set; }
		/// <summary>Whether the activity definition: allow spot inspections.</summary>
		public bool AllowSpotInspections { get; set; }
		/// <summary>The allowed assets of the activity definition.</summary>
		[NotMapped] public IActivityAssetTypeCollection AllowedAssets { get { return GetCollection<IActivityAssetTypeCollection>("AllowedAssets", "Activity"); } }
		/// <summary>The approval type of the activity definition.</summary>
		public IWOApprovalType ApprovalType
		{
			get { return GetReference<IWOApprovalType>("ApprovalType"); }
			set { SetReference("ApprovalType", value); }
		}
		/// <summary>The asset valuation type of the activity definition.</summary>
		public string AssetValuationType { get; set; }
		/// <summary>The average daily production of the activity definition.</summary>
		public double AverageDailyProduction { get; set; }
		/// <summary>The average daily production unit of the activity definition. (stored by code).</summary>
		[Column("AVERAGEDAILYPRODUCTIONUNIT", RefProperty = "Code")]
		public UnitOfMeasure AverageDailyProductionUnit
		{
			get { return GetReference<UnitOfMeasure>("AverageDailyProductionUnit"); }
			set { SetReference("AverageDailyProductionUnit", value); }
		}
		IComponentCode IActivityDefinition.AverageDailyProductionUnit { get { return AverageDailyProductionUnit; } set { SetReference("AverageDailyProductionUnit", value); } }
		/// <summary>The average production per work order of the activity definition.</summary>
		public int AverageProductionPerWorkOrder { get; set; }
		/// <summary>The category of the activity definition.</summary>
		[Column("CATEGORY")]
		public IActivityCategory Category
		{
			get { return GetReference<IActivityCategory>("Category"); }
			set { SetReference("Category", value); }
		}
		/// <summary>Whether the activity definition causes outage.</summary>
		public bool CausesOutage { get; set; }
		/// <summary>The comments of the activity definition.</summary>
		public string Comments { get; set; }
		/// <summary>The description of the activity definition.</summary>
		public string Description { get; set; }
		/// <summary>The detail page of the activity definition.</summary>
		public string DetailPage { get; set; }
		/// <summary>The due by days of the activity definition.</summary>
		public int DueByDays { get; set; }
		/// <summary>The due by hours of the activity definition.</summary>
		public int DueByHours { get; set; }
		/// <summary>The expire date of the activity definition.</summary>
		public DateTime ExpireDate { get; set; }
		/// <summary>Whether the activity definition generate updated indexes.</summary>
		public bool GenerateUpdatedIndexes { get; set; }
		/// <summary>Whether the activity definition: is completed.</summary>
		public bool IsCompleted { get; set; }
		/// <summary>The milestones of the activity definition.</summary>
		[NotMapped] public IMilestoneCollection Milestones { get { return GetCollection<IMilestoneCollection>("Milestones", "ParentActivity"); } }
		/// <summary>Whether the activity definition potential service request.</summary>
		public bool PotentialServiceRequest { get; set; }
		/// <summary>The safety messages of the activity definition.</summary>
		[NotMapped] public IActivitySafetyMessageCollection SafetyMessages { get { return GetCollection<IActivitySafetyMessageCollection>("SafetyMessages", "ActivityKey"); } }
		/// <summary>Whether the activity definition show usage details.</summary>
		public bool ShowUsageDetails { get; set; }
		/// <summary>The standard operating procedures of the activity definition.</summary>
		public string StandardOperatingProcedures { get; set; }
		/// <summary>The standard work order of the activity definition.</summary>
		public IStandardWorkOrder StandardWorkOrder
		{
			get { return GetReference<IStandardWorkOrder>("StandardWorkOrder"); }
			set { SetReference("StandardWorkOrder", value); }
		}
		/// <summary>The standard work units of the activity definition.</summary>
		public double StandardWorkUnits { get; set; }
		/// <summary>The task defn act key of the activity definition.</summary>
		[NotMapped] public ITaskDefinitionCollection TaskDefnActKey { get { return GetCollection<ITaskDefinitionCollection>("TaskDefnActKey", "ParentActivity"); } }
		/// <summary>The unit cost of the activity definition.</summary>
		public double UnitCost { get; set; }
		/// <summary>The unit cost measure unit of the activity definition.</summary>
		public string UnitCostMeasureUnit { get; set; }
		/// <summary>The valuation type formula of the activity definition.</summary>
		public IEventHandler ValuationTypeFormula
		{
			get { return GetReference<IEventHandler>("ValuationTypeFormula"); }
			set { SetReference("ValuationTypeFormula", value); }
		}
		/// <summary>Whether the activity definition workdays only.</summary>
		public bool WorkdaysOnly { get; set; }
		/// <summary>Spot inspections asked for by the activity.</summary>
		[NotMapped] public IActivitySpotInspectionCollection SpotInspections { get { return GetCollection<IActivitySpotInspectionCollection>("SpotInspections", "Activity"); } }
		/// <summary>Work flow constraints of the activity.</summary>
		[NotMapped] public IActivityConstraintCollection Constraints { get { return GetCollection<IActivityConstraintCollection>("Constraints", "Activity"); } }
		/// <summary>Inspection indexes the activity affects.</summary>
		[NotMapped] public IAffectedIndexesCollection AffectedIndexes { get { return GetCollection<IAffectedIndexesCollection>("AffectedIndexes", "Activity"); } }
		#endregion

		#region Methods
		/// <summary>The activity code (what a schedule or calendar entry names the activity by).</summary>
		public override string ToString()
		{
			return ActivityCode;
		}

		/// <summary>
		/// Loads the activity with this code (ActivityCode): Success when one exists, NoDataFound
		/// when the code is still free.
		/// </summary>
		public Result Inquire()
		{
			string code = ActivityCode;
			ActivityDefinitionCollection all = NewCollection<ActivityDefinitionCollection>();
			Result r = all.Load<IActivityDefinition>(a => a.ActivityCode == code);
			if (r.HasFailed || all.Count == 0) return r.HasFailed ? r : Result.NoDataFound;
			ActivityDefinitionKey = all[0].ActivityDefinitionKey;
			return LoadByKey();
		}

		/// <summary>True when work orders, standard work orders or plans name this activity.</summary>
		private bool IsInUse()
		{
			int key = ActivityDefinitionKey;
			WorkOrderCollection wos = NewCollection<WorkOrderCollection>();
			wos.Activity = key;
			wos.MaxRecords = 1;
			wos.Load();
			if (wos.Count > 0) return true;
			StandardWorkOrderActivityCollection swo = NewCollection<StandardWorkOrderActivityCollection>();
			swo.Activity = key;
			swo.MaxRecords = 1;
			swo.Load();
			return swo.Count > 0;
		}

		/// <summary>
		/// Deletes the activity with its tasks, milestones and settings. An activity that work
		/// orders or standard work orders still name is expired instead (ExpireDate = now) and code
		/// 1002998 is returned; when even that fails, code 1002999.
		/// </summary>
		public Result DeleteActivity()
		{
			if (ActivityDefinitionKey <= 0)
				return new Result(this, 6201, ResultSeverity.UserError, "No activity to delete");
			if (IsInUse())
			{
				ExpireDate = ServerApplication.GetDateNow();
				Result u = Update();
				if (u.HasFailed)
					return new Result(this, 1002999, ResultSeverity.UserError, "The activity is in use and could not be expired: " + u.Description);
				return new Result(this, 1002998, ResultSeverity.Warning, "The activity is in use; it has been expired instead of deleted");
			}
			Result r = Result.Success;
			foreach (IMilestone m in Milestones)
			{
				Milestone ms = m as Milestone;
				r += ms != null ? ms.DeleteWithParts() : m.Delete();
				if (r.HasFailed) return r;
			}
			foreach (ITaskDefinition t in TaskDefnActKey)
			{
				r += t.Delete();
				if (r.HasFailed) return r;
			}
			foreach (IComponentCollection c in new IComponentCollection[] { ACDetailTypes, AllowedAssets, SafetyMessages, SpotInspections, Constraints, AffectedIndexes })
			{
				foreach (object o in c)
				{
					r += ((IComponent)o).Delete();
					if (r.HasFailed) return r;
				}
			}
			return r + Delete();
		}

		/// <summary>True when the activity has expired (an expire date not after now).</summary>
		[NotMapped]
		public bool IsExpired
		{
			get { return ExpireDate != NullDefault.DateTimeDefault && ExpireDate <= ServerApplication.GetDateNow(); }
		}

		/// <summary>Adds the activity: it needs a code that no other activity has; without a category it goes under the root (1).</summary>
		public override Result Add()
		{
			Result r = CheckCode();
			if (r.HasFailed)
				return r;
			// an activity created at the top of the tree belongs to the root category (key 1)
			if (Category.CategoryKey <= 0)
				Category.CategoryKey = 1;
			return base.Add();
		}

		/// <summary>Saves the activity: it needs a code that no other activity has.</summary>
		public override Result Update()
		{
			Result r = CheckCode();
			return r.HasFailed ? r : base.Update();
		}

		private Result CheckCode()
		{
			if (string.IsNullOrEmpty(ActivityCode) || ActivityCode.Trim().Length == 0)
				return new Result(this, 1002997, ResultSeverity.UserError, "The activity needs a code");
			string code = ActivityCode;
			int key = ActivityDefinitionKey;
			ActivityDefinitionCollection same = NewCollection<ActivityDefinitionCollection>();
			Result r = same.Load<IActivityDefinition>(a => a.ActivityCode == code && a.ActivityDefinitionKey != key);
			if (r.HasFailed) return r;
			if (same.Count > 0)
				return new Result(this, 1002996, ResultSeverity.UserError, "An activity with code '" + code + "' already exists");
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The ActivityDefinition items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivityDefinitionCollection : ComponentCollection<IActivityDefinition>, IActivityDefinitionCollection
	{
		/// <summary>Filter: the key.</summary>
		public int ActivityDefinitionKey { get; set; }
		/// <summary>Filter: the category key.</summary>
		public int Category { get; set; }

		/// <summary>Loads the activities whose code or description contains the keyword (case ignored).</summary>
		public Result LoadByKeyWord(string keyWord)
		{
			string k = keyWord ?? "";
			return Load<IActivityDefinition>(a => a.ActivityCode.Contains(k) || a.Description.Contains(k));
		}

		/// <summary>
		/// The activities whose description or code contains the keyword, as a table with the
		/// columns ACTKEY, ACTCODE, DESCRIPTION and CATEGORY.
		/// </summary>
		public Welririx.Core.Data.Paging.DataSetPager SearchByDescription(string keyWord)
		{
			return WorkManagementSearch.Search(GetProvider(), "ActivityDefinition",
				new[] { "ActivityDefinition.ActivityDefinitionKey", "ActivityDefinition.ActivityCode", "ActivityDefinition.Description", "ActivityDefinition.Category" },
				new[] { "ActivityDefinition.Description", "ActivityDefinition.ActivityCode" }, keyWord);
		}
	}

	/// <summary>The activity definitions under the name the tree code uses for them (same table).</summary>
	[Serializable]
	public class ActivityType : ActivityDefinition
	{
	}

	/// <summary>Activity definitions under the name the tree code uses for them.</summary>
	[Serializable]
	public class ActivityTypeCollection : ActivityDefinitionCollection
	{
	}

	/// <summary>A category of the activity tree (table WORKMANAGEMENT.ACTIVITYCATEGORY, key CATKEY, parent PARENT).</summary>
	[Serializable]
	public class ActivityCategory : WorkManagementComponent, IActivityCategory
	{
		#region Properties
		/// <summary>The category key of the activity category.</summary>
		[Key, Column("CATKEY")] public int CategoryKey { get; set; }
		/// <summary>The category name of the activity category.</summary>
		public string CategoryName { get; set; }
		/// <summary>The parent category of the activity category.</summary>
		[Column("PARENT")]
		public IActivityCategory ParentCategory
		{
			get { return GetReference<IActivityCategory>("ParentCategory"); }
			set { SetReference("ParentCategory", value); }
		}
		#endregion

		#region Methods

		/// <summary>
		/// The categories whose name contains the keyword, as a table with the columns CATKEY,
		/// CATEGORYNAME and PARENT.
		/// </summary>
		public Welririx.Core.Data.Paging.DataSetPager SearchByName(string keyWord)
		{
			return WorkManagementSearch.Search(GetProvider(), "ActivityCategory",
				new[] { "ActivityCategory.CategoryKey", "ActivityCategory.CategoryName", "ActivityCategory.ParentCategory" },
				new[] { "ActivityCategory.CategoryName" }, keyWord);
		}

		/// <summary>Adds the category: it needs a name that no sibling has.</summary>
		public override Result Add()
		{
			Result r = CheckName();
			return r.HasFailed ? r : base.Add();
		}

		/// <summary>Saves the category: it needs a name that no sibling has, and it cannot be moved under itself.</summary>
		public override Result Update()
		{
			Result r = CheckName();
			if (r.HasFailed) return r;
			int parent = ParentCategory.CategoryKey;
			int guard = 0;
			while (parent > 0 && guard++ < 100)
			{
				if (parent == CategoryKey)
					return new Result(this, 6212, ResultSeverity.UserError, "A category cannot be moved under itself");
				ActivityCategory p = new ActivityCategory();
				p.UserInfo = UserInfo;
				p.CategoryKey = parent;
				if (p.LoadByKey().IsNoDataFound) break;
				parent = p.ParentCategory.CategoryKey;
			}
			return base.Update();
		}

		/// <summary>Deletes the category: refused (NoDataFound is not an error) while it holds categories or activities.</summary>
		public override Result Delete()
		{
			ActivityCategoryCollection children = NewCollection<ActivityCategoryCollection>();
			children.ParentCategory = CategoryKey;
			children.MaxRecords = 1;
			children.Load();
			ActivityDefinitionCollection acts = NewCollection<ActivityDefinitionCollection>();
			acts.Category = CategoryKey;
			acts.MaxRecords = 1;
			acts.Load();
			if (children.Count > 0 || acts.Count > 0)
				return new Result(this, 6213, ResultSeverity.UserError, "The category still holds categories or activities");
			return base.Delete();
		}

		private Result CheckName()
		{
			if (string.IsNullOrEmpty(CategoryName) || CategoryName.Trim().Length == 0)
				return new Result(this, 6210, ResultSeverity.UserError, "The category needs a name");
			ActivityCategoryCollection sib = NewCollection<ActivityCategoryCollection>();
			int parent = ParentCategory.CategoryKey;
			string name = CategoryName.Trim();
			int key = CategoryKey;
			Result r = parent > 0 ? sib.Load<IActivityCategory>(c => c.ParentCategory.CategoryKey == parent && c.CategoryKey != key)
				: sib.Load<IActivityCategory>(c => c.ParentCategory.CategoryKey == 0 && c.CategoryKey != key);
			if (r.HasFailed) return r;
			foreach (IActivityCategory c in sib)
				if (string.Equals((c.CategoryName ?? "").Trim(), name, StringComparison.OrdinalIgnoreCase))
					return new Result(this, 6211, ResultSeverity.UserError, "A category named '" + name + "' already exists here");
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The ActivityCategory items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivityCategoryCollection : ComponentCollection<IActivityCategory>, IActivityCategoryCollection
	{
		/// <summary>Filter: the parent category key.</summary>
		public int ParentCategory { get; set; }
	}
}
