namespace Welririx.WorkManagement
{
    using System; 
    using System.IO; 
    using System.Collections;
    using System.Collections.Generic;
    using Welririx.Core;
    using Welririx.Core.Configuration;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Actions;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.UI.Web.State;

    /// <summary>
    /// The SpotInspectionTypeSetupApplet is the main Applet, or the main logic class for the main view page SpotInspectionTypeSetup. This class also implements the event handlers
    /// for the outstanding actions for the Applets.
    /// </summary>
    [ Serializable()]
    public class SpotInspectionTypeSetupApplet : VisualApplet
    {
        #region Constants

        //ASPX Page
        private const string ASPXPage = "SpotInspections/SpotInspectionTypeSetup.aspx";

        // Monikers
        private const string mon_SpotInspectionType		= "Welririx.WorkManagement.SpotInspectionType";
        private const string mon_SpotInspectionTypes	= "Welririx.WorkManagement.SpotInspectionTypeCollection";

        // Controls
        private const string bo_SpotInspectionType		= "SpotInspectionType";
        private const string bo_SpotInspectionTypes		= "SpotInspectionTypes";

        // Mode - add, edit, view
        private const string Mode					    = "Mode";
        private const string Add                        = "Add";
        private const string Edit                       = "Edit";
        /// <summary>
        /// Type name passed to CallChildApplet for the add and edit popup.
        /// </summary>
        private const string PopupApplet                = "Welririx.WorkManagement.SpotInspectionTypeSetupEditApplet";


        /// <summary>
        /// The main grid that holds the SpotInspectionTypes.
        /// </summary>
        private const string gridSpots                  = "gSpotInspTypes";

        #endregion Constants

        #region Messages

        private const string CannotDelete               = "CannotDelete";

        /// <summary>
        /// This denotes for the edit box on the Inspection Type tab
        /// </summary>
        private const string ebResultCode              = "ebResultCode";
        private const string ebCodeDesc                = "ebCodeDesc";
	 
        #endregion
 

		#region Page and Applet Methods

		protected override string PageUrl 
		{
			get { return Path.Combine( PagePath, ASPXPage ); }
		}

        /// <summary>
        /// This method is to set the default value while setting the view.
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result eRes = base.SetDefaultValues();

            // Rebuilds the component list with the single type used for add and edit, and the
            // collection bound to the grid.
            eRes += CompList.Clear();
            if (eRes.IsSuccess)
            {
                //Sets the comp list for the SpotInspecionType and SpotInspectionTypes.
                CompList.Add(mon_SpotInspectionType, bo_SpotInspectionType);

                CompList.Add(mon_SpotInspectionTypes, bo_SpotInspectionTypes);
            }
         
            return eRes;
        }

        #endregion

		#region Initialization

		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			res += base.InitialLoad();

			//load up the spot inspection types
			ISpotInspectionTypeCollection spotTypes = CompList.GetById<ISpotInspectionTypeCollection>(bo_SpotInspectionTypes);

			if (spotTypes != null) 
			{
				// The collection's load result replaces the base InitialLoad result.
				res = spotTypes.Load();
			}

