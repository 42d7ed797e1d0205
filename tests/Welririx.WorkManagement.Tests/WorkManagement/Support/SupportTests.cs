/*
 * Tests two Work Management behaviours against a database that is prepared by the shared
 * WmDatabase fixture. The first test writes layout values into an owner's preference store and
 * builds summary preferences from that store. It then reads panel display and position back
 * through a helper that wraps the ref-parameter getter, and checks that a position clash falls
 * back to the default order. The second test stores a work flow rule for a random milestone and
 * points a new work order at that milestone. It checks which validation mode the rule engine
 * returns for required and optional edit options, and for the custom-controls-only page mode.
 */
using System;
using Welririx.Core.Prefs;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.WorkManagement.Tests.WorkManagement
{
	/// <summary>The viewer layout preferences and the work flow check before a save.</summary>
	public class SupportTests : IClassFixture<WmDatabase>
	{
		private readonly WmDatabase m_Db;

		public SupportTests(WmDatabase db)
		{
			m_Db = db;
		}

		/// <summary>Preferences of an owner that has none stored (values set here are not saved).</summary>
		private ObjectPreferences NewPreferences()
		{
			return new ObjectPreferences(m_Db.Prefix + "user");
		}

		/// <summary>
		/// Both ref arguments must be assigned before the call, which is why display and position
		/// start as false and 0.
		/// </summary>
		private static int PanelPosition(WorkOrderSummaryPreferences prefs, WorkOrderSummaryPreferences.Panels panel, out bool display)
		{
			display = false;
			int position = 0;
			prefs.GetPanelProperties(panel, ref display, ref position);
			return position;
		}

		[Fact]
		public void SummaryLayoutReadsStoredValuesAndRejectsClashingPositions()
		{
			ObjectPreferences stored = NewPreferences();
			stored.Set(WorkOrderSummaryPreferences.PreferenceRoot + "/UseClassicLayout", "Y");
			stored.Set(WorkOrderSummaryPreferences.PreferenceRoot + "/Panels/SafetyMessages/Display", "N");
			stored.Set(WorkOrderSummaryPreferences.PreferenceRoot + "/Panels/WorkOrderInfo/Position", "1");
			WorkOrderSummaryPreferences prefs = new WorkOrderSummaryPreferences(stored);

			Assert.True(prefs.m_UseClassicLayout);
			bool display;
			PanelPosition(prefs, WorkOrderSummaryPreferences.Panels.SafetyMessages, out display);
			Assert.False(display);
			// WorkOrderInfo at 1 clashes with WorkOrderStatus: the default order is used.
			Assert.Equal(4, PanelPosition(prefs, WorkOrderSummaryPreferences.Panels.WorkOrderInfo, out display));

			// Without the clash the stored position holds.
			stored.Set(WorkOrderSummaryPreferences.PreferenceRoot + "/Panels/WorkOrderStatus/Position", "4");
			prefs = new WorkOrderSummaryPreferences(stored);
			Assert.Equal(1, PanelPosition(prefs, WorkOrderSummaryPreferences.Panels.WorkOrderInfo, out display));
		}

		[Fact]
		public void WorkFlowStopsTheSaveWhenARequiredItemIsMissing()
		{
			// Next(99999) yields 0 to 99998, so the milestone falls between 900000 and 999998.
			int milestone = 900000 + new Random().Next(99999);
			ActivityWorkFlow flow = new ActivityWorkFlow();
			flow.Milestone = milestone;
			flow.WorkFlowItem = "Asset";
			flow.CreateOption = "CreateAssetOptional";
			flow.EditOption = "EditAssetRequired";
			// Added through the fixture so this rule row is deleted with its other rows when the
			// fixture is disposed.
			m_Db.Add(flow);

			WorkOrder wo = new WorkOrder();
			wo.Milestone.MilestoneKey = milestone;
			WorkFlowRuleEngine engine = new WorkFlowRuleEngine(null);

			Assert.Equal(ValidationMode.WorkFlow,
				engine.PerformWorkFlowByStateChange(new ActivityWorkFlowCollection(), wo, PageValidationMode.Default));
			// Required items are not checked when the page validates its custom controls only.
			Assert.Equal(ValidationMode.WorkOrder,
				engine.PerformWorkFlowByStateChange(new ActivityWorkFlowCollection(), wo, PageValidationMode.ValidateOnCustomControlOnly));

			flow.EditOption = "EditAssetOptional";
			// Ok asserts that the update succeeded, showing the result's description on failure,
			// before the engine is asked again.
			WmDatabase.Ok(flow.Update());
			Assert.Equal(ValidationMode.WorkOrder,
				engine.PerformWorkFlowByStateChange(new ActivityWorkFlowCollection(), wo, PageValidationMode.Default));
		}
	}
}
