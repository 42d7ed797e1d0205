using System.Collections.Generic;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Work order search that the group project viewer opens to add work orders to its project
	/// (OpenWorkOrdersPopup): the work orders picked are attached through the viewer's own rule
	/// AfterLookupWorkOrders, which saves them in the project and shows them in its grid.
	/// </summary>
	public class GroupProjectAddWorkOrdersApplet : GroupProjectWorkOrderLookupApplet
	{
		#region Initialization
		/// <summary>
		/// Opens the search of work orders that belong to no group project, as a modal window
		/// when <paramref name="modal"/> is true.
		/// </summary>
		public Result InitView(bool modal)
		{
			SaveStateValue("CurrentPage", "GroupProjectWorkOrderLookup.ascx");
			return base.InitView(modal, false, PagePath + @"/GroupProject/GroupProjectWorkOrderLookup.ascx");
		}
		#endregion

		#region Rules
		/// <summary>
		/// Attaches the selected work orders to the viewer's group project and closes with their
		/// count; with no selection the search stays open and says so.
		/// </summary>
		public new Result OnSelectWorkOrders()
		{
			GridState gState = (GridState)GetControlValueContaining("gdSearch");
			if (gState == null || gState.SelectedRows.Count == 0)
			{
				return OpenMessageBox("Select a row from the grid.");
			}
			List<string> numbers = new List<string>();
			foreach (GridState.GridRow row in gState.SelectedRows)
			{
				numbers.Add(Converter.CastToString(row.Cells["WorkOrder.WorkOrderNumber"].Value));
			}
			Result res = CallParentDelegate("AfterLookupWorkOrders", string.Join(":", numbers.ToArray()));
			if (res.IsSuccess)
			{
				res += CloseModalView(true, numbers.Count);
			}
			return res;
		}
		#endregion
	}
}
