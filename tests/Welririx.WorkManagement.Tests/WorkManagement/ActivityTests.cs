/*
 * Exercises activity definitions, milestones, categories, workflow and asset type setup rows, and
 * task rules against a real database through the shared WmDatabase fixture. The fixture supplies a
 * per-run Prefix that keeps codes unique, and it deletes every tracked row newest first once the
 * class's tests finish. Rows saved with m_Db.Add or m_Db.Activity are tracked at once, while rows
 * saved by ValidateAndAdd or another Add call need an explicit m_Db.Track to be cleaned up.
 */
using System;
using Welririx.Core;
using Xunit;

namespace Welririx.WorkManagement.Tests.WorkManagement
{
	/// <summary>Activity definitions, categories and milestones.</summary>
	public class ActivityTests : IClassFixture<WmDatabase>
	{
		/// <summary>
		/// xUnit builds one WmDatabase for the whole class and hands the same instance to each
		/// test's constructor, so rows from earlier tests may still exist.
		/// </summary>
		private readonly WmDatabase m_Db;

		public ActivityTests(WmDatabase db)
		{
			m_Db = db;
		}

		[Fact]
		public void ActivityInUseIsExpiredInsteadOfDeleted()
		{
			ActivityDefinition used = m_Db.Activity("USED");
			ActivityDefinition free = m_Db.Activity("FREE");
			// A second definition with an existing activity code is refused with result code
			// 1002996, and the object is never saved, so it is not tracked.
			Assert.Equal(1002996, new ActivityDefinition { ActivityCode = used.ActivityCode }.Add().Code);
			WorkOrder wo = new WorkOrder();
			wo.Activity = used;
			WmDatabase.Ok(wo.ValidateAndAdd());
			// Tracked after the activity, so the reverse-order cleanup deletes this work order
			// before the activity it points to.
			m_Db.Track(wo);

			// The work order uses this activity, so DeleteActivity returns 1002998 and sets an
			// expire date instead of removing the row, and the fresh Inquire shows that the date
			// was saved.
			Result r = used.DeleteActivity();
			Assert.Equal(1002998, r.Code);
			Assert.True(used.IsExpired);
			ActivityDefinition check = new ActivityDefinition { ActivityCode = used.ActivityCode };
			WmDatabase.Ok(check.Inquire());
			Assert.True(check.ExpireDate > DateTime.MinValue);

			// The unused activity has a milestone, yet deleting the activity succeeds and removes
			// the milestone with it, so ms is never tracked.
			Milestone ms = new Milestone { ParentActivity = free, Code = "M1" };
			WmDatabase.Ok(ms.Add());
			WmDatabase.Ok(free.DeleteActivity());
			Assert.True(new ActivityDefinition { ActivityCode = free.ActivityCode }.Inquire().IsNoDataFound);
			Assert.True(new Milestone { MilestoneKey = ms.MilestoneKey }.LoadByKey().IsNoDataFound);
		}

		[Fact]
		public void MilestoneDeleteIsRefusedWhileInUseOrChecked()
		{
			ActivityDefinition act = m_Db.Activity("MS");
			Milestone first = new Milestone { ParentActivity = act, Code = "START" };
			WmDatabase.Ok(first.Add());
			m_Db.Track(first);
			Milestone second = new Milestone { ParentActivity = act, Code = "END" };
			WmDatabase.Ok(second.Add());
			m_Db.Track(second);
			// END is the activity's second milestone and gets order 2.
			Assert.Equal(2, second.MilestoneOrder);
			// The same milestone code under the same activity is refused.
			Assert.True(new Milestone { ParentActivity = act, Code = "END" }.Add().HasFailed);

			WorkOrder wo = new WorkOrder { Activity = act, Milestone = first };
			WmDatabase.Ok(wo.ValidateAndAdd());
			m_Db.Track(wo);
			// START is referenced by a work order, so its deletion is refused with 3966999.
			Assert.Equal(3966999, first.DeleteMilestone().Code);

			StatusCheck check = new StatusCheck { Milestone = second, CheckTitle = "Inspected" };
			m_Db.Add(check);
			// END is not used by a work order, but a status check points at it, which gives the
			// other refusal code, 3966998.
			Assert.Equal(3966998, second.DeleteMilestone().Code);
		}

