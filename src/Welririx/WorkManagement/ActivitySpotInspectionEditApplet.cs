/*
 * Drives a modal editor for one activity spot inspection record. InitView puts the record in
 * CompList under "ActSpotInspection", stores in applet state whether it is new, and opens the
 * page, and InitialLoad then locks the code box for existing records. The code lookup saves the
 * calling control's id, opens a spot inspection type filter popup, and PopupClosed writes the
 * chosen key back and fills the description. Both save buttons share Save, which adds or updates
 * the record and then either stays open with a message or closes the modal view.
 */
using System;
using System.IO;
using Welririx.Core;
using Welririx.Core.AccessControl;
using static Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Server;

namespace Welririx.WorkManagement
{
	#region ActivitySpotInspectionEditApplet
    // This class holds the processing logic for the ActivitySpotInspectionEditApplet.

    public class ActivitySpotInspectionEditApplet : ChildVisualApplet
	{

		#region Member Variables
        // This section holds the member veriables, public properties and constants.
        private bool SelectRule = false;
        /// <summary>
        /// Joins the applet's page folder with the relative ASPX path below; InitView opens this
        /// URL as the modal window.
        /// </summary>
        protected override string PageUrl { get { return System.IO.Path.Combine(PagePath, ASPXPage); } }
        private const string bo_ActSpotInspection = "ActSpotInspection";
        private const string m_WindowTitle = "WindowTitle";
        private const string Source = "_SOURCE";
        private const string ASPXPage = "SpotInspections/ActivitySpotInspectionEdit.aspx";
        /// <summary>
        /// State key for whether the edited record is new; InitView and Save write it, InitialLoad
        /// and Save read it, and cleanup clears it.
        /// </summary>
        private const string isNew = "isNew";
        private const string SessionPopup = "SessionPopupSource";
        private const string bo_SpotInspectionDetail = "Welririx.WorkManagement.SpotInspectionType";
        /// <summary>
        /// Ids of the code and description edit boxes; the code value feeds the lookup and
        /// PopupClosed, and the description is filled after a type loads.
        /// </summary>
        private const string ebCode = "ebCode";
        private const string ebDescription = "ebDescription";

        private const string addSuccessMessage = "AddSuccess";
        private const string updateSuccessMessage = "UpdateSuccess";

        protected string SessionPopupSource
        {
            get
            {
                return VContext.InstanceId + Source;
            }
        }
		#endregion

		#region Protected Methods
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue(isNew);
            ClearStateValue(SessionPopup);
        }
		#endregion

		#region Event Methods
        protected override Result InitialLoad()
        {
            Result loResult = Result.Success;

            // For an existing record, e.g. one whose DetailCode.Code was "ABC" in InitView, the
            // code box is disabled so its identifying code cannot change; this runs before
            // base.InitialLoad.
            if (!GetStateValue<bool>(isNew))
            {
                EditBox codeEbox = FindControl<EditBox>(ebCode);

                if (codeEbox != null) { codeEbox.Enabled = false; } // if editing record, disable code field
            }
            loResult += base.InitialLoad();
            return loResult;
        }
        #region popup methods
        public Result OnSpotInspectionDetailPopup()
        {
            Result loResult = Result.Success;
            
            // Capture State Parameters
            SaveStateValue(SessionPopup, VContext.SourceID); // Capture calling control for popup return value

            // The current code text is the popup's only parameter, and PopupClosed is registered
            // as its callback.
            string controlSearchValue = GetControlValueContaining<string>(ebCode); // Code control value

            // Perform spot inspection type popup navigation
            loResult = CallChildApplet("Welririx.WorkManagement.SpotInspectionTypeFilterPopupApplet", new EventDelegate(PopupClosed), new object[] { controlSearchValue });

            return loResult;
        }
        #endregion

