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
	/// Spot inspection types through its applets as the start page and the pages join
	/// them: add a decimal type (too many decimals refused, then saved), edit it from the grid,
	/// find it with the filter popup, delete it from the grid.
	/// </summary>
	public class SpotInspectionTypeJobTests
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

		private static int Count(string code)
		{
			SpotInspectionTypeCollection types = new SpotInspectionTypeCollection();
			WmDatabase.Ok(types.Load<ISpotInspectionType>(s => s.Code == code));
			return types.Count;
		}

		[Fact]
		public void AddEditFilterAndDelete()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				string code = db.Prefix + "DEPTH";
				try
				{
					// Start page -> setup; New Type opens the edit popup for a blank type.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.SpotInspectionTypeSetupApplet", null));
					SpotInspectionTypeSetupApplet setup = Launched<SpotInspectionTypeSetupApplet>(session, "SpotInspections/SpotInspectionTypeSetup.aspx");
					GridState grid = new GridState("gSpotInspTypes");
					grid.KeyColumn = "Code";
					TestField gridField = new TestField { ID = "gSpotInspTypes", Value = grid };
					WmDatabase.Ok(Serve(setup, gridField).RunRule("OnInspectionTypeAdd"));
					SpotInspectionTypeSetupEditApplet edit = Launched<SpotInspectionTypeSetupEditApplet>(session, "SpotInspections/SpotInspectionTypeSetupEdit.aspx");
					ISpotInspectionType type = (ISpotInspectionType)edit.CompList.GetByID("SpotInspection");
					type.Code = code;
					type.Description = "Pipe depth";
					type.FormatType = SpotInspectionFormatType.Decimal;
					type.Length = 6;
					type.Decimals = 5;

					// Decimals that leave no room before the point: nothing is saved, the popup stays.
					WmDatabase.Ok(Serve(edit).RunRule("AddSpotInspectionDetail"));
					Assert.False(edit.IsClosed);
					Assert.Equal(0, Count(code));

					type.Decimals = 2;
					type.UOM.Code = "M";
					WmDatabase.Ok(Serve(edit).RunRule("AddSpotInspectionDetail"));
					Assert.True(edit.IsClosed);
					Assert.Equal(1, Count(code));
					ISpotInspectionTypeCollection shown = (ISpotInspectionTypeCollection)setup.CompList.GetByID("SpotInspectionTypes");
					Assert.Contains(shown.Cast<ISpotInspectionType>(), s => s.Code == code);

					// The code link opens the saved type; a new description is saved.
					AppletStore.TakeNavigation(session);
					WmDatabase.Ok(Serve(setup, gridField).RunRule("OnInspectionTypeEdit", code));
					SpotInspectionTypeSetupEditApplet second = Launched<SpotInspectionTypeSetupEditApplet>(session, "SpotInspections/SpotInspectionTypeSetupEdit.aspx");
					ISpotInspectionType loaded = (ISpotInspectionType)second.CompList.GetByID("SpotInspection");
					Assert.Equal("M", loaded.UOM.Code);
					loaded.Description = "Pipe depth at the joint";
					WmDatabase.Ok(Serve(second).RunRule("AddSpotInspectionDetail"));
					Assert.True(second.IsClosed);

					// The filter popup finds it by a part of its code and description, and returns the row.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.SpotInspectionTypeFilterPopupApplet", null));
					SpotInspectionTypeFilterPopupApplet filter = Launched<SpotInspectionTypeFilterPopupApplet>(session, "SpotInspections/SpotInspectionTypeFilterPopup.aspx");
					GridState found = new GridState("gFilterCodePopup");
					found.KeyColumn = "Code";
					Page filterPage = Serve(filter, new TestField { ID = "ebCode", Value = db.Prefix }, new TestField { ID = "ebDesc", Value = "at the joint" },
						new TestField { ID = "cbEffectiveOnly", Value = true }, new TestField { ID = "gFilterCodePopup", Value = found });
					WmDatabase.Ok(filterPage.RunRule("OnSearch"));
					ISpotInspectionTypeCollection hits = (ISpotInspectionTypeCollection)filter.CompList.GetByID("SpotInspectionTypes");
					Assert.Equal(code, hits.Cast<ISpotInspectionType>().Single().Code);

					// The grid's delete link removes the row.
					grid.BindSource(shown);
					WmDatabase.Ok(grid.DeleteRow(code));
					WmDatabase.Ok(Serve(setup, gridField).RunRule("OnInspectionTypeDelete"));
					Assert.Equal(0, Count(code));
				}
				finally
				{
					SpotInspectionTypeCollection left = new SpotInspectionTypeCollection();
					left.Load<ISpotInspectionType>(s => s.Code == code);
					foreach (SpotInspectionType s in left) { s.Delete(); }
				}
			}
		}
	}
}
