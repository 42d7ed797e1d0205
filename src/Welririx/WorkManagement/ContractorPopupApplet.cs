/*
 * A search popup applet whose page is ContractorPopup.ascx; search behavior comes from
 * SearchApplet. OnSelect takes the first cell of the first selected row in the "gdSearch" grid and
 * closes the modal window with that value.
 */
namespace Welririx.WorkManagement
{
	using Welririx.UI.Web;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Search;
	using Welririx.UI.Web.Controls;

	public class ContractorPopupApplet : Welririx.Search.SearchApplet
	{
		public ContractorPopupApplet(){}

		protected override string PageUrl
		{
			get { return this.PagePath + "/ContractorPopup.ascx";}
		}

		public override Result InitView()
		{
			return base.InitView(true, false, PageUrl);
		}

		public override Result PerformSearch()
		{
			return base.PerformSearch();
		}
		
		public Result OnSelect()
		{
			Result res = Result.Success;
 
			// The grid state is looked up by a control name containing "gdSearch".
			GridState objGrid = GetControlValueContaining("gdSearch") as GridState;

			if( objGrid != null && objGrid != null)
			{
				// Only the first selected row is used, even when several are selected.
				if(objGrid.SelectedRows.Count > 0)
				{
					// Retrieve the search key 
					Welririx.UI.Web.Controls.GridState.GridRow row = objGrid.SelectedRows[0];
					string sSearchKey = row.Cells[0].Value.ToString();
			
					// Close the window
				CloseModalView(false, sSearchKey);
	
				}
				else
				{
					// With nothing selected, the window stays open; the method returns Success
					// either way.
					OpenMessageBox("Select a row.");
				}
			}
			return res;
		}

	}
}
