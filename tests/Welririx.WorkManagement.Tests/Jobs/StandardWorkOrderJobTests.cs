/*
 * Drives the standard work order applets the way the browser would. Each step either launches an
 * applet from the start page or runs a named rule on a fresh Page that carries the controls the
 * rule reads. The test then checks the navigation, the applet's components or the database.
 * Launched and Serve are shared by every test. EditGrid rebuilds the create page's activity and
 * detail grids so that typed rows post back as they would from the markup. The records made here
 * carry the db prefix in their names.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Standard work orders through its applets as the start page and the pages join
	/// them: create one with an activity row and a detail row (its name required), open it from the
	/// created page, change it in the viewer, find it with the lookup and delete it there.
	/// </summary>
	public class StandardWorkOrderJobTests
	{
		/// <summary>
		/// Returns the applet a navigation just opened, for a test that needs to drive it next.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			// The navigation taken from the store must name the expected view, or the test stops
			// here before any applet is picked.
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			// Uses the newest applet of type T in the session, so when a type has opened more than
			// once the latest one is driven.
			return AppletStore.All(session).OfType<T>().Last();
		}

		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			// Each call makes a new page, as each request would. The applet, and the components in
			// its CompList, carry over from one page to the next.
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			// The controls are added only after serving begins. Their posted values are what a
			// rule run on this page then reads.
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		/// <summary>A grid of the create page as its markup sets it: bound to the work order's collection, its edits bound before the save.</summary>
		private static Grid EditGrid(string id, string collection, params string[] columns)
		{
			Grid grid = new Grid { ID = id, DataMember = "StandardWorkOrder", PropertyName = collection, BindEditsBefore = "OnSaveClick" };
			// Columns come as id and property pairs. For example, "gcPropertyName",
			// "PropertyName", "gcPropertyValue", "PropertyValue" gives two columns, each captioned
			// with its id. An odd count would index past the end of the array.
			for (int i = 0; i < columns.Length; i += 2)
			{
				grid.Columns.Add(new GridColumn(columns[i], columns[i], columns[i + 1]));
			}
			// Binds the state to a path under the work order, for example
			// "StandardWorkOrder.Activities".
			grid.State.Bind = "StandardWorkOrder." + collection;
			// The first column is the key. Once a save binds the rows, each row is found by that
			// cell's value rather than by the id AddRow returned.
			grid.KeyColumn = columns[0];
			return grid;
		}

		[Fact]
		public void CreateViewFindAndDelete()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				// The prefix keeps this name apart from other runs, and the finally block uses the
				// name to clean up.
				string name = db.Prefix + "Main break";
				ActivityDefinition activity = db.Activity("PIPE");
				try
				{
					// Start page -> create; an activity row and a detail row are entered on the tabs.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.CreateStandardWorkOrderApplet", null));
					CreateStandardWorkOrderApplet create = Launched<CreateStandardWorkOrderApplet>(session, "StandardWorkOrder/CreateStandardWorkOrder.aspx");
					Grid activities = EditGrid("gActivities", "Activities", "gcActivityCode", "Activity.ActivityCode", "gcActivityDesc", "Activity.Description");
					// AddRow returns the id of the new row. SetCellData uses that id to address
					// the row's cells while the row is still unbound.
					string row = activities.State.AddRow();
					activities.State.SetCellData(row, "gcActivityCode", activity.ActivityCode);
					Grid details = EditGrid("gDetails", "StandardWorkOrderDetails", "gcPropertyName", "PropertyName", "gcPropertyValue", "PropertyValue");
					row = details.State.AddRow();
					details.State.SetCellData(row, "gcPropertyName", "Priority.Code");
					details.State.SetCellData(row, "gcPropertyValue", "HIGH");
					// One page serves both saves below, so the typed activity and detail rows are
					// posted again when the name is filled in.
					Page page = Serve(create, activities, details);

					// Without a name nothing is saved.
					Result unnamed = page.RunRule("OnSaveClick");
					Assert.True(unnamed.HasFailed);
					Assert.Contains("needs a name", unnamed.Description);

					IStandardWorkOrder swo = (IStandardWorkOrder)create.CompList.GetByID("StandardWorkOrder");
					// The name is set directly on the component the page binds, the same one the
					// first save found empty.
					swo.Name = name;
					swo.Description = "Water main break crew";
					WmDatabase.Ok(page.RunRule("OnSaveClick"));
					// A successful save moves the session on to the post-create page.
					Assert.Contains("StandardWorkOrder/PostCreateStandardWorkOrder.aspx", AppletStore.TakeNavigation(session));

					// The created page opens the viewer, which shows the saved activity and detail.
					WmDatabase.Ok(page.RunRule("OpenInfoviewer"));
					StandardWorkOrderInfoViewerApplet viewer = Launched<StandardWorkOrderInfoViewerApplet>(session, "StandardWorkOrder/StandardWorkOrderInfoViewer.aspx");
					IStandardWorkOrder shown = (IStandardWorkOrder)viewer.CompList.GetByID("StandardWorkOrder");
					// The single saved activity must point at the same definition that was typed
					// by its code.
					Assert.Equal(activity.ActivityDefinitionKey, shown.Activities.Cast<IStandardWorkOrderActivity>().Single().Activity.ActivityDefinitionKey);
					Assert.Equal("HIGH", shown.StandardWorkOrderDetails.Cast<IStandardWorkOrderDetail>().Single(d => d.PropertyName == "Priority.Code").PropertyValue);
					shown.Description = "Water main break crew B";
					// The description changed here is what the lookup must find below, which
					// proves the viewer's update was saved.
					WmDatabase.Ok(Serve(viewer).RunRule("DefaultUpdateRule"));

					// Start page -> lookup: the name finds it; Delete, answered Yes, removes it with its rows.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.StandardWorkOrderLookupApplet", null));
					StandardWorkOrderLookupApplet lookup = Launched<StandardWorkOrderLookupApplet>(session, "Host.aspx");
					// The key column carries StandardWorkOrderKey, so the selected key given to
					// the grid is the record's key.
					Grid grid = new Grid { ID = "gdSearch", DataMember = "StandardWorkOrderCollection" };
					grid.Columns.Add(new GridColumn("gcKey", "", "StandardWorkOrderKey"));
					grid.Columns.Add(new GridColumn("gcName", "Name", "Name"));
					grid.KeyColumn = "gcKey";
					// The name edit box is the search filter. With a prefixed name, Single below
					// expects exactly one hit.
					Page lookupPage = Serve(lookup, new EditBox { ID = "ebName", PropertyName = "Name", Text = name }, grid);
					WmDatabase.Ok(lookupPage.RunRule("PerformSearch"));
					IStandardWorkOrderCollection found = (IStandardWorkOrderCollection)lookup.CompList.GetByID("StandardWorkOrderCollection");
					IStandardWorkOrder hit = found.Cast<IStandardWorkOrder>().Single();
					Assert.Equal("Water main break crew B", hit.Description);
					grid.State.BindSource(found);
					// Binds the grid to the search results and selects the hit. The delete rule
					// takes its rows from this selection, and "Yes" is passed as the answer to the
					// delete prompt.
					grid.State.SelectedKey = hit.StandardWorkOrderKey;
					WmDatabase.Ok(lookupPage.RunRule("DeleteStandardWorkOrders", "Yes"));
					StandardWorkOrder gone = new StandardWorkOrder { StandardWorkOrderKey = hit.StandardWorkOrderKey };
					Assert.True(gone.LoadByKey().IsNoDataFound);
					// Loading the activity rows by the deleted key checks that the rows went with
					// the work order.
					StandardWorkOrderActivityCollection rows = new StandardWorkOrderActivityCollection { StandardWorkOrder = hit.StandardWorkOrderKey };
					rows.Load();
					Assert.Equal(0, rows.Count);
				}
				finally
				{
					// Removes any work order still carrying the name, whether or not the test
					// reached its own delete.
					StandardWorkOrderCollection left = new StandardWorkOrderCollection();
					left.Load<IStandardWorkOrder>(s => s.Name == name);
					foreach (StandardWorkOrder s in left) { s.Delete(); }
				}
			}
		}

		[Fact]
		public void PropertyPickerAddsTwoPropertiesThatTheWorkOrderCarries()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.CreateStandardWorkOrderApplet", null));
				CreateStandardWorkOrderApplet create = Launched<CreateStandardWorkOrderApplet>(session, "StandardWorkOrder/CreateStandardWorkOrder.aspx");
				IStandardWorkOrder swo = (IStandardWorkOrder)create.CompList.GetByID("StandardWorkOrder");
				Grid details = EditGrid("gDetails", "StandardWorkOrderDetails", "gcPropertyName", "PropertyName", "gcPropertyValue", "PropertyValue");
				// Binding the grid to the work order's own details lets the rows added by the
				// picker be read from swo below.
				details.State.BindSource(swo.StandardWorkOrderDetails);

				// "Select Properties": the component is chosen first (none chosen is refused), then its property editor opens.
				WmDatabase.Ok(Serve(create, details).RunRule("OnSelectMultipleProperties"));
				ComponentSelectionApplet selection = Launched<ComponentSelectionApplet>(session, "ComponentSelection.aspx");
				DropDownBox component = new DropDownBox { ID = "ddbComponent" };
				// The blank first item lets the first OnSelect run with no component chosen.
				component.Items.Add(new DropDownItem("", ""));
				component.Items.Add(new DropDownItem("Work Order", "Welririx.WorkManagement.WorkOrder"));
				WmDatabase.Ok(Serve(selection, component).RunRule("OnSelect"));
				// With no component chosen, the selection popup stays open.
				Assert.False(selection.IsClosed);
				component.Value = "Welririx.WorkManagement.WorkOrder";
				WmDatabase.Ok(Serve(selection, component).RunRule("OnSelect"));
				Assert.True(selection.IsClosed);
				// Choosing the work order component closes the popup and navigates on. The
				// property editor is then found among the session's applets.
				Assert.NotNull(AppletStore.TakeNavigation(session));
				Assert.NotEmpty(AppletStore.All(session).OfType<Welririx.Content.Editor.BindEditorApplet>());

				// The editor hands back two properties with their value types; their values are typed and saved.
				TreeSelectionState picked = new TreeSelectionState();
				// These ids are what the editor hands back as checked nodes. The assertions below
				// read the property name, the value type and the component moniker back from the
				// rows they produce.
				picked.CheckedNodeIds.Add("P-_-WorkOrder-_-Welririx.WorkManagement.WorkOrder-_-Location-_--_--_-string-_-Location");
				picked.CheckedNodeIds.Add("P-_-WorkOrder-_-Welririx.WorkManagement.WorkOrder-_-BuildingRoom-_--_--_-string-_-BuildingRoom");
				// The grid state is posted back as the rule would receive it, with the editor's
				// selection as the rule's argument.
				WmDatabase.Ok(Serve(create, new TestField { ID = "gDetails", Value = details.State }).RunRule("OnAddMultipleProperties", picked));
				IStandardWorkOrderDetail[] rows = swo.StandardWorkOrderDetails.Cast<IStandardWorkOrderDetail>().ToArray();
				// The order of the rows follows the order of the checked ids.
				Assert.Equal(new[] { "Location", "BuildingRoom" }, rows.Select(d => d.PropertyName));
				Assert.All(rows, d => Assert.Equal("string", d.SQLType));
				Assert.All(rows, d => Assert.Equal("Welririx.WorkManagement.WorkOrder", d.TableMoniker));
				rows[0].PropertyValue = "Kerb side";
				rows[1].PropertyValue = "Room 7";
				swo.Name = db.Prefix + "Picked";
				WmDatabase.Ok(Serve(create).RunRule("OnSaveClick"));
				// Tracks the saved work order with db.
				db.Track(swo);

				// A work order made from it carries both values.
				WorkOrder wo = new WorkOrder();
				// Builds a new work order from the standard one. Each detail row's value should
				// land on the property it names.
				WmDatabase.Ok(wo.FillFromStandardWorkOrder(swo.StandardWorkOrderKey));
				Assert.Equal("Kerb side", wo.Location);
				Assert.Equal("Room 7", wo.BuildingRoom);
			}
		}

		[Fact]
		public void DetailRowDeletesWhetherOnlyTypedOrAlreadyBound()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.CreateStandardWorkOrderApplet", null));
				CreateStandardWorkOrderApplet create = Launched<CreateStandardWorkOrderApplet>(session, "StandardWorkOrder/CreateStandardWorkOrder.aspx");
				IStandardWorkOrder swo = (IStandardWorkOrder)create.CompList.GetByID("StandardWorkOrder");
				Grid details = EditGrid("gDetails", "StandardWorkOrderDetails", "gcPropertyName", "PropertyName", "gcPropertyValue", "PropertyValue");
				// The grid is bound before any row is typed, the same as in the picker test.
				details.State.BindSource(swo.StandardWorkOrderDetails);
				Page page = Serve(create, details);

				// A typed row deleted before any save.
				string row = details.State.AddRow();
				details.State.SetCellData(row, "gcPropertyName", "Priority.Code");
				// Removes a row that no save has bound yet, using the id AddRow returned.
				WmDatabase.Ok(details.State.DeleteRow(row));
				WmDatabase.Ok(page.RunRule("OnAfterRowDeleted"));

				// A typed row bound by a save refused for its missing name, then deleted.
				row = details.State.AddRow();
				details.State.SetCellData(row, "gcPropertyName", "Priority.Code");
				details.State.SetCellData(row, "gcPropertyValue", "HIGH");
				// The save is refused because the work order has no name. It still binds the typed
				// row, so the next delete finds the row by its key cell, "Priority.Code".
				Assert.True(page.RunRule("OnSaveClick").HasFailed);
				WmDatabase.Ok(details.State.DeleteRow("Priority.Code"));
				WmDatabase.Ok(page.RunRule("OnAfterRowDeleted"));
			}
		}

		[Fact]
		public void DeleteOfSeveralGoesOnPastOneAlreadyRemoved()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// Both work orders are stored before the lookup starts, so each has a key to
				// select.
				StandardWorkOrder removed = db.Add(new StandardWorkOrder { Name = db.Prefix + "Gone" });
				StandardWorkOrder kept = db.Add(new StandardWorkOrder { Name = db.Prefix + "Next" });
				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.StandardWorkOrderLookupApplet", null));
				StandardWorkOrderLookupApplet lookup = Launched<StandardWorkOrderLookupApplet>(session, "Host.aspx");
				// MultiSelect lets both rows be selected together.
				Grid grid = new Grid { ID = "gdSearch", DataMember = "StandardWorkOrderCollection", MultiSelect = true };
				grid.Columns.Add(new GridColumn("gcKey", "", "StandardWorkOrderKey"));
				grid.Columns.Add(new GridColumn("gcName", "Name", "Name"));
				grid.KeyColumn = "gcKey";
				Page lookupPage = Serve(lookup, grid);
				// No search is run. The grid is bound straight to the two records.
				grid.State.BindSource(new StandardWorkOrderCollection { removed, kept });
				WmDatabase.Ok(grid.State.SelectRowByKey(removed.StandardWorkOrderKey, true));
				WmDatabase.Ok(grid.State.SelectRowByKey(kept.StandardWorkOrderKey, true));

				// The first selected row was deleted elsewhere after the search; the second is still deleted.
				WmDatabase.Ok(new StandardWorkOrder { StandardWorkOrderKey = removed.StandardWorkOrderKey }.Delete());
				// The rule's result is not checked. The test only requires that the second
				// selected work order is gone afterwards.
				lookupPage.RunRule("DeleteStandardWorkOrders", "Yes");
				Assert.True(new StandardWorkOrder { StandardWorkOrderKey = kept.StandardWorkOrderKey }.LoadByKey().IsNoDataFound);
			}
		}
	}
}
