using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An activity definition (table WORKMANAGEMENT.ACTDEFN, key ACTKEY): what work orders do, with its tasks, milestones, allowed asset types, details, safety messages and settings. An expired activity is kept for the work orders that name it.</summary>
	public interface IActivityDefinition : IComponent
	{
		/// <summary>The acdetail types of the activity definition.</summary>
		IActivityDetailTypeCollection ACDetailTypes { get; }
		/// <summary>The activity code of the activity definition.</summary>
		string ActivityCode { get; set; }
		/// <summary>The activity cost of the activity definition.</summary>
		decimal ActivityCost { get; set; }
		/// <summary>The activity definition key of the activity definition.</summary>
		int ActivityDefinitionKey { get; set; }
		/// <summary>Whether the activity definition: allow asset exchange.</summary>
		bool AllowAssetExchange { get; set; }
		/// <summary>Whether the activity definition: allow asset install.</summary>
		bool AllowAssetInstall { get; set; }
		/// <summary>Whether the activity definition: allow asset removal.</summary>
		bool AllowAssetRemoval { get; set; }
		/// <summary>Whether the activity definition: allow spot inspections.</summary>
		bool AllowSpotInspections { get; set; }
		/// <summary>The allowed assets of the activity definition.</summary>
		IActivityAssetTypeCollection AllowedAssets { get; }
		/// <summary>The approval type of the activity definition.</summary>
		IWOApprovalType ApprovalType { get; set; }
		/// <summary>The asset valuation type of the activity definition.</summary>
		string AssetValuationType { get; set; }
		/// <summary>The average daily production of the activity definition.</summary>
		double AverageDailyProduction { get; set; }
		/// <summary>The average daily production unit of the activity definition.</summary>
		IComponentCode AverageDailyProductionUnit { get; set; }
		/// <summary>The average production per work order of the activity definition.</summary>
		int AverageProductionPerWorkOrder { get; set; }
		/// <summary>The category of the activity definition.</summary>
		IActivityCategory Category { get; set; }
		/// <summary>Whether the activity definition causes outage.</summary>
		bool CausesOutage { get; set; }
		/// <summary>The comments of the activity definition.</summary>
		string Comments { get; set; }
		/// <summary>
		/// Deletes the activity with its tasks, milestones and settings. An activity that work
		/// orders or standard work orders still name is expired instead (ExpireDate = now) and code
		/// 1002998 is returned; when even that fails, code 1002999.
		/// </summary>
		Result DeleteActivity();
		/// <summary>The description of the activity definition.</summary>
		string Description { get; set; }
		/// <summary>The detail page of the activity definition.</summary>
		string DetailPage { get; set; }
		/// <summary>The due by days of the activity definition.</summary>
		int DueByDays { get; set; }
		/// <summary>The due by hours of the activity definition.</summary>
		int DueByHours { get; set; }
		/// <summary>The expire date of the activity definition.</summary>
		DateTime ExpireDate { get; set; }
		/// <summary>Whether the activity definition generate updated indexes.</summary>
		bool GenerateUpdatedIndexes { get; set; }
		/// <summary>Finds the setting of this milestone and work flow item: sets the key (Success) or NoDataFound.</summary>
		Result Inquire();
		/// <summary>Whether the activity definition: is completed.</summary>
		bool IsCompleted { get; set; }
		/// <summary>The milestones of the activity definition.</summary>
		IMilestoneCollection Milestones { get; }
		/// <summary>Whether the activity definition potential service request.</summary>
		bool PotentialServiceRequest { get; set; }
		/// <summary>The safety messages of the activity definition.</summary>
		IActivitySafetyMessageCollection SafetyMessages { get; }
		/// <summary>Whether the activity definition show usage details.</summary>
		bool ShowUsageDetails { get; set; }
		/// <summary>The standard operating procedures of the activity definition.</summary>
		string StandardOperatingProcedures { get; set; }
		/// <summary>The standard work order of the activity definition.</summary>
		IStandardWorkOrder StandardWorkOrder { get; set; }
		/// <summary>The standard work units of the activity definition.</summary>
		double StandardWorkUnits { get; set; }
		/// <summary>The task defn act key of the activity definition.</summary>
		ITaskDefinitionCollection TaskDefnActKey { get; }
		/// <summary>The unit cost of the activity definition.</summary>
		double UnitCost { get; set; }
		/// <summary>The unit cost measure unit of the activity definition.</summary>
		string UnitCostMeasureUnit { get; set; }
		/// <summary>The valuation type formula of the activity definition.</summary>
		IEventHandler ValuationTypeFormula { get; set; }
		/// <summary>Whether the activity definition workdays only.</summary>
		bool WorkdaysOnly { get; set; }
	}
}
