using System;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Global settings through its applets as the page's buttons join them: add a work
	/// order detail page (bulk update only, for an activity) from the settings window, edit it from
	/// the grid's selection, and see both grids reloaded.
	/// </summary>
	public class GlobalSettingsJobTests
	{
		private const string PageMoniker = "Welririx.WorkManagement.GlobalWODetailPage";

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

		/// <summary>The edit window's page as the applet's InitialLoad finds it, then InitialLoad.</summary>
		private static Page ShowEditor(GlobalDetailPagesEditApplet edit)
		{
			Page page = Serve(edit, new EditBox { ID = "ebDisplayFormula" }, new EditBox { ID = "ebDisplayFormulaKey" },
				new EditBox { ID = "ebLogTypeCode" }, new Welririx.UI.Web.Controls.CheckBox { ID = "bulkUpdateOnlyCheckBox" },
				new DropDownBox { ID = "assetTypesDropDown" }, new EditBox { ID = "unitTypeEditBox" });
			WmDatabase.Ok(edit.RunInitialLoad());
			return page;
		}

		[Fact]
		public void AddAndEditAWorkOrderDetailPage()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				string title = db.Prefix + "Pipe sheet";
				// Start page -> global settings.
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GlobalSettingsApplet", null));
				GlobalSettingsApplet settings = Launched<GlobalSettingsApplet>(session, "GlobalSettings.aspx");
				WmDatabase.Ok(settings.RunInitialLoad());

				// The work order tab's Add button.
				WmDatabase.Ok(Serve(settings).RunRule("OnAddGlobalDetailPages", PageMoniker, "Welririx.WorkManagement.WorkOrder", "Display"));
				GlobalDetailPagesEditApplet edit = Launched<GlobalDetailPagesEditApplet>(session, "GlobalDetailPagesEdit.aspx");
				Page editor = ShowEditor(edit);
				GlobalWODetailPage added = (GlobalWODetailPage)edit.CompList.GetByID("DetailPage");
				added.Title = title;
				added.ClassName = "~/WorkManagementApplet/SOP.ascx";
				added.IsBulkUpdatable = true;
				added.Activity.ActivityCode = db.Prefix + "ACT";
				WmDatabase.Ok(editor.RunRule("OnSave"));
				db.Track(added);
				Assert.True(edit.IsClosed);

				// The settings grid shows it again after the window closed.
				IGlobalWODetailPageCollection shown = (IGlobalWODetailPageCollection)settings.CompList.GetByID("GlobalWODetailPages");
				GlobalWODetailPage row = shown.Cast<GlobalWODetailPage>().Single(p => p.Title == title);
				Assert.Equal(db.Prefix + "ACT", row.Activity.ActivityCode);

				// Selected row -> Edit Selected: the saved page opens; a new description is saved.
				WmDatabase.Ok(Serve(settings).RunRule("OnEditGlobalDetailPages", PageMoniker, "Welririx.WorkManagement.WorkOrder", "Display", row.GlobalWODetailPageKey.ToString()));
				GlobalDetailPagesEditApplet second = Launched<GlobalDetailPagesEditApplet>(session, "GlobalDetailPagesEdit.aspx");
				Page secondPage = ShowEditor(second);
				GlobalWODetailPage loaded = (GlobalWODetailPage)second.CompList.GetByID("DetailPage");
				Assert.Equal(title, loaded.Title);
				loaded.Description = "Pipe details";
				WmDatabase.Ok(secondPage.RunRule("OnSave"));

				GlobalWODetailPage reloaded = new GlobalWODetailPage { GlobalWODetailPageKey = row.GlobalWODetailPageKey };
				WmDatabase.Ok(reloaded.LoadByKey());
				Assert.Equal("Pipe details", reloaded.Description);
				Assert.True(reloaded.IsBulkUpdatable);
				Assert.Equal(1, shown.Cast<GlobalWODetailPage>().Count(p => p.Title == title));
			}
		}
	}
}
