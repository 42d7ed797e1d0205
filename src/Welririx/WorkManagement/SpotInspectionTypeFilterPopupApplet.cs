namespace Welririx.WorkManagement
{
    using System; 
    using System.IO;
    using System.Web.UI; 
    using System.Collections;
    using System.Collections.Generic;
    using Welririx.Core;
    using Welririx.Core.Security;
    using Welririx.Core.Configuration;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Actions;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.UI.Web.State;

    /// <summary>
    /// Popup used to filter and select spot inspection types.
    /// </summary>
    public partial class SpotInspectionTypeFilterPopupApplet : ChildVisualApplet
    {
        #region Fields

        /// <summary>
        /// Key of the localized window title.
        /// </summary>
        private string popupTitle = "WindowTitle";
        private const string bo_SpotInspectionTypes = "SpotInspectionTypes";
        private const string ASPXPage              = "SpotInspections/SpotInspectionTypeFilterPopup.aspx";
        private const string mon_SpotInspectionDetails = "Welririx.WorkManagement.SpotInspectionTypeCollection";
        private const string gridPopup            = "gFilterCodePopup";
        private const string InitCode             = "InitialCode";
        private const string ProductFamily           = "WorkManagement";

        private const string ebCodeControl = "ebCode";
        private const string ebDesc        = "ebDesc";
        private const string cbEffectiveOnly = "cbEffectiveOnly";

        #endregion 

        #region Constructor
        public SpotInspectionTypeFilterPopupApplet() : base()
        {
        }
        #endregion

        #region Properties

        protected override string PageUrl 
        {
            get { return Path.Combine( PagePath, ASPXPage ); }
        }

        /// <summary>
        /// Saves the sample's code.
        /// </summary>
        protected string InitialCode 
        {
            // Returns an empty string when no code was stored, so callers never see null.
            get 
            {
                // check if the state exts for the code
                if (GetStateValue(InitCode) == null)
                    return string.Empty;
                return GetStateValue<string>(InitCode);
            }
            set 
            { 
                SaveStateValue(InitCode, value); 
            }
        }

        #endregion

        #region Helper Methods (Overrides)

        protected override Result SetDefaultValues()
        {
            Result eRes = base.SetDefaultValues();
        
            // Clears the component list after the base defaults, so the result of
            // base.SetDefaultValues is replaced by the Clear result.
            eRes = CompList.Clear();
            // The null check cannot fail after a successful Clear; the collection is registered
            // under bo_SpotInspectionTypes.
            if (eRes.IsSuccess && CompList.GetByID(bo_SpotInspectionTypes) == null )
            {
				//Appends a comp list (the SpotInspectionTypeCollection component), bo_SpotInspectionTypes is the key
                CompList.Add( mon_SpotInspectionDetails, bo_SpotInspectionTypes );
            }

            return eRes;
        }
     
        public Result InitView(string Code)
        {
            Result eRes = Result.Success;
            try
            {
                // Stored in state before opening so that InitialLoad of the popup can prefill the
                // code box.
                InitialCode  = Code;
                eRes = OpenModalWindow( PageUrl, 675, 550, LoadLocalString(popupTitle) );
            }
            catch (Exception ex)
            {
                //When visual classes detect an error, they must call open error box
                OpenErrorBox(ex);
            }
            return eRes;
        }

        protected override Result InitialLoad()
        {
            Result eRes = Result.Success;

            // Base load runs first so that the controls exist before the code box is filled and
            // the filter is loaded.
            eRes += base.InitialLoad();

            if (!string.IsNullOrWhiteSpace(InitialCode))
            {
                //Check for the control
                EditBox codeEdit = FindControl<EditBox>(ebCodeControl);
                if (codeEdit != null)
                {
                    //set the text for the code edit box
                    codeEdit.Text = InitialCode;
                }
            }

            //Load the filter code based on the initial search control
            eRes += LoadFilterCode(true);

            return eRes;
        }


        /// <summary>
        /// This method is made to clear any lingering values within the controls.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(InitCode);
        }

        #endregion

        #region Event Handlers
	    /// <summary>
	    /// This method is when there is the search box is filled with valid key information and a desired code or description is given.
	    /// </summary>
	    /// <returns></returns>
	    public Result OnSearch()
	    {
	        Result eRes = Result.Success;

	        //Loading up the filter workCodes
	        eRes = LoadFilterCode(false);

	        //Is successful we need to refresh the grid view
	        if (eRes.IsSuccess)
	        {
	            // RefreshCodeGrid calls LoadFilterCode(false) again, so a search loads the filter
	            // twice.
	            eRes = RefreshCodeGrid();
	        }

	        return eRes;
	    }

	    /// <summary>
	    /// This method is responsible for if we choose a specific spotinspection type from a selection. Likewise for both clicking select button and double clicking into the grid.
	    /// </summary>
	    /// <returns></returns>
	    public Result OnSelect()
	    {
	        Result eRes = Result.Success;
            // Returns a three-item array. Slot 0 is replaced with the grid state; the other slots
            // stay at empty string, empty string and 1.
            object[] retVal = new object[] { string.Empty, string.Empty, 1 };

	        // Get the current grid state
	        GridState state = GetControlValue<GridState>(gridPopup);

            // With no selected row the popup stays open and Success is returned.
            if (state != null && state.SelectedKey != null)
            {
                retVal[0] = state;
                // Close the window and return the value
                eRes = CloseModalView(retVal);
            }

	        return eRes;
	    }

        /// <summary>
        /// When the Clear button brings forth a blank field in the filter and re-belts a new population.
        /// </summary>
        /// <returns></returns>
        public Result OnClear()
        {
            Result eRes = Result.Success;
            // Get all the values in the vContext and clear the value of specific fields.
            IDictionaryEnumerator dict = VContext.ControlValues.GetEnumerator();
            
            IList valuesFound = new List<string>();

            // Collects the keys first and sets values afterwards, because changing ControlValues
            // while enumerating it would invalidate the enumerator.
            while (dict.MoveNext())
            {
                if (dict.Value.GetType() == typeof (string))
                {
                    valuesFound.Add(dict.Key.ToString());
                }
            }

            foreach (string value in valuesFound)
            {
                // Only string values whose key starts with "eb" are cleared; eRes keeps only the
                // last result.
                if(value.StartsWith("eb")) eRes = SetControlValue(value, string.Empty);
            }

	        ISpotInspectionTypeCollection resc = CompList.GetById<ISpotInspectionTypeCollection>(bo_SpotInspectionTypes);
	        if(resc != null) resc.Clear();


	        GridState state = GetControlValue<GridState>(gridPopup);
            if (state != null)
            {
                eRes += state.Refresh(true);
            }
            return eRes;
        }

	    /// <summary>
	    /// This method reloads and refreshes the grid.
	    /// </summary>
	    /// <returns></returns>
	    private Result RefreshCodeGrid()
	    {
	        Result eRes = Result.Success;
	        // reloading
	        eRes = LoadFilterCode(false);
	        GridState gridstate = GetControlValue(gridPopup) as GridState;
	        if (gridstate != null)
	        {
	            eRes += gridstate.Refresh(true);
	        }
	        return eRes;
	    }

        #endregion
    }
}