		[Fact]
		public void CategoriesKeepUniqueNamesAndCannotLoseTheirContents()
		{
			// Only the root needs the prefix, because the duplicate below is refused under the
			// same parent even when it differs only in case.
			ActivityCategory root = new ActivityCategory { CategoryName = m_Db.Prefix + "Roads" };
			m_Db.Add(root);
			ActivityCategory child = new ActivityCategory { CategoryName = "Potholes", ParentCategory = root };
			m_Db.Add(child);
			Assert.True(new ActivityCategory { CategoryName = "POTHOLES", ParentCategory = root }.Add().HasFailed);

			// Making the root a child of its own child is refused, and the parent is reset so the
			// object matches the saved row again.
			root.ParentCategory = child;
			Assert.True(root.Update().HasFailed);
			root.ParentCategory = null;

			ActivityDefinition act = new ActivityDefinition { ActivityCode = m_Db.Prefix + "PATCH", Category = child };
			m_Db.Add(act);
			// The child holds an activity and the root holds the child, so neither can be deleted.
			Assert.True(child.Delete().HasFailed);
			Assert.True(root.Delete().HasFailed);

			// The upper-case search still finds the root and returns its key in column CATKEY.
			System.Data.DataTable found = root.SearchByName(m_Db.Prefix + "ROADS").Tables[0];
			Assert.Equal(1, found.Rows.Count);
			Assert.Equal(root.CategoryKey, Converter.CastToInt(found.Rows[0]["CATKEY"]));
		}

		[Fact]
		public void MilestoneSetupFindsItsOwnRows()
		{
			ActivityDefinition act = m_Db.Activity("SET");
			Milestone ms = new Milestone { ParentActivity = act, Code = "M" };
			m_Db.Add(ms);
			TaskDefinition task = new TaskDefinition { ParentActivity = act, TaskCode = "T1" };
			m_Db.Add(task);

			MilestoneTask link = new MilestoneTask { Milestone = ms, Task = task };
			WmDatabase.Ok(link.AddMilestoneTask());
			m_Db.Track(link);
			// A second link between the same milestone and task is refused.
			Assert.True(new MilestoneTask { Milestone = ms, Task = task }.AddMilestoneTask().HasFailed);

			// The workflow row is found by milestone key and item name: Inquire reports no data
			// before Add, and afterwards both Inquire and LoadByKey read back the saved
			// CreateOption.
			ActivityWorkFlow flow = new ActivityWorkFlow { Milestone = ms.MilestoneKey, WorkFlowItem = "Priority", CreateOption = "Required" };
			Assert.True(flow.Inquire().IsNoDataFound);
			m_Db.Add(flow);
			ActivityWorkFlow again = new ActivityWorkFlow { Milestone = ms.MilestoneKey, WorkFlowItem = "Priority" };
			WmDatabase.Ok(again.Inquire());
			WmDatabase.Ok(again.LoadByKey());
			Assert.Equal("Required", again.CreateOption);

			ActivityAssetType allowed = new ActivityAssetType { Activity = act, UnitType = "A" };
			// The asset type key 7 is the value that CheckForExistingItem is asked about below.
			allowed.AssetType.PrimaryKey = 7;
			m_Db.Add(allowed);
			ActivityAssetType other = new ActivityAssetType { Activity = act, UnitType = "a" };
			// Looking up by activity, asset type 7 and unit type "a" finds the row saved with "A"
			// and copies its key, while unit type "B" finds nothing.
			WmDatabase.Ok(other.CheckForExistingItem(7));
			Assert.Equal(allowed.ActivityAssetTypeKey, other.ActivityAssetTypeKey);
			Assert.True(new ActivityAssetType { Activity = act, UnitType = "B" }.CheckForExistingItem(7).IsNoDataFound);
		}

