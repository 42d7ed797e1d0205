/*
 * Searches PlanGroup records through a search grid, opens a chosen group in a viewer applet, and
 * deletes groups together with their linked plan records inside one transaction. SetDefaultValues
 * registers a PlanGroupCollection component and InitView binds the lookup control, while the other
 * state and load overrides only pass through to the base search applet. Deleting a grid selection
 * takes two calls: DeleteSelectedGroupPlan opens a Yes/No box, and OnDeletePlanGroup runs on the
 * answer and reads the selection from the grid state again. DeletePlanGroup instead takes its key
 * from the grid's deleted keys.
 */
using Core = Welririx.Core;
using UI = Welririx.UI;
using Ext = Welririx.ExtensionMethods;
using Welririx.Core.BLOB;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// GroupPlanLookupApplet Class inherits from SearchApplet. This Search
    /// Applet is used to search for PlanGroup records.
    /// </summary>
    public class GroupPlanLookupApplet : Welririx.Search.SearchApplet
    {
        private const string m_BO_PlanGroupCol = "PlanGroups";

        #region State Methods

        /// <summary>
        /// Method to retrieve parameters from State.
        /// </summary>
        /// <returns>Result of the retrieve operation.</returns>
        protected override Core.Result RetrieveStateSettings()
        {
            // Get the settings from base
            Core.Result oResult = base.RetrieveStateSettings();
            return oResult;
        }

        /// <summary>
        /// SaveStateSettings
        /// </summary>
        /// <param name="final">final</param>
        protected override void SaveStateSettings(bool final)
        {
            // Call the base SaveStateSettings
            base.SaveStateSettings(final);
        }

        /// <summary>
        /// CleanUpStateSettings
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Call the base CleanUpStateSettings
            base.CleanUpStateSettings();
        }

        /// <summary>
        /// SetDefaultValues
        /// </summary>
        /// <returns>Result of the set operation.</returns>
        protected override Core.Result SetDefaultValues()
        {
            Core.Result oResult = Core.Result.Success;
            oResult = base.SetDefaultValues();
            // The base defaults are applied first; the collection component is then registered
            // under the id held in m_BO_PlanGroupCol.
            CompList.Add("Welririx.Planning.PlanGroupCollection", m_BO_PlanGroupCol);
            return oResult;
        }


        /// <summary>
        /// Initial the view of this applet.
        /// </summary>
        /// <returns></returns>
        public override Core.Result InitView()
        {
            Core.Result oResult = Core.Result.Success;
            // Loads a user control (.ascx) from PagePath rather than a page; the false argument is
            // passed to the base unchanged.
            oResult += base.InitView(false, PagePath + @"/ResourcePlanner/GroupPlanLookup.ascx");
            return oResult;
        }

        /// <summary>
        /// Performs the initial load (if any)
        /// </summary>
        /// <returns>Result of the InitialLoad.</returns>
        protected override Core.Result InitialLoad()
        {
            Core.Result oResult = Core.Result.Success;
            oResult += base.InitialLoad();
            return oResult;
        }


        #endregion

        public Core.Result OpenPlanGroup(object oPlanGroupKey)
        {
            Core.Result oResult = Core.Result.Success;
            // Only a boxed int opens the viewer; a long, a string or null leaves the result as
            // Success and does nothing.
            if (oPlanGroupKey is int)
            {
                oResult += CallChildApplet("Welririx.WorkManagement.GroupPlanViewerApplet", null, oPlanGroupKey);
            }
            return oResult;
        }

        public Core.Result DeleteSelectedGroupPlan()
        {
            Core.Result oResult = Core.Result.Success;
            UI.Web.Controls.GridState oMyState = (UI.Web.Controls.GridState)GetControlValueContaining("gdSearch");
            // Acts only when exactly one row is selected; with none or several rows no message box
            // appears and Success is returned.
            if (oMyState != null && oMyState.SelectedRows.Count == 1)
            {
                string sMessage = "";
                // The confirmation text is filled with the second cell's value, while
                // OnDeletePlanGroup later takes the key from the first cell.
                oResult += LoadLocalString(ref sMessage, "DeletePlanGroupConfirm", oMyState.SelectedRows[0].Cells[1].Value.ToString());
                // OnDeletePlanGroup is passed as the callback, so the deletion happens in a later
                // call that receives the user's button choice.
                oResult += OpenMessageBox(sMessage, OnDeletePlanGroup,UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.YesNo);
            }
            return oResult;
        }

        public Core.Result OnDeletePlanGroup(params object[] parameters)
        {
            Core.Result oResult = Core.Result.Success;
            // The answer is compared after ToUpper, so "Yes" and "yes" both count; any other
            // answer, or an empty parameter list, leaves the data untouched.
            if(parameters != null && parameters.Length>0 && parameters[0].ToString().ToUpper().Equals("YES"))
            {
                UI.Web.Controls.GridState oMyState = (UI.Web.Controls.GridState)GetControlValueContaining("gdSearch");
                // The selection is read from the grid again because nothing from
                // DeleteSelectedGroupPlan is carried over to this callback.
                if (oMyState != null && oMyState.SelectedRows.Count == 1)
                {
                    int iPlanGroupKey= Core.Converter.CastToInt(oMyState.SelectedRows[0].Cells[0].Value);
                    // Only keys above 1 are deleted; a key of 1 or below skips everything and
                    // Success is returned.
                    if(iPlanGroupKey>1)
                    {
                        Planning.IPlanGroup oPlanGroup=(Planning.IPlanGroup)NewComponent("Welririx.Planning.PlanGroup");
                        if(oPlanGroup!=null)
                        {
                            oPlanGroup.PlanGroupKey=iPlanGroupKey;
                            oResult += oPlanGroup.Load();
                            if (oResult.IsSuccess)
                            {
                                oResult += oPlanGroup.BeginTransaction("SP_DEL_PLANGROUP");
                                if (oResult.IsSuccess)
                                {
                                    // Each linked plan record is deleted before the group itself
                                    // within the same transaction; the results are summed into
                                    // oResult, so one failed child delete is enough to send the
                                    // flow to the rollback below.
                                    foreach (Planning.IPlanGroupPlans oItem in oPlanGroup.PlanGroups)
                                    {
                                        oResult += oItem.Delete();
                                    }
                                    oResult += oPlanGroup.Delete();
                                    //finalize it
                                    if (oResult.IsSuccess)
                                    {
                                        oResult += oPlanGroup.CommitTransaction("SP_DEL_PLANGROUP");
                                        // Reruns the search after the commit so the grid no longer
                                        // lists the deleted group.
                                        oResult += PerformSearch();
                                    }
                                    else
                                    {
                                        oResult += oPlanGroup.RollBackTransaction("SP_DEL_PLANGROUP");
                                    }
                                }
                            }                            
                        }
                    }
                }
            }
            return oResult;
        }

        public Core.Result DeletePlanGroup(object oPlanGroupKey)
        {
            Core.Result oResult = Core.Result.Success;
            // Starts at 1 so that, with no grid state or no deleted keys, the check below fails
            // and nothing is deleted.
            int iPlanGroupKey = 1;
            UI.Web.Controls.GridState oMyState = (UI.Web.Controls.GridState)GetControlValueContaining("gdSearch");
            if(oMyState!=null && oMyState.DeletedKeys.Count>0)
            {
                // Only the first deleted key is used; for example, with keys 12 and 15 queued,
                // only group 12 is removed.
                iPlanGroupKey= Core.Converter.CastToInt(oMyState.DeletedKeys[0]);
            }

            if(iPlanGroupKey>1)
            {
                Planning.IPlanGroup oPlanGroup = (Planning.IPlanGroup)NewComponent("Welririx.Planning.PlanGroup");
                if (oPlanGroup != null)
                {
                    oPlanGroup.PlanGroupKey = iPlanGroupKey;
                    oResult += oPlanGroup.Load();
                    if (oResult.IsSuccess)
                    {
                        oResult += oPlanGroup.BeginTransaction("SP_DEL_PLANGROUP");
                        if (oResult.IsSuccess)
                        {
                            foreach (Planning.IPlanGroupPlans oItem in oPlanGroup.PlanGroups)
                            {
                                oResult += oItem.Delete();
                            }
                            oResult += oPlanGroup.Delete();
                            //finalize it
                            if (oResult.IsSuccess)
                            {
                                // Unlike OnDeletePlanGroup, no search is rerun after this commit,
                                // so the grid is not refreshed here.
                                oResult += oPlanGroup.CommitTransaction("SP_DEL_PLANGROUP");
                            }
                            else
                            {
                                oResult += oPlanGroup.RollBackTransaction("SP_DEL_PLANGROUP");
                            }
                        }
                    }
                }
            }
            return oResult;
        }
    }
}