			return res;
		}

        #endregion

        #region Helper Methods

        override protected void CleanUpStateSettings() 
        {
            base.CleanUpStateSettings();

            this.ClearStateValue("SelectedGridKey");
            this.ClearStateValue(Mode);
        }

        public override Result InitView()
		{
			Result res = Result.Success;
			try 
			{
			    //Will set this form view into the Master Layout APSX page.
			    res = SetViewPage(PageUrl);

			}
			catch(Exception e) 
			{
				//When visual classes detect an error, they must call open error box
				OpenErrorBox(e);
			}


			return res;
		}

		#endregion

        #region Event Handlers

        /// <summary>
        /// This method adds a new Spot Inspection type and loads its state to 'Add'
        /// and calls the modal window SpotInspectionTypeSetupEditApplet.
        /// </summary>
        /// <returns></returns>
        public Result OnInspectionTypeAdd()
        {
            Result eRes = Result.Success;

            this.SaveStateValue(Mode, Add);

            ISpotInspectionType spotType = CompList.GetById<ISpotInspectionType>(bo_SpotInspectionType);
            // Cleared so the popup sees a blank code, which makes the edit applet treat it as new.
            spotType.Clear();

            //ResultCodeEditorClosed gets called when it's done adding and updating.
            eRes = CallChildApplet(PopupApplet, new EventDelegate (ResultCodeEditorClosed), spotType);

            return eRes;
        }

        /// <summary>
        /// This method calls edit on an existing Spot Inspection. There is a modal window associated with this event handler. 
        /// 'CallChildApplet' creates the SpotInspectionTypeSetupEditApplet with the state value of 'edit'.
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        public Result OnInspectionTypeEdit(string Code)
        {
            Result eRes = Result.Success;

            //Save the current state as an edit action.
            this.SaveStateValue(Mode, Edit);

            ISpotInspectionType spotType = CompList.GetById<ISpotInspectionType>(bo_SpotInspectionType);
           
            if (spotType != null && !string.IsNullOrWhiteSpace(Code))
            {
                spotType.Code = Code;
                eRes = spotType.Load();
                // The edit popup opens only for an existing row; an unknown code returns without
                // opening anything.
                if (eRes.IsSuccess && !eRes.IsNoDataFound)
                {
                    eRes = CallChildApplet(PopupApplet, new EventDelegate (ResultCodeEditorClosed), spotType);
                }
            }
            return eRes;
        }
        
        /// <summary>
        /// This method is really used for reloading purposes to reset things back to normal.
        /// </summary>
        /// <returns></returns>
        public Result ResultCodeEditorClosed(params object[] val)
        {
            Result eRes = Result.Success;
            //Reload the grid after we recieve the result code information, we may have one more created, updated, or deleted and we need to reflect this.
            ISpotInspectionTypeCollection spotTypes = CompList.GetById(bo_SpotInspectionTypes) as ISpotInspectionTypeCollection;
            GridState state = GetControlValueContaining(gridSpots) as GridState;
            // The grid is reloaded only when the popup closed with a value. The edit applet passes
            // the saved type on success, so a plain close leaves the grid as it is.
            if (val.Length > 0 && state != null && spotTypes != null)
            {
                eRes = spotTypes.Load();
                state.Refresh(true);
            }

            return eRes;
        }

        /// <summary>
        /// This method deletes an existing Spot Inspection selected in the Grid.
        /// </summary>
        /// <returns></returns>
        public Result OnInspectionTypeDelete()
        {
            Result eRes = Result.Success;

            //Get the state
            GridState gs = GetControlValueContaining(gridSpots) as GridState;
			//If there are no deleted keys then there is nothing to do.
			if (gs == null || gs.DeletedKeys.Count == 0)
			{
			    return new Result(
                        100, 
                        ResultSeverity.Error, 
                        "Could not find grid or grids deleted keys in control list");
			}


			// Only the first deleted key is processed; any others are ignored.
			string key = (string)gs.DeletedKeys[0];

			//The key must be there to be able to perform an action.
			if(!string.IsNullOrWhiteSpace(key))
			{
                // Uses a fresh component rather than the shared one in CompList, so the type held
                // for add and edit is not changed.
                ISpotInspectionType spotInspection = ServerApplication.NewComponent<ISpotInspectionType>(CurrentUser);
                if (spotInspection != null)
                {
                    spotInspection.Code = key;
                    eRes = spotInspection.LoadByKey();
                    if (eRes.IsSuccess)
                    {
                        try
                        {
                            eRes += spotInspection.Delete();
                            if (eRes.IsSuccess)
                            {
                                ISpotInspectionTypeCollection spotTypes = CompList.GetById<ISpotInspectionTypeCollection>(bo_SpotInspectionTypes);
                                if (spotTypes != null)
                                {
                                    eRes = spotTypes.Load();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            OpenErrorBox(ex);
                        }
                    }

                    // The grid is refreshed even when the load or delete failed, so it reflects
                    // the current rows.
                    eRes += RefreshGridState();
                }
            }
            return eRes;
        }

        /// <summary>
        /// Clears and empties the search box, clearing the search criteria in the code and description field.
        /// </summary>
        /// <returns></returns>
        public Result OnClearSearchCriteria()
        {
            Result eRes = Result.Success;

            // Get all the values in the vContext and clear the value of specific fields.
            IDictionaryEnumerator dict = VContext.ControlValues.GetEnumerator();
            
            IList valuesFound = new List<string>();

            while (dict.MoveNext())
            {
                // Keys are matched by suffix because control names may carry a decorated prefix.
                if (dict.Key.ToString().EndsWith(ebResultCode) || dict.Key.ToString().EndsWith(ebCodeDesc))
                {
                    valuesFound.Add(dict.Key.ToString());
                }
            }

            // Clearing stops at the first failed SetControlValue.
            foreach (string value in valuesFound)
            {
                if (value.Length > 0)
                    eRes = SetControlValue(value, string.Empty);

                if (!eRes.IsSuccess)
                    break;
            }
            
            return eRes;
        }

        /// <summary>
        /// This method happens when we double click the inspection type in Grid View.
        /// </summary>
        /// <returns></returns>
        public Result OnInspectionTypeSelect()
        {
            Result eRes = Result.Success;

            //Gets us to the grid state.
            string gridId = gridSpots;
            if (gridId != null)
            {

                GridState state = GetControlValue(gridId) as GridState;

                if (state != null && state.SelectedRows.Count > 0)
                {
                    CloseModalView(state);
                }

            }
            return eRes;
        }

        /// <summary>
        /// This method closes the Spot Inspection Type page
        /// </summary>
        public void OnInspectionTypeClose()
        {
            // Close the window
            CloseModalView();
        }

        #endregion

        #region Support Methods
      

        /// <summary>
        /// This method simply refreshes the grid state
        /// </summary>
        private Result RefreshGridState()
        {
            Result eRes = Result.Success;
            GridState grid = GetControlValue(gridSpots) as GridState;
            if (grid != null)
            {
                eRes = grid.Refresh(true);
            }
            return eRes;
        }

        /// <summary>
        /// This gets a grid cell data
        /// </summary>
        /// <param name="Bind"></param>
        /// <param name="Name"></param>
        /// <param name="Add"></param>
        /// <param name="Grid"></param>
        /// <returns></returns>
        private string GetGridCellData(string Bind, string Name, bool Add, GridState Grid)
        {
            
            string val = string.Empty;
            if (!string.IsNullOrWhiteSpace(Name) && Grid != null)
            {
                GridState.GridRowCollection rows = null;
                if (Add)
                {
                    rows = Grid.AddedRows;
                }
                else
                {
                    rows = Grid.UpdatedRows;
                }
                // Reads a value only when exactly one row was added or updated; otherwise returns
                // an empty string.
                if (rows.Count == 1)
                {
                    foreach (GridState.GridCell cell in rows[0].Cells)
                    {
                        // Takes the first cell whose column has an ID and whose Bind equals the
                        // given binding. A null cell value would throw here.
                        if ((cell.Column).ID != null && cell.Column.Bind.CompareTo(Bind) == 0)
                        {
                            val = cell.Value.ToString();
                            break;
                        }
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// This gets a grid state
        /// </summary>
        /// <param name="gridID"></param>
        /// <returns></returns>
        private GridState FindGridState(string gridID)
        {
            // fix for grids which might be renamed someone else if grid name is x and id is x as it would be renamed xNNN on page
            // the state is added by here with a different key
            string altName = "_" + gridID;
            // iterate through all the values testing the ID or if xx_y
            IDictionaryEnumerator dict = VContext.ControlValues.GetEnumerator();
            while (dict.MoveNext())
            {
                // if its this ID or it looks like this id is part of an Id
                if (dict.Key.ToString() == gridID || dict.Key.ToString().IndexOf(altName) != -1)
                {
                    if (dict.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
                    {
                        return (GridState)dict.Value;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
