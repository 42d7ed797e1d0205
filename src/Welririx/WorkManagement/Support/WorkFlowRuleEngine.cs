using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.WorkManagement
{
	/// <summary>What a save of a work order may go on to after the work flow check.</summary>
	public enum ValidationMode
	{
		/// <summary>The work flow is satisfied: the work order is validated and saved as usual.</summary>
		WorkOrder = 0,
		/// <summary>A work flow item that the work order's state requires is missing: the save stops.</summary>
		WorkFlow = 1
	}

	/// <summary>
	/// Checks a work order against the work flow of its state before it is saved: the items that
	/// its milestone's work flow (or, before the first milestone, its activity's constraints)
	/// marks "Required" on edit must be filled in. A missing item stops the save and is shown on
	/// the page as a message.
	/// </summary>
	public class WorkFlowRuleEngine
	{
		#region Fields

		private readonly VisualContext m_Context;

		#endregion

		#region Constructors

		/// <summary>An engine that shows its messages on the page of the applet's context.</summary>
		public WorkFlowRuleEngine(VisualContext context)
		{
			m_Context = context;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Checks the work flow of the work order's state. <paramref name="workFlows"/> (the
		/// applet's work flow collection) is loaded with the work flow of the work order's
		/// milestone. With <see cref="PageValidationMode.ValidateOnCustomControlOnly"/> required
		/// items are not checked. Returns <see cref="ValidationMode.WorkOrder"/> when the save may
		/// go on, <see cref="ValidationMode.WorkFlow"/> (after showing which items are missing)
		/// when it may not.
		/// </summary>
		public ValidationMode PerformWorkFlowByStateChange(IActivityWorkFlowCollection workFlows, IWorkOrder workOrder, PageValidationMode pageMode)
		{
			if (workOrder == null || pageMode == PageValidationMode.ValidateOnCustomControlOnly)
				return ValidationMode.WorkOrder;

			List<string> required = RequiredItems(workFlows, workOrder);
			List<string> missing = new List<string>();
			foreach (string item in required)
			{
				if (!IsFilledIn(workOrder, item) && !missing.Contains(item))
					missing.Add(item);
			}
			if (missing.Count == 0)
				return ValidationMode.WorkOrder;

			ShowMissing(missing);
			return ValidationMode.WorkFlow;
		}

		/// <summary>
		/// The work flow items marked "Required" on edit for the work order's state: those of its
		/// milestone's work flow when it has a milestone, else those of its activity's constraints.
		/// </summary>
		private static List<string> RequiredItems(IActivityWorkFlowCollection workFlows, IWorkOrder workOrder)
		{
			List<string> items = new List<string>();
			int milestone = workOrder.Milestone.MilestoneKey;
			if (milestone > 1)
			{
				IActivityWorkFlowCollection flows = workFlows ?? ServerApplication.NewComponent<IActivityWorkFlowCollection>(workOrder.UserInfo);
				flows.Milestone = milestone;
				flows.WorkFlowItem = "";
				if (flows.Load().IsSuccess)
				{
					for (int i = 0; i < flows.Count; i++)
					{
						if (IsRequired(flows[i].EditOption))
							items.Add(flows[i].WorkFlowItem);
					}
				}
			}
			else if (workOrder.Activity.ActivityDefinitionKey > 0)
			{
				IActivityConstraintCollection constraints = ServerApplication.NewComponent<IActivityConstraintCollection>(workOrder.UserInfo);
				constraints.Activity = workOrder.Activity.ActivityDefinitionKey;
				constraints.WorkFlowItem = "";
				if (constraints.Load().IsSuccess)
				{
					for (int i = 0; i < constraints.Count; i++)
					{
						if (IsRequired(constraints[i].EditOption))
							items.Add(constraints[i].WorkFlowItem);
					}
				}
			}
			return items;
		}

		/// <summary>True for an edit option id of the "Required" mode ("Edit&lt;item&gt;Required").</summary>
		private static bool IsRequired(string editOption)
		{
			return editOption != null && editOption.EndsWith("Required", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True when the work order holds the information of the item. Items whose information is
		/// entered on their own tab (log, comments, costs, ...) are checked there, so they count
		/// as filled in here.
		/// </summary>
		private static bool IsFilledIn(IWorkOrder workOrder, string item)
		{
			switch (item)
			{
				case "Asset":
					return workOrder.Asset.AssetKey > 1;
				case "Address":
					return workOrder.Address.AddressKey > 1;
				case "LocationInformation":
					return !string.IsNullOrEmpty(workOrder.Location) && workOrder.Location.Trim().Length > 0;
				case "AssignmentInformation":
					return !string.IsNullOrEmpty(workOrder.AssignedTo.EmployeeID) && workOrder.AssignedTo.EmployeeID.Trim().Length > 0;
				case "BudgetNumber":
					return workOrder.Budget.BudgetNumberKey > 1;
				case "Scheduling":
					return workOrder.ScheduledDateTime != NullDefault.DateTimeDefault;
				default:
					return true;
			}
		}

		/// <summary>Shows the missing items on the page ("RequiredWorkFlowItems" text, {0} = the items).</summary>
		private void ShowMissing(List<string> missing)
		{
			string text = "The work order cannot be saved; these items are required: {0}";
			string items = string.Join(", ", missing.ToArray());
			ServerApplication.Strings.LoadLocalString(ref text, this, "RequiredWorkFlowItems");
			text = text.Contains("{0}") ? text.Replace("{0}", items) : text + " " + items;
			if (m_Context != null && m_Context.Page != null)
			{
				m_Context.Page.AddMessage(text);
			}
		}

		#endregion
	}
}
