/*
 * Drives the approval type applets as the launcher and the pages would, signed in as an admin
 * user: Launched checks each navigation and picks up the newest applet, Serve attaches an applet
 * to a page with its posted controls, and Levels builds the grid state that carries level rows.
 * The first test creates a type with two levels, finds it through the lookup, renames it and
 * changes a level's amount, then checks the stored rows and the access items. It ends by deleting
 * the prefixed access groups, their child groups and their items in SQL. The second test deletes
 * two levels in one submit and expects the level with an approval log to stay.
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
	/// Approval types through its applets as the start page, the launcher and the pages
	/// join them: create (required name, then two levels in the viewer), find with the lookup,
	/// open the viewer from the result, change the type and a level and read them back.
	/// </summary>
	public class ApprovalTypeJobTests
	{
		/// <summary>
		/// Root of the access paths that the approval types register under. A type's name and
		/// "/Approval Levels/&lt;level&gt;" are appended to it.
		/// </summary>
		private const string TypesPath = "Work Management/Setup/Work Order Approval Types/Approval Types/";

		/// <summary>
		/// Asserts that the pending navigation names the expected view, then returns the most
		/// recently stored applet of type T in the session.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// Controls are added only after BeginServing. Each call makes a new page, so controls from
		/// one rule never carry over to the next.
		/// </summary>
		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		/// <summary>
		/// The grid state posted as gLevels. Its key column is bound to WOApprovalLevelKey, so
		/// after BindSource, SetCellData and DeleteRow can address a row by the level's key.
		/// </summary>
		private static GridState Levels()
		{
			GridState gs = new GridState("gLevels");
			gs.Columns.Add(new GridColumn("gcName", "Name", "Name"));
			gs.Columns.Add(new GridColumn("gcDescription", "Description", "Description"));
			gs.Columns.Add(new GridColumn("gcAmount", "Amount", "Amount"));
			gs.Columns.Add(new GridColumn("gcKey", "", "WOApprovalLevelKey"));
			gs.KeyColumn = "gcKey";
			return gs;
		}

		[Fact]
		public void CreateWithTwoLevelsFindViewChangeAndRequiredName()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				string name = db.Prefix + "Capital works";
				Welririx.Core.AccessControl.AccessUser user = Welririx.Core.AccessControl.AccessUser.Load("wmadmin");
				// Signs in before any applet runs. The finally block signs out with null even when
				// an assertion fails.
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(user);
				try
				{
					// Start page -> create screen; an empty name is refused with its message.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.CreateApprovalTypeApplet", null));
					CreateApprovalTypeApplet create = Launched<CreateApprovalTypeApplet>(session, "ApprovalType/CreateApprovalType.aspx");
					Page page = Serve(create);
					// Runs on a page with no controls and an unnamed type, so the save rule must
					// refuse it.
					Result empty = page.RunRule("OnSaveApproval");
					Assert.True(empty.HasFailed);
					Assert.Contains("needs a name", empty.Description);

					((IWOApprovalType)create.CompList.GetByID("WOApprovalType")).Name = name;
					WmDatabase.Ok(page.RunRule("OnSaveApproval"));
					// Saving moves to the created page, and OpenInfoviewer from there opens the
					// viewer.
					Assert.Contains("ApprovalType/ApprovalTypeCreated.aspx", AppletStore.TakeNavigation(session));
					WmDatabase.Ok(page.RunRule("OpenInfoviewer"));
					ApprovalTypeViewerApplet viewer = Launched<ApprovalTypeViewerApplet>(session, "ApprovalType/ApprovalTypeViewer.aspx");
					IWOApprovalType type = (IWOApprovalType)viewer.CompList.GetByID("WOApprovalType");
					db.Track(type);

					// Two levels added in the viewer's grid, each with its access item.
					GridState added = Levels();
					// Each pair is a name and an amount. For example, Supervisor gets the
					// description "Up to 5000" and the amount 5000.
					foreach (string[] level in new[] { new[] { "Supervisor", "5000" }, new[] { "Manager", "50000" } })
					{
						string row = added.AddRow();
						added.SetCellData(row, "gcName", level[0]);
						added.SetCellData(row, "gcDescription", "Up to " + level[1]);
						added.SetCellData(row, "gcAmount", level[1]);
					}
					// The rule finds the posted rows through a field whose ID matches the grid
					// state's ID.
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "gLevels", Value = added }).RunRule("OnAddApprovalLevel"));
					Assert.Equal(new[] { "Manager", "Supervisor" }, type.WOApprovalLevels.Cast<IWOApprovalLevel>().Select(l => l.Name).OrderBy(n => n));
					foreach (IWOApprovalLevel level in type.WOApprovalLevels) { db.Track(level); }
					Result found;
					// A positive id shows that the access item for the Manager level exists under
					// the type's path.
					Assert.True(user.GetAccessId(TypesPath + name + "/Approval Levels/Manager", out found) > 0);

					// Start page -> lookup: the name finds the type, its link opens the viewer.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ApprovalTypeLookupApplet", null));
					ApprovalTypeLookupApplet lookup = Launched<ApprovalTypeLookupApplet>(session, "Host.aspx");
					Grid grid = new Grid { ID = "Grid1", DataMember = "WOApprovalTypeCollection" };
					grid.Columns.Add(new GridColumn("gcName", "Name", "Name") { Zoom = "Welririx.WorkManagement.ApprovalTypeViewerApplet" });
					// The search text is the start of the type's name, and the query has to yield
					// exactly one type, as Single requires.
					Page lookupPage = Serve(lookup, new EditBox { ID = "ebDescription", PropertyName = "Name", Text = db.Prefix + "Capital" },
						new Welririx.UI.Web.Controls.CheckBox { ID = "SearchCheck_cbEffOnly", Checked = true }, grid);
					WmDatabase.Ok(lookupPage.RunRule("PerformSearch"));
					IWOApprovalType hit = ((WOApprovalTypeCollection)lookup.CompList.GetByID("WOApprovalTypeCollection")).Cast<IWOApprovalType>().Single();
					// LastZoomColumn and SourceID tell OpenZoomApplet which grid and column were
					// clicked. The key chosen is passed as the rule's argument.
					grid.State.LastZoomColumn = "gcName";
					lookup.VContext.SourceID = "Grid1";
					WmDatabase.Ok(lookupPage.RunRule("OpenZoomApplet", hit.WOApprovalTypeKey));
					ApprovalTypeViewerApplet second = Launched<ApprovalTypeViewerApplet>(session, "ApprovalType/ApprovalTypeViewer.aspx");
					IWOApprovalType shown = (IWOApprovalType)second.CompList.GetByID("WOApprovalType");
					Assert.Equal(name, shown.Name);
					Assert.Equal(2, shown.WOApprovalLevels.Count);

					// Change the name and a level amount; a reload shows both, the access group follows the name.
					shown.Name = name + " B";
					WmDatabase.Ok(Serve(second).RunRule("OnSaveApproval"));
					GridState changed = Levels();
					// Binding the saved levels lets the next line address the Manager row by its
					// level key.
					changed.BindSource(shown.WOApprovalLevels);
					IWOApprovalLevel manager = shown.WOApprovalLevels.Cast<IWOApprovalLevel>().Single(l => l.Name == "Manager");
					WmDatabase.Ok(changed.SetCellData(manager.WOApprovalLevelKey, "gcAmount", "75000"));
					WmDatabase.Ok(Serve(second, new TestField { ID = "gLevels", Value = changed }).RunRule("OnUpdateApprovalLevel"));

					// A new object loaded by key, so the asserts read what was stored, not the
					// applet's in-memory copies.
					WOApprovalType reloaded = new WOApprovalType { WOApprovalTypeKey = shown.WOApprovalTypeKey };
					WmDatabase.Ok(reloaded.LoadByKey());
					Assert.Equal(name + " B", reloaded.Name);
					Assert.Equal(75000m, reloaded.WOApprovalLevels.Cast<IWOApprovalLevel>().Single(l => l.Name == "Manager").Amount);
					// After the rename, the access group is found under the new name both as the
					// type's folder and as the group inside it.
					Assert.True(user.GetAccessId(TypesPath + name + " B/" + name + " B", out found) > 0);
				}
				finally
				{
					// Sign out first, then remove the access rows this test made by name prefix.
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
					// the type's access group, its copied child group and their items
					DBParameterCollection p = new DBParameterCollection();
					p.Add("@p", db.Prefix + "%");
					CDBProvider provider = new CDBProvider();
					string groups = "SELECT accessgroupkey FROM core_accesscontrol.accessgroup WHERE accessgroupname LIKE @p";
					string children = "SELECT accessgroupkey FROM core_accesscontrol.accessgroup WHERE parentkey IN (" + groups + ")";
					// The order matters. The children sub-select finds child groups through
					// parents that still exist, so the items go first, then the child groups, and
					// the prefixed groups last.
					DataServices.ExecSQLNonSelect(provider, "DELETE FROM core_accesscontrol.accessitem WHERE accessgroupkey IN (" + children + ") OR accessgroupkey IN (" + groups + ")", p);
					DataServices.ExecSQLNonSelect(provider, "DELETE FROM core_accesscontrol.accessgroup WHERE accessgroupkey IN (" + children + ")", p);
					DataServices.ExecSQLNonSelect(provider, "DELETE FROM core_accesscontrol.accessgroup WHERE accessgroupname LIKE @p", p);
				}
			}
		}

		/// <summary>
		/// Two levels deleted in one grid submit, the second with an approval log: the first goes,
		/// the second stays with its log.
		/// </summary>
		[Fact]
		public void DeletingTwoLevelsKeepsTheOneWithApprovalLog()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Makes a type with two levels from the two amounts. Sorting by name puts them
					// in a fixed order for indexing.
					WOApprovalType type = db.ApprovalType("Two levels", 1000m, 2000m);
					IWOApprovalLevel[] levels = type.WOApprovalLevels.Cast<IWOApprovalLevel>().OrderBy(l => l.Name).ToArray();
					WorkOrder wo = db.WorkOrder("");
					// The approval log points at levels[1], the level that must survive.
					db.Add(new WOApprovalLog { WorkOrder = wo, ApprovalType = type, ApprovalLevel = levels[1], SubmittedDateTime = DateTime.Now });

					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ApprovalTypeViewerApplet", type.WOApprovalTypeKey.ToString()));
					ApprovalTypeViewerApplet viewer = Launched<ApprovalTypeViewerApplet>(session, "ApprovalType/ApprovalTypeViewer.aspx");
					GridState gs = Levels();
					gs.BindSource(((IWOApprovalType)viewer.CompList.GetByID("WOApprovalType")).WOApprovalLevels);
					// Both deletions are queued on one grid state and go to the server in a single
					// rule run.
					WmDatabase.Ok(gs.DeleteRow(levels[1].WOApprovalLevelKey));
					WmDatabase.Ok(gs.DeleteRow(levels[0].WOApprovalLevelKey));
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "gLevels", Value = gs }).RunRule("OnDeleteApprovalLevel"));

					// levels[0] has no log, so loading it by key finds nothing.
					Assert.True(new WOApprovalLevel { WOApprovalLevelKey = levels[0].WOApprovalLevelKey }.LoadByKey().IsNoDataFound);
					Result kept = new WOApprovalLevel { WOApprovalLevelKey = levels[1].WOApprovalLevelKey }.LoadByKey();
					Assert.True(kept.IsSuccess && !kept.IsNoDataFound, "the level with an approval log was deleted");
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