        #region InitView
        /// <summary>
        /// A null record does nothing and returns success without opening a window. Otherwise
        /// CompList is cleared so it holds only this record. A blank or whitespace DetailCode.Code
        /// marks a new record to Add, and any other code marks an existing one to Update.
        /// </summary>
        public Result InitView(IActivitySpotInspection actSpotInsp)
        {
            Result loResult = Result.Success;

            if (actSpotInsp != null)
            {
                loResult = CompList.Clear();
                if (loResult.IsSuccess)
                {
                    CompList.Add(actSpotInsp, bo_ActSpotInspection);

                    if (!String.IsNullOrWhiteSpace(actSpotInsp.DetailCode.Code))
                    {
                        SaveStateValue(isNew, false);
                    }
                    else 
                    {
                        SaveStateValue(isNew, true);
                    }
                    loResult = OpenModalWindow(PageUrl, 740, 560, LoadLocalString(m_WindowTitle));
                }
            }

            return loResult;
        }
        #endregion

        #region popup closed
        // Handles spot inspection type popup closing
        public Result PopupClosed(params object[] info)
        {
            Result loResult = Result.Success;

            // Only acts when the first returned item is a GridState; a null, empty or other return
            // leaves the controls unchanged and returns success.
            if ((info != null) && (info.Length > 0) && info[0] is GridState)
            {
                string sourceControlId = GetStateValue<string>(SessionPopup); // Get the id of the control which initiated the popup
                ClearStateValue(SessionPopup);
                                
                GridState key = info[0] as GridState;

                if(key != null)
                {
                    // The selected key goes into the control that opened the popup, then the code
                    // is read back from the code box, so the description lookup uses whatever that
                    // box now holds.
                    loResult = SetControlValue(sourceControlId, Converter.CastToString(key.SelectedKey));
                    string code = GetControlValueContaining<string>(ebCode);
                    ISpotInspectionType detailCode = NewComponent<ISpotInspectionType>();
                    if (detailCode != null)
                    {
                        detailCode.Code = code;
                        loResult = detailCode.Load();
                        // If no type matches the code, the description box keeps its previous
                        // value.
                        if (loResult.IsSuccess && !loResult.IsNoDataFound)
                        {
                            loResult = SetControlValue(ebDescription, detailCode.Description);
                        }
                    }
                }
            }
            return loResult;
        }
        #endregion

        #region button events

        public Result AddSpotInspectiontoActivity()
        {
            return Save(false);
        }

        public Result OnSaveClose()
        {
            return Save(true);
        }

        /// <summary>
        /// Does nothing and returns success when page validation fails or the record is missing
        /// from CompList.
        /// </summary>
        private Result Save(bool closeAfterSave)
        {
            Result loResult = Result.Success;
            bool isNewRecord = GetStateValue<bool>(isNew);

            if (ValidatePageControls())
            {
                IActivitySpotInspection newActSpotInspection = CompList.GetById<IActivitySpotInspection>(bo_ActSpotInspection);

                if (newActSpotInspection != null && loResult.IsSuccess)
                {
                    // After a successful add, isNew is cleared, so a later save from the same
                    // open window updates the record.
                    if (isNewRecord)
                    {
                        loResult = newActSpotInspection.Add();
                        if (loResult.IsSuccess) { SaveStateValue(isNew, false); }
                        if (loResult.IsSuccess && !closeAfterSave)
                        {
                            // To stay open, the page state and a page-level success message are
                            // queued as commands, and their results are added into loResult.
                            loResult += Page.AddCommand(new CmdSetPageState(true));
                            loResult += Page.AddCommand(new CmdSetPageLevelMsg("", LoadLocalString(addSuccessMessage), true));
                        }
                    }
                    else
                    {
                        loResult = newActSpotInspection.Update();
                        if (loResult.IsSuccess && !closeAfterSave)
                        {
                            loResult += Page.AddCommand(new CmdSetPageState(true));
                            loResult += Page.AddCommand(new CmdSetPageLevelMsg("", LoadLocalString(updateSuccessMessage), true));
                        }
                    }

                    if (loResult.IsSuccess)
                    {
                        if (closeAfterSave)
                        {
                            // The saved record is handed back through CloseModalView, only after
                            // the add or update succeeded.
                            CloseModalView(newActSpotInspection);
                        }
                    }
                }
            }
            return loResult;
        }


        #endregion
        #endregion
	}
	#endregion
}
