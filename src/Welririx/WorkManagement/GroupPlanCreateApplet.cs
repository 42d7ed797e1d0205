using Core = Welririx.Core;
using UI = Welririx.UI;

namespace Welririx.WorkManagement
{
	/// <summary>
    /// This is the GroupPlanCreate child applet. 
	/// </summary>
	public class GroupPlanCreateApplet : UI.Web.ChildVisualApplet
	{
        private const string m_BO_PlanGroup = "PlanGroup";

        /// <summary>
        /// Initial the view of this applet.
        /// </summary>
        /// <returns>Result of this method call.</returns>
        public override Welririx.Core.Result InitView()
        {
            Core.Result oResult = Core.Result.Success;
            // The page path is relative to PagePath, so the view depends on the ResourcePlanner
            // folder sitting under it.
            oResult = SetViewPage(PagePath + @"/ResourcePlanner/GroupPlanCreate.aspx");
            return oResult;
        }

        /// <summary>
        /// Perform the initial load of the parent BO.
        /// </summary>
        /// <returns>Result of this method call.</returns>
        protected override Core.Result InitialLoad()
        {
            Core.Result oResult = Core.Result.Success;

            // Initial load of BO
            oResult += base.InitialLoad();
            return oResult;
        }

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
            // Registers the plan group component under m_BO_PlanGroup; SaveGroupPlan and
            // OpenInfoViewer look it up by this ID.
            CompList.Add("Welririx.Planning.PlanGroup", m_BO_PlanGroup);
			return oResult;
		}

        #endregion

        #region ProgramMethods

        public Core.Result SaveGroupPlan()
        {
            Core.Result oResult = Core.Result.Success;
            bool bSave =true;
            // The "PlanGroup" ID here must match m_BO_PlanGroup registered in SetDefaultValues, or
            // no component is found and nothing is saved.
            Planning.IPlanGroup oNewPlanGroup = (Planning.IPlanGroup)CompList.GetByID("PlanGroup");
            if (oNewPlanGroup != null)
            {
                // An empty code skips the uniqueness check and the save, and only sets the
                // NoGroupCode validation message.
                if (oNewPlanGroup.Code.Length>0)
                {
                    //if Code is valid, is it unique?
                    Planning.IPlanGroup oTestPlanGroup = (Planning.IPlanGroup)NewComponent("Welririx.Planning.PlanGroup");
                    if (oTestPlanGroup != null)
                    {
                        oTestPlanGroup.Code = oNewPlanGroup.Code;
                        oResult += oTestPlanGroup.LoadByID();
                        // A successful load that is not NoDataFound means a group with this code
                        // already exists, so the save is cancelled.
                        if (oResult.IsSuccess && oResult.IsNoDataFound == false)
                        {
                            //cancel the save since code not unique
                            string sMessage="PlanGroupCodeUsed";
                            LoadLocalString(ref sMessage, "PlanGroupCodeUsed");
                            SetValidationMessage("ebGroupPlan", sMessage);
                            bSave = false;
                        }
                        
                    }

                    // If the probe component cannot be created, bSave stays true and the add goes
                    // ahead without a uniqueness check.
                    if(bSave)
                    {
                        oResult += oNewPlanGroup.BeginTransaction("SP_ADD_PLANGRP");
                        if (oResult.IsSuccess)
                        {
                            // This is set before Add so the group's child collections are written
                            // in the same transaction as the group.
                            oNewPlanGroup.ProcessCollectionsRecursively = true;
                            oResult += oNewPlanGroup.Add();
                            if (oResult.IsSuccess)
                            {
                                //finalize it
                                oResult += oNewPlanGroup.CommitTransaction("SP_ADD_PLANGRP");
                                // The finish page is shown only after the commit, so a failed add
                                // leaves the user on the create page.
                                oResult += SetViewPage(this.PagePath + @"/ResourcePlanner/CreateGroupPlanFinish.aspx");
                            }
                            else
                            {
                                // Rollback runs with the same transaction name that
                                // BeginTransaction used; the failure result from Add is kept in
                                // oResult.
                                oResult += oNewPlanGroup.RollBackTransaction("SP_ADD_PLANGRP");
                            }

                        }
                    }
                        
                }
                else
                {
                    //cancel the save
                    string sMessage="NoGroupCode";
                    oResult += LoadLocalString(ref sMessage, "NoGroupCode");
                    oResult += SetValidationMessage("ebGroupPlan", sMessage);
                }

            }
           return oResult;
        }

        #endregion

        public Core.Result OpenInfoViewer()
        {
            Core.Result oResult = Core.Result.Success;
            Planning.IPlanGroup oNewPlanGroup = (Planning.IPlanGroup)CompList.GetByID("PlanGroup");
            if (oNewPlanGroup != null)
            {
                // The viewer is opened with the current PlanGroupKey, which may still be unset if
                // the group has not been saved.
                oResult += CallChildApplet("Welririx.WorkManagement.GroupPlanViewerApplet", null, oNewPlanGroup.PlanGroupKey);
            }

            return oResult;
        }
    }
}
