using System;
using System.Linq;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// The work order viewer's planned tasks tab: the grid's Add opens the task definitions of the work order's
	/// activity, the selected one becomes a planned task, and Complete all tasks stores the
	/// completion entered in its window.
	/// </summary>
	public class EstimatedTaskJobTests
	{
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		[Fact]
		public void AddPlannedTaskFromDefinitionsThenCompleteIt()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("POTHOLE");
				TaskDefinition cut = db.Add(new TaskDefinition { TaskCode = db.Prefix + "CUT", Description = "Cut edges", ParentActivity = act, ProbabilityOfUse = 100 });
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Main St" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");

					// Add on the planned tasks grid lists the activity's task definitions.
					WmDatabase.Ok(Serve(viewer).RunRule("AddEstTaskToActivity"));
					TaskDefinitionPopupApplet popup = Launched<TaskDefinitionPopupApplet>(session, "TaskDefinitionPopupGrid.aspx");
					WmDatabase.Ok(Serve(popup).RunRule("OnSearchTaskDefinition"));
					TaskDefinitionCollection offered = (TaskDefinitionCollection)popup.CompList.GetByID("TaskDefinitionCollection");
					Assert.Equal(cut.TaskDefinitionKey, offered.Cast<ITaskDefinition>().Single().TaskDefinitionKey);

					// Selecting it closes the list and stores it as a planned task of the work order.
					GridState gs = new GridState("gTasks");
					gs.Columns.Add(new GridColumn("gdTaskKey", "", "TaskDefinitionKey"));
					gs.KeyColumn = "gdTaskKey";
					gs.BindSource(offered);
					gs.SelectedKey = cut.TaskDefinitionKey;
					WmDatabase.Ok(Serve(popup, new TestField { ID = "gTasks", Value = gs }).RunRule("OnSelectTaskDefinition"));
					Assert.True(popup.IsClosed);
					EstimatedTaskCollection tasks = new EstimatedTaskCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(tasks.Load());
					EstimatedTask planned = (EstimatedTask)tasks.Cast<IEstimatedTask>().Single();
					db.Track(planned);
					Assert.Equal(cut.TaskCode, planned.TaskCode);

					// Complete all tasks: the date and comments entered are stored on the task.
					WmDatabase.Ok(Serve(viewer).RunRule("Swap_PlannedTasks", "UCC", "uccQuickLink"));
					WmDatabase.Ok(Serve(viewer).RunRule("OnCompleteAllTasks"));
					CompleteTaskInfoApplet complete = Launched<CompleteTaskInfoApplet>(session, "CompleteTaskInfo.aspx");
					IEstimatedTask entered = (IEstimatedTask)complete.CompList.GetByID("EstimatedTask");
					entered.CompletedDate = new DateTime(2026, 12, 14, 8, 0, 0);
					entered.CompletedComments = "Edges cut";
					// Without the employee the save is refused and the window stays open.
					Assert.False(Serve(complete).RunRule("OnSave").IsSuccess);
					Assert.False(complete.IsClosed);
					entered.CompletedBy.EmployeeID = "WMADMIN";
					WmDatabase.Ok(Serve(complete).RunRule("OnSave"));
					Assert.True(complete.IsClosed);
					EstimatedTask stored = new EstimatedTask { EstimatedTaskKey = planned.EstimatedTaskKey };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(new DateTime(2026, 12, 14, 8, 0, 0), stored.CompletedDate);
					Assert.Equal("Edges cut", stored.CompletedComments);
					Assert.Equal("WMADMIN", stored.CompletedBy.EmployeeID);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>A resource grid of the planned task's tabs as their markup sets it: edits saved before Save and a tab change.</summary>
		private static Grid ResourceGrid(string id, string collection, params string[] columns)
		{
			Grid grid = new Grid { ID = id, DataMember = "EstimatedTask", PropertyName = collection, SaveEditsBefore = "CreateTaskSaveRule,SwapTabPaneRule" };
			for (int i = 0; i < columns.Length; i += 2)
			{
				grid.Columns.Add(new GridColumn(columns[i], columns[i], columns[i + 1]));
			}
			grid.State.Bind = "EstimatedTask." + collection.Replace("#", "");
			grid.KeyColumn = columns[0];
			return grid;
		}

		[Fact]
		public void PlannedTaskOpensFromTheGridAndKeepsItsLaborAndMaterial()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("POTHOLE");
				TaskDefinition cut = db.Add(new TaskDefinition { TaskCode = db.Prefix + "CUT", Description = "Cut edges", ParentActivity = act });
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Main St" });
				EstimatedTask planned = db.Add(new EstimatedTask { WorkOrder = wo, Task = cut, TaskCode = cut.TaskCode, TaskDescription = "Cut edges" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");

					// The task code in the planned tasks grid opens the planned task.
					WmDatabase.Ok(Serve(viewer).RunRule("UpdateEstTaskOfActivity", planned.EstimatedTaskKey));
					EstimatedTaskApplet task = Launched<EstimatedTaskApplet>(session, "EstimatedTaskViewer.aspx");
					Assert.Equal(cut.TaskCode, ((IEstimatedTask)task.CompList.GetByID("EstimatedTask")).TaskCode);

					// A labor row (job class by its code) is saved when the user goes to the materials tab.
					Grid labor = ResourceGrid("GridEstTaskLabor", "EstimatedLabors", "gcEstimatedLaborKey", "EstimatedLaborKey",
						"gcJobClass", "JobClassification#.Code", "gcQuantityRequired", "QuantityRequired", "gcEstimatedHours", "EstimatedHours");
					string row = labor.State.AddRow();
					labor.State.SetCellData(row, "gcJobClass", "LABORER");
					labor.State.SetCellData(row, "gcQuantityRequired", 2);
					labor.State.SetCellData(row, "gcEstimatedHours", 3.5);
					WmDatabase.Ok(Serve(task, labor).RunRule("SwapTabPaneRule", "tpgMaterial"));

					// A material row (part by its number) is saved with the task by Save, which closes the window.
					Grid material = ResourceGrid("GridTaskMaterial", "Task#.TaskMaterials", "gcTaskMaterialKey", "TaskMaterialKey",
						"gridRequiredMaterial", "RequiredMaterial#.PartNumber", "gcRequiredQuantity", "RequiredQuantity");
					row = material.State.AddRow();
					material.State.SetCellData(row, "gridRequiredMaterial", "PIPE-6");
					material.State.SetCellData(row, "gcRequiredQuantity", 4);
					WmDatabase.Ok(Serve(task, material, new TestField { ID = "ebProbabilityOfUse", Value = "50" }).RunRule("CreateTaskSaveRule"));
					Assert.True(task.IsClosed);

					// Opened again, the planned task has both rows.
					EstimatedTask stored = new EstimatedTask { EstimatedTaskKey = planned.EstimatedTaskKey };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(0.5, stored.ProbabilityOfUse);
					EstimatedLabor savedLabor = stored.EstimatedLabors.Cast<EstimatedLabor>().Single();
					Assert.Equal("LABORER", savedLabor.JobClassification.Code);
					Assert.Equal(2, savedLabor.QuantityRequired);
					ITaskMaterial savedMaterial = stored.Task.TaskMaterials.Cast<ITaskMaterial>().Single();
					Assert.Equal("PIPE-6", savedMaterial.RequiredMaterial.PartNumber);
					Assert.Equal(4, savedMaterial.RequiredQuantity);
					db.Track((IComponent)savedMaterial);
					db.Track((IComponent)savedLabor);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ScheduleOutsideTheDatesWidensTheWorkOrderThroughThePopup()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("POTHOLE");
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Main St",
					ScheduledDateTime = new DateTime(2026, 12, 15, 9, 0, 0), ScheduledFinish = new DateTime(2026, 12, 15, 10, 0, 0) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");

					// Each request ends by keeping the applet's settings, as the pages do.
					viewer.EndRequest();
					WmDatabase.Ok(Serve(viewer).RunRule("OnSelectSchedulesTab"));
					viewer.EndRequest();
					// Resources scheduled from 08:00 to 12:00 fall outside 09:00-10:00: the popup asks.
					WmDatabase.Ok(Serve(viewer).RunRule("OnScheduledResourcesClosed", new DateTime(2026, 12, 15, 8, 0, 0), new DateTime(2026, 12, 15, 12, 0, 0)));
					WorkOrderSchedulePopApplet popup = Launched<WorkOrderSchedulePopApplet>(session, "WorkOrderSchedulePopup.aspx");

					// Update (no other booking in the range) closes it and saves the wider dates.
					WmDatabase.Ok(Serve(popup).RunRule("UpdateWOSchedule"));
					Assert.True(popup.IsClosed);
					WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(new DateTime(2026, 12, 15, 8, 0, 0), stored.ScheduledDateTime);
					Assert.Equal(new DateTime(2026, 12, 15, 12, 0, 0), stored.ScheduledFinish);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
