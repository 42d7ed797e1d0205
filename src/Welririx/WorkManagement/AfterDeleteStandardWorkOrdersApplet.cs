using System;
using System.Data;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Lists the standard work orders that the lookup could not delete, with the reason for each
	/// (the table StandardWorkOrderLookupApplet builds: gcSWOKey, gcName, gcDescription,
	/// gcReason); Close returns to the lookup.
	/// </summary>
	[Serializable]
	public class AfterDeleteStandardWorkOrdersApplet : ChildVisualApplet
	{
		#region Constants
		private const string NotDeletedState = "NotDeleted";
		private const string GridNotDeleted = "gNotDeleted";
		#endregion

		#region Page and Applet Methods
		/// <summary>The page of the list.</summary>
		protected override string PageUrl
		{
			get { return PagePath + "/StandardWorkOrder/AfterDeleteStandardWorkOrders.aspx"; }
		}

		/// <summary>Opens the list of the standard work orders that were not deleted.</summary>
		public Result InitView(DataTable notDeleted)
		{
			SaveStateValue(NotDeletedState, notDeleted);
			return OpenModalWindow(PageUrl, 600, 400, "Standard work orders not deleted");
		}

		/// <summary>Shows the rows in the page's grid.</summary>
		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			Grid grid = FindControl<Grid>(GridNotDeleted);
			DataTable notDeleted = GetStateValue(NotDeletedState) as DataTable;
			if (grid != null && notDeleted != null)
			{
				result += grid.State.AddData(notDeleted, false);
			}
			return result;
		}

		/// <summary>Forgets the list.</summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(NotDeletedState);
		}
		#endregion
	}
}
