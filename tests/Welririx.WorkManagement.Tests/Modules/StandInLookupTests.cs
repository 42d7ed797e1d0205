using System;
using System.Linq;
using Welririx.CRM;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>The shared search of the other modules' picker stand-ins, as a caller opens it.</summary>
	public class StandInLookupTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public StandInLookupTests(ModulesDatabase db)
		{
			m_Db = db;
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
		public void TheFilterListsTheRowsStartingWithItAndSelectHandsTheKeyToTheCaller()
		{
			ServiceRequest other = m_Db.Add(new ServiceRequest { Description = m_Db.Prefix + " other" });
			ServiceRequest wanted = m_Db.Add(new ServiceRequest { Description = m_Db.Prefix + " wanted" });
			string number = wanted.ServiceRequestNumber.ToString();
			TestSession session = new TestSession();
			Assert.True(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null).IsSuccess);
			WorkOrderLookupApplet lookup = AppletStore.All(session).OfType<WorkOrderLookupApplet>().Last();
			AppletStore.TakeNavigation(session);

			// The work order lookup's "..." of the request number opens the service request lookup.
			Assert.True(Serve(lookup, new EditBox { ID = "ebRequestNumber", Text = number }).RunRule("OnRequestPopup").IsSuccess);
			SRLookupApplet popup = AppletStore.All(session).OfType<SRLookupApplet>().Last();
			Assert.Contains("Host.aspx?appletid=" + popup.AppletID, AppletStore.TakeNavigation(session));

			// Search lists the requests whose number starts with the filter, with their columns.
			Grid grid = new Grid { ID = "gdResults" };
			Page page = Serve(popup, new EditBox { ID = "ebFilter", Text = number }, grid);
			Assert.True(page.RunRule("Search").IsSuccess);
			GridState.GridRowCollection rows = grid.State.Rows;
			Assert.All(rows.Cast<GridState.GridRow>(), r => Assert.StartsWith(number, Convert.ToString(r.Cells[0].Value)));
			GridState.GridRow row = rows.Cast<GridState.GridRow>().Single(r => Convert.ToInt32(r.Key) == wanted.ServiceRequestNumber);
			Assert.Equal(m_Db.Prefix + " wanted", row.Cells["ServiceRequest.Description"].Value);
			Assert.DoesNotContain(rows.Cast<GridState.GridRow>(), r => Convert.ToInt32(r.Key) == other.ServiceRequestNumber);

			// Select without a row says so; with the row picked the caller's field gets its number.
			Assert.True(page.RunRule("Select").IsSuccess);
			Assert.False(popup.IsClosed);
			Assert.True(grid.State.SelectRowByKey(row.Key, true).IsSuccess);
			Assert.True(page.RunRule("Select").IsSuccess);
			Assert.True(popup.IsClosed);
			Assert.Contains(number, lookup.VContext.ControlValues.Values.Cast<object>().Select(Convert.ToString));
		}
	}
}