		[Fact]
		public void CompletedTasksAndPagesFollowTheirRules()
		{
			ActivityDefinition act = m_Db.Activity("PAGE");
			WorkOrder[] wos = new WorkOrder[5];
			for (int i = 0; i < wos.Length; i++)
			{
				wos[i] = new WorkOrder { Activity = act };
				WmDatabase.Ok(wos[i].ValidateAndAdd());
				m_Db.Track(wos[i]);
			}
			// With AutoPage and MaxRecords 2, the five work orders load as pages of 2, 2 and 1,
			// which raises AfterPage three times. List holds only the current page, while Count
			// ends at 5.
			WorkOrderCollection col = new WorkOrderCollection { Activity = act.ActivityDefinitionKey, AutoPage = true, MaxRecords = 2 };
			int pages = 0, seen = 0;
			col.AfterPage += (s, e) => { pages++; seen += col.List.Count; };
			WmDatabase.Ok(((IWorkOrderCollection)col).SetOrderBy("ScheduleDateTime", Welririx.Core.Data.OrderByDirection.Ascending));
			WmDatabase.Ok(col.Load());
			Assert.Equal(5, col.Count);
			Assert.Equal(3, pages);
			Assert.Equal(5, seen);

			EstimatedTask et = new EstimatedTask { WorkOrder = wos[0], TaskCode = "T" };
			m_Db.Add(et);
			Assert.True(et.CanUpdateTask());
			et.CompletedDate = DateTime.Now;
			// A completed date without CompletedBy is refused. Once both are saved, the task can
			// no longer be updated.
			Assert.True(et.Update().HasFailed);
			et.CompletedBy.EmployeeID = "EMP";
			WmDatabase.Ok(et.Update());
			Assert.False(et.CanUpdateTask());

			// Tasks shown "display only" at the work order's milestone cannot be changed either.
			Milestone ms = new Milestone { ParentActivity = act, Code = "LOCK" };
			m_Db.Add(ms);
			// The Tasks workflow item set to EditTasksDisplayOnly on the milestone, with wos[1]
			// moved to that milestone, locks a task even though it is not completed.
			m_Db.Add(new ActivityWorkFlow { Milestone = ms.MilestoneKey, WorkFlowItem = "Tasks", EditOption = "EditTasksDisplayOnly" });
			wos[1].Milestone = ms;
			WmDatabase.Ok(wos[1].ValidateAndUpdate());
			EstimatedTask locked = new EstimatedTask { WorkOrder = wos[1], TaskCode = "T" };
			m_Db.Add(locked);
			Assert.False(locked.CanUpdateTask());
		}

		[Fact]
		public void TaskUpdateDropsTheLinesTakenOutOfItsListsButKeepsExpiredMessages()
		{
			ActivityDefinition act = m_Db.Activity("RES");
			TaskDefinition task = m_Db.Add(new TaskDefinition { TaskCode = "T1", ParentActivity = act });
			// The first nine characters of the prefix plus "S" keep the code unique per run while
			// it stays ten characters long.
			SafetyMessage code = m_Db.Add(new SafetyMessage { Code = m_Db.Prefix.Substring(0, 9) + "S", Description = "Gloves" });
			TaskLabor labor = new TaskLabor { Task = task, RequiredQuantity = 1 };
			labor.JobClassification.Code = "LABORER";
			m_Db.Add(labor);
			ActivitySafetyMessage current = new ActivitySafetyMessage { Task = task, ActivityKey = act, Code = code };
			// Expired three days ago. The last assertion shows that this row survives Update even
			// though the message list was cleared.
			ActivitySafetyMessage expired = new ActivitySafetyMessage { Task = task, ActivityKey = act, Code = code, ExpireDate = DateTime.Today.AddDays(-3) };
			m_Db.Add(current);
			m_Db.Add(expired);

			// The screen shows the labor line and the message in force; both are taken out of the lists.
			TaskDefinition edited = new TaskDefinition { TaskDefinitionKey = task.TaskDefinitionKey };
			WmDatabase.Ok(edited.LoadByKey());
			WmDatabase.Ok(edited.LaborTasks.Clear());
			WmDatabase.Ok(edited.SafetyMessagesTaskDef.Clear());
			WmDatabase.Ok(edited.Update());

			// The labor line and the current message were taken out of the lists, so Update
			// deleted their rows.
			Assert.True(new TaskLabor { TaskLaborKey = labor.TaskLaborKey }.LoadByKey().IsNoDataFound);
			Assert.True(new ActivitySafetyMessage { SafetyMessageKey = current.SafetyMessageKey }.LoadByKey().IsNoDataFound);
			WmDatabase.Ok(new ActivitySafetyMessage { SafetyMessageKey = expired.SafetyMessageKey }.LoadByKey());
		}
	}
}
