namespace Welririx.WorkManagement
{
    using System;
    using System.Collections;
    using System.Web;
    using System.Web.UI;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Welririx.Core;
    using Welririx.Core.Security;
    using Welririx.Core.Data;
    using Welririx.Core.Logging;
    using Welririx.Core.Exceptions;
    using Welririx.Core.Configuration;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.Search;
	using Welririx.AM;
	using Welririx.SourceControl;
	
	// Class Declarations
	/// <summary>
	/// Inherits from WorkOrderLookupApplet, some objects are overwritten to enable this applet to function independent
	/// of the SearchApplet in which it is normally loaded.  Since this applet is loaded through the lookup
	/// method of the ComponentService, it will have the real calling applet and thus cannot be loaded as a 
	/// modal popup.
	/// </summary>
	public class WorkOrderPopupApplet: Welririx.WorkManagement.WorkOrderLookupApplet
    {
		/// <summary>
		/// GetControlName Know how this works. This is used to find a specific container without knowing
		/// the full path.
		/// </summary>
		private string GetControlName(string sName)
		{
			string uniqueName = "";
			// Walks every control value key and returns the first whose key ends with sName; the
			// order follows the dictionary's enumerator, so with two matching keys either may win.
			IDictionaryEnumerator hashEnum = this.VContext.ControlValues.GetEnumerator();
			if (hashEnum != null)
			{
				while (hashEnum.MoveNext())
				{
					if (hashEnum.Key.ToString().EndsWith(sName))
					{
						uniqueName = hashEnum.Key.ToString();
						break;
					}
				}
			}
			// An empty string means no key ended with sName; callers get no null to test.
			return uniqueName;
		}

		#region Functions
		/// <summary>
		/// This function is fired when applet is created.  It sets the CurrentPage to 
		/// and then calls <see cref="InitView"/> to initilize the applet to be viewed
		/// </summary>
		public override Result InitView()
		{
			// CurrentPage is stored before the view opens so the page name is in state when the
			// base InitView runs; CleanUpStateSettings clears it again.
			this.SaveStateValue("CurrentPage", "WorkOrderPopup.ascx");
			return this.InitView(true, false, this.PagePath + "/WorkOrderPopup.ascx");
		}

		/// <summary>
		/// Removes session states that are no longer needed
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// The base state is cleared first, then the keys this popup added, so none of them
			// outlive the popup.
			base.CleanUpStateSettings();
			this.ClearStateValue("CurrentPage");
			this.ClearStateValue(ASSETMON);
			this.ClearStateValue(ASSETTYPECODE);
			this.ClearStateValue("NumberOfWorkOrders");
			this.ClearStateValue("PopupSession");
		}

		#region OnOK

		/// <summary>
		/// Called after the user selects one or more records from grid and clicks OK.  Closes the modal applet
		/// and passess a gridState to the calling client via delegate
		/// See also <see cref="IChildVisualApplet"/>
		/// </summary>
		public Result OnSelectWorkOrders()
		{
			Result result = Result.Success;

		    GridState gridState;
            // Get the selected rows of the grid
			gridState = (GridState)GetControlValueContaining("gdSearch");
			// With no selected rows the popup stays open and only a message box is shown; the
			// calling applet receives nothing.
			if(gridState.SelectedRows.Count > 0 )
			{
				// The grid state is the only value handed back, wrapped as the first element of
				// the result array.
				return this.CloseModalView(true, new object[]{ gridState});
			}
			else
				return OpenMessageBox("Select a row from the grid.");                        
		}

		#endregion
		/// <summary>
		/// Clears all search field controls, used for OnClear()
		/// </summary>
		public override Result ClearForm()
		{
			return base.ClearForm();
		}

		/// <summary>
		/// Completly clears the search form, current selected data and closes the modal applet
		/// </summary>
		public override Result QuitSearch()
		{
			Result result = Result.Success;
			// The earlier Success value is replaced, not combined, so only the base result is
			// returned.
			result = base.QuitSearch();

			return result;
		}
		#endregion
	}
}
