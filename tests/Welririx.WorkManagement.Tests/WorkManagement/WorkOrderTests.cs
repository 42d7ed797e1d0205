/*
 * Checks work order rules against the shared WmDatabase fixture: numbering and status flags on
 * add, approval before completion, estimated costs from planned tasks, linked groups, standard
 * work orders, status names and duplication. Work orders are built unsaved by NewWorkOrder, with
 * the run's prefix in Comments, or saved and tracked by Added. Rows the work order creates itself,
 * such as its approval log, are tracked separately so that the fixture deletes them before the
 * work order.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Xunit;

namespace Welririx.WorkManagement.Tests.WorkManagement
{
	/// <summary>Work order rules: numbering, status flags, completion, approvals, planned costs, linking.</summary>
	public class WorkOrderTests : IClassFixture<WmDatabase>
	{
		private readonly WmDatabase m_Db;

		public WorkOrderTests(WmDatabase db)
		{
			m_Db = db;
		}

		private WorkOrder NewWorkOrder(IActivityDefinition activity)
		{
			WorkOrder wo = new WorkOrder();
			wo.Activity = activity;
			wo.Comments = m_Db.Prefix;
			return wo;
		}

		/// <summary>
		/// Saves and tracks the work order, because ValidateAndAdd alone leaves it out of the
		/// fixture's cleanup.
		/// </summary>
		private WorkOrder Added(IActivityDefinition activity)
		{
			WorkOrder wo = NewWorkOrder(activity);
			WmDatabase.Ok(wo.ValidateAndAdd());
			m_Db.Track(wo);
			return wo;
		}

		[Fact]
		public void AddNumbersAndKeepsStatusFlagsInStep()
		{
			ActivityDefinition act = m_Db.Activity("NUM");
			// An activity that was never saved makes ValidateAndAdd fail.
			Assert.True(NewWorkOrder(new ActivityDefinition()).ValidateAndAdd().HasFailed);

			WorkOrder first = Added(act);
			WorkOrder second = NewWorkOrder(act);
			second.AssignedTo.EmployeeID = "EMP1";
			second.ScheduledDateTime = DateTime.Today.AddDays(1);
			WmDatabase.Ok(second.ValidateAndAdd());
			m_Db.Track(second);

			// Numbers increase with each add. The flags are set from AssignedTo and
			// ScheduledDateTime when the order is added.
			Assert.True(second.WorkOrderNumber > first.WorkOrderNumber);
			Assert.NotEqual(DateTime.MinValue, first.InitiatedDateTime);
			Assert.False(first.IsAssigned);
			Assert.True(second.IsAssigned);
			Assert.True(second.IsScheduled);
			Assert.False(second.IsWorkStarted);

			second.StartDateTime = DateTime.Now;
			// A finish two days before the schedule is refused, and one two days after passes. The
			// start time then marks the work as started.
			second.ScheduledFinish = second.ScheduledDateTime.AddDays(-2);
			Assert.True(second.ValidateAndUpdate().HasFailed);
			second.ScheduledFinish = second.ScheduledDateTime.AddDays(2);
			WmDatabase.Ok(second.ValidateAndUpdate());
			Assert.True(second.IsWorkStarted);
		}

		[Fact]
		public void CompletionWaitsForApprovalAtTheLevelCoveringTheCost()
		{
			// Levels L1 at 100 and L2 at 5000. An estimate of 250 is above 100 but within 5000, so
			// L2 is chosen.
			WOApprovalType type = m_Db.ApprovalType("Close", 100m, 5000m);
			ActivityDefinition act = m_Db.Activity("APPR");
			act.ApprovalType = type;
			WmDatabase.Ok(act.Update());

			WorkOrder wo = NewWorkOrder(act);
			wo.EstimatedCost = 250m;
			WmDatabase.Ok(wo.ValidateAndAdd());
			m_Db.Track(wo);
			wo.WOApprovalLogs.Load();
			Assert.Single(wo.WOApprovalLogs);
			IWOApprovalLog log = wo.WOApprovalLogs.Cast<IWOApprovalLog>().First();
			// The log was created by ValidateAndAdd, so it is tracked here, after the work order,
			// which makes the fixture delete it first.
			m_Db.Track(log);
			Assert.Equal(WOApprovalStatus.Pending, log.Status);
			Assert.Equal("L2", log.ApprovalLevel.Name);

			// Saving again asks for no second approval; closing is refused until approved.
			WmDatabase.Ok(wo.ValidateAndUpdate());
			wo.WOApprovalLogs.Load();
			Assert.Single(wo.WOApprovalLogs);
			// Completing is refused while the log is still pending.
			wo.CompletedDateTime = DateTime.Now;
			Assert.True(wo.ValidateAndUpdate().HasFailed);

			// Once the log is approved, the same completion passes.
			log.Status = WOApprovalStatus.Approved;
			log.ReviewDate = DateTime.Now;
			log.ReviewedBy.EmployeeID = "BOSS";
			WmDatabase.Ok(log.UpdateWOApprovalLog());
			WmDatabase.Ok(wo.ValidateAndUpdate());
			Assert.True(wo.IsCompleted);
		}

		[Fact]
		public void PlannedTasksGiveTheEstimatedCost()
		{
			ActivityDefinition act = m_Db.Activity("EST");
			// SCALED counts per planned unit at 50 % probability, and FIXED counts once.
			TaskDefinition scaled = NewTask(act, "SCALED", false, 0.5);
			TaskDefinition fixedTask = NewTask(act, "FIXED", true, 0);
			AddContractor(scaled, 2, 50m);
			AddContractor(fixedTask, 1, 40m);

			WorkOrder wo = NewWorkOrder(act);
			wo.PlannedQuantity = 3;
			WmDatabase.Ok(wo.ValidateAndAdd());
			m_Db.Track(wo);

			TaskDefinitionCollection tasks = new TaskDefinitionCollection();
			tasks.ParentActivity = act.ActivityDefinitionKey;
			WmDatabase.Ok(tasks.Load());
			double cost = 0;
			// AddEstCosts adds to cost and creates the work order's estimated tasks, which are
			// tracked because nothing else tracks them.
			WmDatabase.Ok(tasks.AddEstCosts(ref cost, wo));
			foreach (IEstimatedTask et in wo.EstimatedTasks) m_Db.Track(et);
			// 2 h x 50 x 3 units x 50 % + 1 h x 40 once
			Assert.Equal(190.0, cost, 3);
			Assert.Equal(2, wo.EstimatedTasks.Count);

			// Planning again renews the same tasks; the work order's total follows.
			cost = 0;
			WmDatabase.Ok(tasks.AddEstCosts(ref cost, wo));
			Assert.Equal(2, wo.EstimatedTasks.Count);
			WmDatabase.Ok(wo.UpdateEstimatedCost(true));
			Assert.Equal(190m, wo.EstimatedCost);
			double contractor;
			WmDatabase.Ok(wo.GetEstimatedContractorCosts(out contractor));
			Assert.Equal(190.0, contractor, 3);

			// Deleting the work order also removes its estimated tasks.
			WmDatabase.Ok(wo.DeleteWorkOrder());
			EstimatedTaskCollection left = new EstimatedTaskCollection();
			left.WorkOrder = wo.WorkOrderNumber;
			Assert.True(left.Load().IsNoDataFound);
		}

		[Fact]
		public void LinkingBuildsOneGroupAndRemovingTheHeadKeepsTheRest()
		{
			ActivityDefinition act = m_Db.Activity("LNK");
			WorkOrder a = Added(act), b = Added(act), c = Added(act);
			// Linking a to b and then b to c places all three in the group numbered after a.
			WmDatabase.Ok(a.AddToLinkedWorkOrderGroup(b));
			WmDatabase.Ok(b.AddToLinkedWorkOrderGroup(c));
			// A work order cannot be linked to itself.
			Assert.True(a.AddToLinkedWorkOrderGroup(a).HasFailed);

			WorkOrderCollection group = new WorkOrderCollection();
			group.WorkOrderLink = a.WorkOrderNumber;
			WmDatabase.Ok(group.Load());
			Assert.Equal(3, group.Count);

			// Removing the head clears its own link, and the other two stay grouped under b's
			// number.
			WmDatabase.Ok(a.RemoveFromLinkedWorkOrderGroup());
			Assert.Equal(0, a.WorkOrderLink.WorkOrderNumber);
			group.WorkOrderLink = b.WorkOrderNumber;
			WmDatabase.Ok(group.Load());
			Assert.Equal(2, group.Count);
		}

		[Fact]
		public void StandardWorkOrderFillsTheWorkOrder()
		{
			ActivityDefinition act = m_Db.Activity("SWO");
			WorkOrder source = NewWorkOrder(act);
			source.Priority.Code = "HIGH";
			source.Location = "North yard";
			StandardWorkOrder swo = new StandardWorkOrder();
			swo.Name = m_Db.Prefix + "Std";
			// The unsaved source only supplies values. FillFrom copies them into the standard work
			// order, which must hold a value before it is saved.
			WmDatabase.Ok(swo.FillFrom(source));
			WmDatabase.Ok(swo.CheckPropertiesContainAValue());
			WmDatabase.Ok(swo.Add());
			m_Db.Track(swo);
			StandardWorkOrder dup = new StandardWorkOrder();
			dup.Name = swo.Name;
			Assert.True(dup.Add().HasFailed);

			WorkOrder wo = NewWorkOrder(act);
			// Adding with the standard work order's key fills Priority and Location, as the fresh
			// read from the database shows.
			WmDatabase.Ok(wo.Add(swo.StandardWorkOrderKey));
			m_Db.Track(wo);
			WorkOrder read = new WorkOrder();
			read.WorkOrderNumber = wo.WorkOrderNumber;
			WmDatabase.Ok(read.LoadByKey());
			Assert.Equal("HIGH", read.Priority.Code);
			Assert.Equal("North yard", read.Location);
		}

		[Fact]
		public void StatusNamesAreUniqueAndStartUnfiltered()
		{
			WorkOrderStatus open = new WorkOrderStatus { Name = m_Db.Prefix + "Open", Closed = YesNoBoth.No };
			WmDatabase.Ok(open.AddWorkOrderStatus());
			m_Db.Track(open);
			// Upper-casing the name does not get past the uniqueness check, and LoadByID finds the
			// status by name.
			Assert.True(new WorkOrderStatus { Name = open.Name.ToUpper() }.AddWorkOrderStatus().HasFailed);
			WorkOrderStatus byName = new WorkOrderStatus { Name = open.Name };
			WmDatabase.Ok(byName.LoadByID());
			Assert.Equal(YesNoBoth.No, byName.Closed);
		}

		[Fact]
		public void DuplicateCopiesTheWorkButNotItsNumberOrClosure()
		{
			ActivityDefinition act = m_Db.Activity("DUP");
			WorkOrder source = NewWorkOrder(act);
			source.Location = "Bridge 4";
			source.CompletedDateTime = DateTime.Now;
			source.CompletedBy.EmployeeID = "EMP";
			WmDatabase.Ok(source.ValidateAndAdd());
			m_Db.Track(source);

			WorkOrder copy = new WorkOrder();
			// The copy has no number yet and keeps the location and activity, but its completion
			// date, employee and flag are cleared.
			WmDatabase.Ok(copy.DuplicateFrom(source));
			Assert.Equal(0, copy.WorkOrderNumber);
			Assert.Equal("Bridge 4", copy.Location);
			Assert.Equal(act.ActivityDefinitionKey, copy.Activity.ActivityDefinitionKey);
			Assert.False(copy.IsCompleted);
			Assert.Equal(DateTime.MinValue, copy.CompletedDateTime);
			Assert.Equal("", copy.CompletedBy.EmployeeID);
		}

		/// <summary>
		/// Saves and tracks a task under the activity with the given cost kind and probability of
		/// use.
		/// </summary>
		private TaskDefinition NewTask(IActivityDefinition act, string code, bool isFixed, double probability)
		{
			TaskDefinition t = new TaskDefinition();
			t.ParentActivity = act;
			t.TaskCode = code;
			t.IsFixedCost = isFixed;
			t.ProbabilityOfUse = probability;
			return m_Db.Add(t);
		}

		/// <summary>
		/// Saves and tracks a contractor line of the given hours and rate on the task.
		/// </summary>
		private void AddContractor(ITaskDefinition task, double hours, decimal rate)
		{
			TaskContractor c = new TaskContractor();
			c.Task = task;
			c.StandardUsageHours = hours;
			c.Rate = rate;
			m_Db.Add(c);
		}
	}
}
