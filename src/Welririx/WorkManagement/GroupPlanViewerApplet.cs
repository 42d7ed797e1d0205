/*
 * Drives a read-only summary page for one plan group. It loads the group's plans and merges the
 * activity, resource and inspection types of every plan into keyed DataTables. It also sums
 * group-wide planned and actual costs and shows the results on tabbed grids and an overview panel.
 * InitialLoad builds every table from scratch, while AddResourcePlan and DeleteResourcePlan patch
 * the same tables through UpdateResourceTable with a positive or negative sign. The tables, totals
 * and date range live in fields that are saved to and restored from page state on each round trip,
 * so the Refresh methods only push those fields into controls. The Graph methods turn table rows
 * or selected grid rows into lists for a graph applet, and the Open methods launch child applets
 * for per-month detail.
 */
#region Using directives

using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Planning;
using Welririx.AssetManagement;
using Welririx.Address;

#endregion Using directives

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Summary description for GroupPlanViewer.
    /// </summary>
    public class GroupPlanViewerApplet : ChildVisualApplet
    {
		#region Private Constants

        /// <summary>
        /// ID under which SetDefaultValues registers the PlanGroup component in CompList. Every
        /// method gets the group back through CompList.GetByID with this ID, and when that returns
        /// null it skips the group work and falls back to defaults.
        /// </summary>
        private const string m_BO_PlanGroup             = "PlanGroup";

        #endregion Private Constants

        #region Applet Variables

        /// <summary>
        /// Group-wide cost sums. Only activity and inspection types add to them; resource types
        /// change units but never costs. InitialLoad zeroes them before the Initialize methods add
        /// to them, and UpdateResourceTable later adds or subtracts one plan's share.
        /// </summary>
        private decimal m_TotalPlannedCost;
        private decimal m_TotalActualCost;

        /// <summary>
        /// Earliest plan start and latest plan end across the group, set by InitializePlanInfo and
        /// shown on the overview. Both fall back to the server's today when the group has no plans.
        /// </summary>
        private DateTime m_dtPlanFrom = NullDefault.DateTimeDefault;
        private DateTime m_dtPlanTo   = NullDefault.DateTimeDefault;

        /// <summary>
        /// Grid sources kept in page state between round trips. Activities are keyed by activity
        /// code, resources by category text and resource type, and inspections by asset type code
        /// and inspection type text. Plans have no primary key and hold one row per group-plan
        /// link.
        /// </summary>
        private DataTable m_dtActivities;
        private DataTable m_dtResources;
        private DataTable m_dtPlans;
        private DataTable m_dtInspections;

        /// <summary>
        /// Backing counter for iUniqueKey. It is saved with the other state, so its value keeps
        /// growing across round trips instead of restarting.
        /// </summary>
        private int m_iUniqueKey;

        #endregion Applet Variables

        #region Processes

        #region Protected Methods

	    #region Applet Overrides

        #region ChildApplet Overrides

        /// <summary>
        /// The URL of the page used by this applet.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                // Built on PagePath; InitView opens this page in a window of fixed size.
                return PagePath + "/ResourcePlanner/GroupPlanViewer.aspx";
            }
        }

        /// <summary>
        /// Retrieves the state values for the HTML page so that the application
        /// can maintain state between round trips.
        /// </summary>
        /// <returns>The standard Result object.</returns>
        protected override Result RetrieveStateSettings()
        {
            // Each key read here must match a key written by SaveStateSettings. The casts assume
            // the stored values have exactly these types, so renaming a key or changing a field
            // type means changing all three state methods together.
            Result result             = Result.Success;

            // The base result replaces the initial Success value; the field reads below never
            // change the returned Result.
            result = base.RetrieveStateSettings();

            m_TotalPlannedCost          = (decimal)GetStateValue("m_TotalPlannedCost");
            m_TotalActualCost           = (decimal)GetStateValue("m_TotalActualCost");

            m_dtPlanFrom                = (DateTime)GetStateValue("m_dtPlanFrom");
            m_dtPlanTo                  = (DateTime)GetStateValue("m_dtPlanTo");

            m_dtActivities              = (DataTable)GetStateValue("m_dtActivities");
            m_dtResources               = (DataTable)GetStateValue("m_dtResources");
            m_dtPlans                   = (DataTable)GetStateValue("m_dtPlans");
            m_dtInspections             = (DataTable)GetStateValue("m_dtInspections");

            m_iUniqueKey                = (int)GetStateValue("m_iUniqueKey");

            return result;
        }

        /// <summary>
        /// Saves the state settings for the HTML page so that the application
        /// can maintain state between round trips.
        /// </summary>
        /// <param name="final">A flag that relays if the state is final.</param>
        protected override void SaveStateSettings(bool final)
        {
            // Saves every field that InitialLoad and the tab methods build. Later postbacks
            // restore them through RetrieveStateSettings, so they see the same tables, totals and
            // counter.
            base.SaveStateSettings(final);

            SaveStateValue("m_TotalPlannedCost", m_TotalPlannedCost);
            SaveStateValue("m_TotalActualCost",  m_TotalActualCost);

            SaveStateValue("m_dtPlanFrom",       m_dtPlanFrom);
            SaveStateValue("m_dtPlanTo",         m_dtPlanTo);

            SaveStateValue("m_dtActivities",    m_dtActivities);
            SaveStateValue("m_dtResources",    m_dtResources);
            SaveStateValue("m_dtPlans",        m_dtPlans);
            SaveStateValue("m_dtInspections",  m_dtInspections);

            SaveStateValue("m_iUniqueKey",     m_iUniqueKey);
        }

        /// <summary>
        /// Clears settings used to maintain state between round trips when the 
        /// applet exits the page.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Clears the same key list that SaveStateSettings writes; a key missing here would
            // leave its value behind after the applet exits the page.
            base.CleanUpStateSettings();

            ClearStateValue("m_TotalPlannedCost");
            ClearStateValue("m_TotalActualCost");

            ClearStateValue("m_dtPlanFrom");
            ClearStateValue("m_dtPlanTo");

            ClearStateValue("m_dtActivities");
            ClearStateValue("m_dtResources");
            ClearStateValue("m_dtPlans");
            ClearStateValue("m_dtInspections");

            ClearStateValue("m_iUniqueKey");
        }

        /// <summary>
        /// Defines the pages used to manipulate components within this applet.
        /// </summary>
        /// <returns>The standard Result object.</returns>
        /// <see cref="Welririx.UI.Web.ChildVisualApplet.SetDefaultValues"/>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result = base.SetDefaultValues();

            // Registers the PlanGroup component type under m_BO_PlanGroup so that InitView,
            // InitialLoad and the tab methods can fetch it through CompList.GetByID.
            CompList.Add("Welririx.Planning.PlanGroup", m_BO_PlanGroup);

            return result;
        }

        #endregion ChildApplet Overrides

        /// <summary>
        /// Initializes parameters to open the window correctly.
        /// </summary>
        /// <param name="key">The key used to identify this Applet.</param>
        /// <returns>The standard Result object.</returns>
        public override Result InitView(object key)
        {
            Result result = Result.Success;

            // The window is opened before any key is applied, and the result of opening it is kept
            // even when no group key is set afterwards.
            result += OpenWindow(PageUrl, 925, 461);

            //initialize PlanGroup
            if (key is Int32) //when comes from popup, the key is a string
            {
                // Only an Int32 key is applied as the plan group key; a key of any other type
                // leaves PlanGroupKey unset by this method.
                IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
                if (oPlanGroup != null)
                {
                    oPlanGroup.PlanGroupKey = Converter.CastToInt(key);
                }
            }

            return result;
        }

        #region Applet Overrides

        /// <summary>
        /// The load logic for the Applet.
        /// </summary>
        /// <returns>A Result containing the standard Errors structure 
        /// or a Result object containing a list of component objects.</returns>
        protected override Result InitialLoad()
        {
            // Fixed order: load the group, zero the totals, build plans, activities, resources and
            // inspections, show the overview, then let the base load the CompList components.
            Result result = Result.Success;            

            //loads the PlanGroup
            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                // The group is loaded here and again inside InitializePlanInfo; both results are
                // added to the returned Result.
                result += oPlanGroup.Load();
            }            

            // The totals must be zeroed first, because InitializeActivityInfo and
            // InitializeInspectionInfo only add to them; skipping this would carry totals over
            // from earlier state.
            m_TotalPlannedCost = new decimal(0);
            m_TotalActualCost = new decimal(0);

            // Runs before RefreshOverViewInfo so the date range is ready when shown. Each of the
            // three following Initialize calls walks all plans of the group on its own.
            result += InitializePlanInfo();

            result += InitializeActivityInfo(); 

            result += InitializeResourceInfo();

            result += InitializeInspectionInfo();
            
            // Called after every table has added its costs, so the overview shows complete group
            // totals.
            result += RefreshOverViewInfo();

            result += base.InitialLoad(); // load components in the CompList

            return result;
        }

        #endregion Applet Overrides

        #region Methods invoked by Swaps

        /// <summary>
        /// Loads the plans user control into the tab named by keys[0] and binds m_dtPlans. Unlike
        /// the other tabs, its grid is not made read-only: its added rows and deleted keys are read
        /// by AddResourcePlan and DeleteResourcePlan. The overview is refreshed too.
        /// </summary>
        public Result RuleSwp_Plans(params object[] keys)
        {
            Result result = Result.Success;

            // keys[0] is cast to string, so the swap must pass the tab name as its first key.
            result += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ResourcePlanner/ResourcePlans.ascx");
            result += RefreshPlanInfo();
            result += RefreshOverViewInfo();

            return result;
        }

        public Result RuleSwp_Resources(params object[] keys)
        {
            Result result = Result.Success;

            result += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ResourcePlanner/PlanResources.ascx");

            // The grid only exists after FillTab has created the control, so add, delete and edit
            // are switched off here; if FindControl returns null, the data is still bound below.
            Grid oResourceGrid = (Grid)FindControl("gdResourceTypes");
            if (oResourceGrid != null)
            {
                oResourceGrid.CanAdd = false;
                oResourceGrid.CanDelete = false;
                oResourceGrid.CanEdit = false;
            }

            result += RefreshResourceInfo();

            return result;
        }

        public Result RuleSwp_Activities(params object[] keys)
        {
            Result result = Result.Success;

            // Same pattern as the resources tab: fill the tab, make the grid read-only, then bind
            // the merged activity rows.
            result += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ResourcePlanner/PlanActivities.ascx");

            Grid oActivityGrid = (Grid)FindControl("gdActivities");
            if (oActivityGrid != null)
            {
                oActivityGrid.CanAdd = false;
                oActivityGrid.CanDelete = false;
                oActivityGrid.CanEdit = false;
            }

            result += RefreshActivityInfo();

            return result;
        }

        public Result RuleSwp_Inspections(params object[] keys)
        {
            Result result = Result.Success;

            // Same pattern as the other read-only tabs, bound to the merged inspection rows.
            result += FillTab(VContext.SourceID, (string)keys[0], PagePath +
                "/ResourcePlanner/PlanInspections.ascx");

            Grid oInspGrid = (Grid)FindControl("gdInspections");
            if (oInspGrid != null)
            {
                oInspGrid.CanAdd = false;
                oInspGrid.CanDelete = false;
                oInspGrid.CanEdit = false;
            }

            result += RefreshInspectionInfo();

            return result;
        }

        #endregion Methods invoked by Swaps

        /// <summary>
        /// Writes the date range and both totals into four edit boxes. When an edit box is found,
        /// its Text is set from a formatted value; otherwise the raw value is passed to
        /// SetControlValue under the same control name.
        /// </summary>
        public Result RefreshOverViewInfo()
        {
            Result result = Result.Success;

            EditBox oEB = (EditBox)FindControl("ebDateFrom");
            if (oEB != null)
            {
                // ToShortDateString follows the current culture's short date pattern.
                oEB.Text = m_dtPlanFrom.ToShortDateString();
            }
            else
            {
                result += SetControlValue("ebDateFrom", m_dtPlanFrom);
            }

            oEB = (EditBox)FindControl("ebDateTo");
            if (oEB != null)
            {
                oEB.Text = m_dtPlanTo.ToShortDateString();
            }
            else
            {
                result += SetControlValue("ebDateTo", m_dtPlanTo);
            }

            oEB = (EditBox)FindControl("ebPlannedCost");
            if (oEB != null)
            {
                // decimal.ToString shows as many decimals as the total's own scale, so the number
                // of digits after the point depends on the values that were summed.
                oEB.Text = m_TotalPlannedCost.ToString();
            }
            else
            {
                result += SetControlValue("ebPlannedCost", m_TotalPlannedCost);
            }

            oEB = (EditBox)FindControl("ebActualCost");
            if (oEB != null)
            {
                oEB.Text = m_TotalActualCost.ToString();
            }
            else
            {
                result += SetControlValue("ebActualCost", m_TotalActualCost);
            }                        

            return result;
        }

        #endregion Applet Overrides

        #region Plans Tab Methods

        /// <summary>
        /// Rebuilds m_dtPlans and the group's date range from a fresh load of the group. It is
        /// called at first load and after every add or delete, so the plans grid always reflects
        /// the stored links.
        /// </summary>
        public Result InitializePlanInfo()
        {
            Result result = Result.Success;

            if (m_dtPlans != null)
            {
                // Clear keeps the columns, so a table restored from state is reused as is. A new
                // table gets the five columns that the Rows.Add below fills in this order.
                m_dtPlans.Clear();
            }
            else
            {                
                m_dtPlans = new DataTable();

                // Holds the group-plan link key, not the plan key; DeleteResourcePlan receives it
                // as the deleted grid key and OpenPlanViewer resolves it to a plan.
                m_dtPlans.Columns.Add("gcPGPKey", typeof(int));
                m_dtPlans.Columns.Add("gcPlanCode",    typeof(string));
                m_dtPlans.Columns.Add("gcDescription", typeof(string));
                m_dtPlans.Columns.Add("gcFromDate",    typeof(DateTime));
                m_dtPlans.Columns.Add("gcToDate",      typeof(DateTime));
            }

            // Sentinels: From starts far in the future and To far in the past, so the first plan's
            // dates always replace them.
            m_dtPlanFrom = System.DateTime.Today.AddYears(1000);  
            m_dtPlanTo   = System.DateTime.Today.AddYears(-1000); 

            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                // Reloading picks up links that were added or deleted since the group was last
                // loaded.
                result += oPlanGroup.Load();
                // Only a successful load fills rows; on failure the table stays empty and both
                // dates fall back to today.
                if (result.IsSuccess)
                {                    
                    foreach (IPlanGroupPlans oItem in oPlanGroup.PlanGroups)
                    {
                        // Example: plans spanning months 1 to 6 and months 4 to 9 leave From at
                        // the start of month 1 and To at the end of month 9.
                        if (m_dtPlanFrom > oItem.PlanKey.FromDate)
                        {
                            m_dtPlanFrom = oItem.PlanKey.FromDate;
                        }

                        if (m_dtPlanTo < oItem.PlanKey.ToDate)
                        {
                            m_dtPlanTo = oItem.PlanKey.ToDate;
                        }                        

                        // Values follow the column order set above: link key, plan code,
                        // description, from date, to date.
                        m_dtPlans.Rows.Add(new object[] { oItem.GroupPlanKey,
                                                          oItem.PlanKey.Code, 
                                                          oItem.PlanKey.Description, 
                                                          oItem.PlanKey.FromDate,
                                                          oItem.PlanKey.ToDate});
                    }
                }
            }

            // A year still equal to the sentinel's year means no plan moved the bound, so the
            // server's today is used instead.
            if (m_dtPlanFrom.Year == System.DateTime.Today.AddYears(1000).Year)
            {                
                m_dtPlanFrom = ServerApplication.GetDateToday();
            }

            if (m_dtPlanTo.Year == System.DateTime.Today.AddYears(-1000).Year)
            {                
                m_dtPlanTo = ServerApplication.GetDateToday();
            }

            return result;
        }

        /// <summary>
        /// Binds m_dtPlans to the plans grid. Posted grid state is used when present; otherwise the
        /// Grid control on the page receives the data; when neither is found, nothing happens and
        /// Success is returned.
        /// </summary>
        public Result RefreshPlanInfo()
        {
            Result result = Result.Success;

            GridState gsPlans = (GridState)GetControlValueContaining("gdPlans");
            if (gsPlans != null)
            {
                result += gsPlans.AddData(m_dtPlans);
            }
            else
            {
                Grid gdPlans = (Grid)FindControl("gdPlans");
                if (gdPlans != null)
                {
                    result += gdPlans.AddData(m_dtPlans);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the plan whose code was typed into a new row of the plans grid to this group. It
        /// validates the code and rejects duplicates by attaching messages to the cell; on success
        /// it adds the plan's figures to the tables and refreshes every grid and the overview.
        /// </summary>
        public Result AddResourcePlan()
        {
            Result result = Result.Success;

            // Both keys start at 1. iPlanGroupKey stays 1 when the group component is missing.
            // iPlanKey is replaced only after the new link is added, so the refresh block at the
            // end runs only for a real addition whose plan key is above 1.
            int iPlanGroupKey = 1;
            int iPlanKey = 1;

            bool bDuplicate = false;

            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                iPlanGroupKey = oPlanGroup.PlanGroupKey;
            }

            GridState gsPlans = (GridState)GetControlValueContaining("gdPlans");
            // Decorated cell name that the validation messages below are attached to, pointing at
            // the plan code cell of the grid.
            string sP = GetDecoratedName("gdPlans");
            string sPlanCodeName = sP + "!gcPlanCode";
            
            // Only the first added row is read, so one plan is added per call.
            if (gsPlans != null)
            {
                // Get New row from event and get the property that defines the planned cost
                string sPlanCode = gsPlans.AddedRows[0].Cells["gcPlanCode"].Value.ToString();

                if (sPlanCode != null )
                {
                    // The typed code is looked up as a Plan; IsNoDataFound means no plan has that
                    // code and leads to the InvalidPlanID message.
                    IPlan oPlan = (IPlan)NewComponent("Welririx.Planning.Plan");
                    if (oPlan != null)
                    {
                        oPlan.Code = sPlanCode;
                        result += oPlan.Load();
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {

                            // validates that the plan is not being already included in the plangroup
                            foreach (IPlanGroupPlans oItem in oPlanGroup.PlanGroups)
                            {
                                // Duplicates are compared by plan code against the links loaded
                                // with the group.
                                if (oItem.PlanKey.Code == sPlanCode)
                                {
                                    bDuplicate = true;
                                    break;
                                }
                            }
                            // insert the plan in the resources grid
                            if (!bDuplicate)
                            {
                                // A new PlanGroupPlans record links the found plan to this group
                                // and is stored with Add.
                                IPlanGroupPlans oPG = (IPlanGroupPlans)NewComponent("Welririx.Planning.PlanGroupPlans");
                                if (oPG != null)
                                {
                                    oPG.PlanKey.PlanKey = oPlan.PlanKey;
                                    oPG.PlanGroupKey.PlanGroupKey = iPlanGroupKey;

                                    if (result.IsSuccess)
                                    {
                                        result += oPG.Add();
                                        if (result.IsSuccess)
                                        {
                                            iPlanKey = oPlan.PlanKey;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // On a duplicate nothing is stored and iPlanKey stays 1, so the
                                // tables and grids are left unchanged.
                                SetValidationMessage(sPlanCodeName, LoadLocalString("DuplicatePlanID"));
                                
                            }

                        }
                        else
                        {
                            SetValidationMessage(sPlanCodeName, LoadLocalString("InvalidPlanID"));
                        }
                    }
                }
            }

            // insert in datatables
            if (result.IsSuccess && iPlanKey > 1)
            {
                // UpdateResourceTable adds the new plan's units and costs onto the existing rows
                // and totals instead of rebuilding them. InitializePlanInfo then reloads the
                // group, so the plans table and date range include the new link.
                result += UpdateResourceTable(iPlanKey, true);
                
                result += InitializePlanInfo();
                result += RefreshPlanInfo();
                
                // All three tab grids and the overview are refreshed, whichever tab is visible,
                // because one plan can change rows in each of them.
                result += RefreshResourceInfo();
                result += RefreshActivityInfo();
                result += RefreshInspectionInfo();
                result += RefreshOverViewInfo();
            }
            return result;
        }

        /// <summary>
        /// Adds one plan's activity, resource and inspection figures to the tables and totals, or
        /// takes them back out, without rebuilding anything. AddResourcePlan calls it with true and
        /// DeleteResourcePlan with false.
        /// </summary>
        public Result UpdateResourceTable(int iPlanKey, bool IsNewRecord)
        {
            Result result = Result.Success;
            bool IsCommitted;
            // IsNewRecord true keeps both signs at 1; false sets them to -1 so that every unit and
            // cost of the plan is subtracted.
            decimal iSign = new decimal(1);
            double iUnitSign = 1;

            if (!IsNewRecord)
            {
                iSign = new decimal(-1);
                iUnitSign = -1;
            }

            IPlan oPlan = (IPlan)NewComponent("Welririx.Planning.Plan");
            if (oPlan != null)
            {
                oPlan.PlanKey = iPlanKey;
                // The plan is loaded by key so its type collections and committed date are
                // available below.
                result += oPlan.Load();

                double dActualUnits;
                decimal dPlannedCost;
                decimal dActualCost;                

                // Only find the data's actual cost and units if the plan is committed
                IsCommitted = false;
                // A committed date after the null default means the plan's stored planned costs
                // are used; otherwise costs are computed from current unit costs.
                if (oPlan.CommittedDate > NullDefault.DateTimeDefault)
                {
                    IsCommitted = true;
                }

                // for activities
                foreach (IPlanActivityType oPAT in oPlan.PlanActivityTypes)
                {
                    // Example: removing a plan whose activity has a planned cost of 250 turns it
                    // into -250, which lowers m_TotalPlannedCost and the activity row's planned
                    // cost by 250.
                    result += FindPlanActivityInfo(out dActualUnits, out dPlannedCost, out dActualCost, oPAT, IsCommitted);

                    dActualUnits *= iUnitSign;
                    // recalculate the total cost            
                    dPlannedCost *= iSign;
                    dActualCost *= iSign;

                    m_TotalPlannedCost += dPlannedCost;
                    m_TotalActualCost += dActualCost;

                    // add or update properties into the activity grid
                    if (!m_dtActivities.Rows.Contains(oPAT.Activity.ActivityCode))
                    {
                        // A missing row is only created for a positive sign, so subtracting a plan
                        // never creates an activity row with negative figures.
                        if (iUnitSign > 0)
                        {
                            result += AddNewActivityRow(oPAT.PlannedUnits * iUnitSign, dActualUnits, dPlannedCost, dActualCost, ref m_dtActivities, oPAT);
                        }
                    }
                    else
                    {
                        // Planned units come from the activity type itself and are scaled by the
                        // sign here; FindPlanActivityInfo supplies only actual units and both
                        // costs.
                        result += UpdateActivityRow(oPAT.PlannedUnits * iUnitSign, dActualUnits, dPlannedCost, dActualCost, ref m_dtActivities, oPAT);
                    }

                }

                // for resources
                foreach (IPlanResourceType oPRT in oPlan.PlanResourceTypes)
                {
                    // Resources have no cost, so only units change. The key array matches the two
                    // primary key columns of m_dtResources, in order.
                    object[] oKeys = new object[] { oPRT.Category.ToString(), oPRT.ResourceType};

                    if (!m_dtResources.Rows.Contains(oKeys))
                    {
                        if (iUnitSign > 0)
                        {
                            // iUnitSign is passed on as the resource sign, so Available and Need
                            // are added or subtracted along with the activities.
                            result += AddNewResourceRow(iUnitSign, oPRT, ref m_dtResources);
                        }
                    }
                    else
                    {
                        result += UpdateResourceRow(iUnitSign, oPRT, ref m_dtResources);
                    }
                }


                // for inspections
                object[] oInspKeys = new object[] { null, null };
                double dPlannedInspUnit;
                string sInspectionType;
                foreach (IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
                {
                    // The inspection type text is resolved first because it is the second part of
                    // the row key.
                    result += GetInspectionTypeStr(oPIT, out sInspectionType);
                    
                    oInspKeys[0] = oPIT.AssetType.ComponentTypeCode;
                    oInspKeys[1] = sInspectionType;

                    result += FindPlanInspectionInfo(out dActualUnits, out dPlannedCost, out dActualCost, oPIT, IsCommitted);

                    // Actual and planned inspection units are scaled by the same sign as the costs
                    // below.
                    dActualUnits *= iUnitSign;
                    dPlannedInspUnit = oPIT.PlannedUnits * iUnitSign;

                    // recalculate the total cost            
                    dPlannedCost *= iSign;
                    dActualCost *= iSign;

                    m_TotalPlannedCost += dPlannedCost;
                    m_TotalActualCost += dActualCost;

                    if (!m_dtInspections.Rows.Contains(oInspKeys))
                    {
                        result += AddNewInspectionRow(dPlannedInspUnit, dActualUnits, dPlannedCost, dActualCost, sInspectionType, oPIT, ref m_dtInspections);
                    }
                    else
                    {
                        result += UpdateInspectionRow(dPlannedInspUnit, dActualUnits, dPlannedCost, dActualCost, sInspectionType, oPIT, ref m_dtInspections);
                    }
                }

            }
            return result;
        }    

        /// <summary>
        /// Removes the group-plan link named by the first deleted key of the plans grid, then
        /// subtracts that plan's figures and refreshes all grids and the overview.
        /// </summary>
        public Result DeleteResourcePlan()
        {
            Result result = Result.Success;
            int iPlanGroupKey = 1;
            int iPlanKey      = 1;

            GridState gsPlans = (GridState)GetControlValueContaining("gdPlans");
            // DeletedKeys holds gcPGPKey values; only the first one is handled per call, and
            // iPlanGroupKey here holds that link key.
            if (gsPlans != null && gsPlans.DeletedKeys.Count > 0)
            {                
                iPlanGroupKey = Converter.CastToInt(gsPlans.DeletedKeys[0]);

                IPlanGroupPlans oPGP = (IPlanGroupPlans)NewComponent("Welririx.Planning.PlanGroupPlans");
                if (oPGP != null)
                {
                    oPGP.GroupPlanKey = iPlanGroupKey;
                    // The link is loaded to learn which plan it points to, since that plan's
                    // figures are subtracted below.
                    result += oPGP.Load();
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        iPlanKey = oPGP.PlanKey.PlanKey;                        
                        // The delete runs inside the named transaction: it is committed on success
                        // and rolled back on failure.
                        result += oPGP.BeginTransaction("SP_DEL_PLANGRPPLAN");
                        if (result.IsSuccess)
                        {
                            result += oPGP.Delete();
                            if (result.IsSuccess)
                            {
                                result += oPGP.CommitTransaction("SP_DEL_PLANGRPPLAN");                                
                            }
                            else
                            {
                                result += oPGP.RollBackTransaction("SP_DEL_PLANGRPPLAN");
                            }
                        }
                    }
                }


                // Removes the row by its link key, then UpdateResourceTable with false subtracts
                // the plan's units and costs from the rows and totals.
                result += ResourcePlannerUtils.RemoveFromDataTable(ref m_dtPlans, iPlanGroupKey);
                result += UpdateResourceTable(iPlanKey, false);

                result += InitializePlanInfo();
                result += RefreshPlanInfo();

                result += RefreshResourceInfo();
                result += RefreshActivityInfo();
                result += RefreshOverViewInfo();
                result += RefreshInspectionInfo();

            }
            return result;
        }

        /// <summary>
        /// Opens the system search popup over Planning plans, searching on the Plan.Code field.
        /// </summary>
        public Result OpenPlanPopup()
        {
            Result result = Result.Success;

            // To search the plans
            result += SystemPopupSearch("Welririx.Planning", "Plan.Code");

            return result;
        }

        /// <summary>
        /// Takes a group-plan link key, not a plan key: the link is loaded and its plan key is
        /// passed to the single-plan viewer applet. A key of any type other than Int32 does
        /// nothing.
        /// </summary>
        public Result OpenPlanViewer(object oPGPKey)
        {
            Result result = Result.Success;

            if (oPGPKey is Int32)
            {
                IPlanGroupPlans oPGP = (IPlanGroupPlans)NewComponent("Welririx.Planning.PlanGroupPlans");
                if (oPGP != null)
                {
                    oPGP.GroupPlanKey = Converter.CastToInt(oPGPKey);
                    result += oPGP.Load();
                    if (result.IsSuccess)
                    {
                        result += CallChildApplet("Welririx.WorkManagement.ResourcePlanViewerApplet", null, oPGP.PlanKey.PlanKey);
                    }
                }
            }
            return result;
        }

        #endregion Plans Tab Methods

        #region Activity Tab Tethods

        /// <summary>
        /// Retrives values from eams_plan table
        /// for all the activities in eams_plan_activity_type.
        /// Also retrives the total cost.
        /// </summary>
        public Result InitializeActivityInfo()
        {
            // Builds m_dtActivities by walking each plan of the group and each of its activity
            // types, adding a row per new activity code or adding to the existing row. Every
            // activity's planned and actual cost is also added to the group totals.
            Result result = Result.Success;

            DataColumn oColumn;
            DataColumn[] oDCPrimaryKeys = new DataColumn[1];

            // Column order here fixes the positions that UpdateActivityRow reads: 0 link key, 1
            // activity, 2 planned units, 3 actual units, 4 unit of work, 5 planned cost, 6 actual
            // cost.
            if (m_dtActivities != null)
            {
                m_dtActivities.Clear();
            }
            else
            {
                m_dtActivities = new DataTable();
                // Add the global column
                m_dtActivities.Columns.Add("gcPlanActivityTypeKey", typeof(int));

                // Add the primary keys
                oColumn = new DataColumn();
                oColumn.ColumnName = "gcActivity";
                oColumn.DataType = typeof(string);
                m_dtActivities.Columns.Add(oColumn);
                // With gcActivity as the primary key, Rows.Contains and Rows.Find look rows up by
                // activity code. Activity types of the same activity in different plans therefore
                // merge into one row.
                oDCPrimaryKeys[0] = oColumn;
                m_dtActivities.PrimaryKey = oDCPrimaryKeys;

                // Add Columns
                m_dtActivities.Columns.Add("gcPlannedUnits", typeof(double));
                m_dtActivities.Columns.Add("gcActualUnits", typeof(double));
                m_dtActivities.Columns.Add("gcUOW", typeof(string));
                m_dtActivities.Columns.Add("gcPlannedCost", typeof(decimal));
                m_dtActivities.Columns.Add("gcActualCost", typeof(decimal));
            }

            double dActualUnits    = 0;
            decimal dPlannedCost   = new decimal(0);
            decimal dActualCost    = new decimal(0);

            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                foreach (IPlanGroupPlans oPGP in oPlanGroup.PlanGroups)
                {
                    bool IsPlanCommitted = false;
                    // Commitment is decided per plan, so committed and uncommitted plans in one
                    // group are priced differently.
                    if (oPGP.PlanKey.CommittedDate > NullDefault.DateTimeDefault)
                    {
                        IsPlanCommitted = true;
                    }

                    foreach (IPlanActivityType oPAT in oPGP.PlanKey.PlanActivityTypes)
                    {
                        // Values are always added here with a positive sign, since the table was
                        // just cleared.
                        result += FindPlanActivityInfo(out dActualUnits, out dPlannedCost, out dActualCost, oPAT, IsPlanCommitted);

                        // recalculate the total cost
                        m_TotalPlannedCost += dPlannedCost;
                        m_TotalActualCost  += dActualCost;

                        // add or update properties into the grid
                        // If the row exists, update existing row and if the row doesnt exist,
                        // add new row
                        if (!m_dtActivities.Rows.Contains(oPAT.Activity.ActivityCode))
                        {
                            result += AddNewActivityRow(oPAT.PlannedUnits, dActualUnits, dPlannedCost, dActualCost, ref m_dtActivities, oPAT);
                        }
                        else
                        {
                            result += UpdateActivityRow(oPAT.PlannedUnits, dActualUnits, dPlannedCost, dActualCost, ref m_dtActivities, oPAT);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Binds m_dtActivities in the same order as RefreshPlanInfo: posted grid state first, then
        /// the Grid control.
        /// </summary>
        public Result RefreshActivityInfo()
        {
            Result result = Result.Success;

            GridState gsActivities = (GridState)GetControlValueContaining("gdActivities");
            if (gsActivities != null)
            {
                result += gsActivities.AddData(m_dtActivities);
            }
            else
            {
                Grid gdActivities = (Grid)FindControl("gdActivities");
                if (gdActivities != null)
                {
                    result += gdActivities.AddData(m_dtActivities);
                }
            }
            return result;
        }

        /// <summary>
        /// retrives actual units and actual cost by calling queries that search for actual data for activities
        /// retrives actual cost by multiplying planned unit cost and planned units
        /// </summary>
        /// <param name="oPAT">PlanActivityType</param>
        /// <returns></returns>
        public Result FindPlanActivityInfo(out double actualUnits,
            out decimal plannedCost, out decimal actualCost, IPlanActivityType oPAT, bool bCommitted)
        {
            // Returns the planned cost, actual cost and actual units for one activity type.
            // Planned units are not returned; callers take them from the activity type.
            Result result = Result.Success;

            if (bCommitted)
            {
                // Committed plans use the planned cost stored with the activity type.
                plannedCost = oPAT.PlannedCost;
            }
            else
            {
                decimal dPlannedCol;
                // Uncommitted plans are priced from the activity's current unit cost. For example,
                // a unit cost of 12.5 and 8 planned units give 100.
                result += ResourcePlannerUtils.CalculateCostPerUnit(oPAT.Activity, out dPlannedCol);
                plannedCost = dPlannedCol * decimal.Parse(oPAT.PlannedUnits.ToString());
            }

            // Actual units and cost come from ResourcePlannerUtils for this activity definition
            // and plan within the plan's own from and to dates, whether or not the plan is
            // committed.
            result += ResourcePlannerUtils.FindActualValuesByActivity(oPAT.Activity.ActivityDefinitionKey,
                                                                      oPAT.PlanKey.PlanKey,
                                                                      oPAT.PlanKey.FromDate,
                                                                      oPAT.PlanKey.ToDate,                                                                      
                                                                      out actualCost,
                                                                      out actualUnits,
                                                                      CurrentUser.UsersDefaultProvider);
            return result;
        }

        /// <summary>
        /// Update the gdActivities grid with the data that is already stored
        /// First it finds the existing row in the grid.
        /// Then it calculates the total numbers and updates the row.
        /// </summary>
        /// <param name="plannedUnits"></param>
        /// <param name="actualUnits"></param>
        /// <param name="plannedCost"></param>
        /// <param name="actualCost"></param>
        /// <param name="dt"></param>
        /// <param name="oPAT"></param>
        /// <returns></returns>
        public Result UpdateActivityRow(double plannedUnits, double actualUnits, decimal plannedCost,
            decimal actualCost, ref DataTable dt, IPlanActivityType oPAT)
        {
            // Adds the given figures onto an existing activity row. The key and unit of work stay
            // as set by the first activity type added for that code.
            Result result = Result.Success;

            // Callers reach this only after Rows.Contains found the activity code, so Find returns
            // a row.
            DataRow dtRow = dt.Rows.Find(oPAT.Activity.ActivityCode);

            // Columns are read by position, so the schema in InitializeActivityInfo must keep its
            // order.
            double dPlannedUnits = Converter.CastToDouble(dtRow[2]);
            double dActualUnits = Converter.CastToDouble(dtRow[3]);
            decimal dPlannedCost = decimal.Parse(dtRow[5].ToString());
            decimal dActualCost = decimal.Parse(dtRow[6].ToString());

            // recalculate the totals
            dPlannedUnits += plannedUnits;
            // Example: a row with 10 planned units receiving 5 becomes 15; receiving -4 from a
            // removed plan, it becomes 6.
            dActualUnits += actualUnits;     
            dPlannedCost += plannedCost;
            dActualCost += actualCost;

            // update the datatable
            dtRow[2] = dPlannedUnits;
            dtRow[3] = dActualUnits;
            dtRow[5] = dPlannedCost;
            dtRow[6] = dActualCost;

            return result;
        }

        public Result AddNewActivityRow(double plannedUnits, double actualUnits, decimal plannedCost,
            decimal actualCost, ref DataTable dt, IPlanActivityType oPAT)
        {
            Result result = Result.Success;

            // Values must follow InitializeActivityInfo's column order. Since the activity code is
            // the primary key, Rows.Add throws if the code is already present.
            dt.Rows.Add(new object[] { 
                        oPAT.PlanActivityTypeKey,
                        oPAT.Activity.ActivityCode,
                        plannedUnits,
                        actualUnits,
                        oPAT.UnitOfWork,
                        plannedCost,
                        actualCost} );

            return result;
        }

        /// <summary>
        /// Loads the activity type by key to get its activity code and unit of work, then opens the
        /// group activity popup for that activity across the group. A null key does nothing.
        /// </summary>
        public Result OpenActivityMonthly(object iPlanActivityTypeKey)
        {
            Result result = Result.Success;

            // Falls back to 1 when the group component is missing from CompList.
            int iPlanGroupKey = 1;

            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                iPlanGroupKey = oPlanGroup.PlanGroupKey;
            }            

            if (iPlanActivityTypeKey != null)
            {
                IPlanActivityType oPAT = (IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");
                if (oPAT != null)
                {
                    oPAT.PlanActivityTypeKey = Converter.CastToInt(iPlanActivityTypeKey);
                    result += oPAT.Load();
                    if (result.IsSuccess)
                    {
                        result += CallChildApplet("Welririx.WorkManagement.GroupActivityPopupApplet", null, oPAT.Activity.ActivityCode, iPlanGroupKey, oPAT.UnitOfWork);
                    }
                }
            }

            return result;
        }

        #endregion Activity Tab Tethods

        #region Resource Tab Methods

        /// <summary>
        /// Retrives values from eams_plan table
        /// for all the resources.
        /// </summary>
        public Result InitializeResourceInfo()
        {
            // Builds m_dtResources from every resource type of every plan in the group. Rows are
            // merged by category and resource type, and available and needed units are summed; no
            // costs are involved.
            Result result = Result.Success;

            DataColumn oColumn;
            DataColumn[] oDCPrimaryKeys = new DataColumn[2];

            if (m_dtResources != null)
            {
                m_dtResources.Clear();
            }
            else
            {
                m_dtResources = new DataTable();

                // Add the global columns
                m_dtResources.Columns.Add("gcPlanResourceTypeKey", typeof(int));
                
                // Add the primary keys
                oColumn = new DataColumn();
                oColumn.ColumnName = "gcCategory";
                oColumn.DataType = typeof(string);
                m_dtResources.Columns.Add(oColumn);
                // Two-column primary key: Rows.Contains and Rows.Find take an object array of
                // category text and resource type, in that order.
                oDCPrimaryKeys[0] = oColumn;

                oColumn = new DataColumn();
                oColumn.ColumnName = "gcType";
                oColumn.DataType = typeof(string);
                m_dtResources.Columns.Add(oColumn);
                oDCPrimaryKeys[1] = oColumn;

                m_dtResources.PrimaryKey = oDCPrimaryKeys;

                // Add other columns
                m_dtResources.Columns.Add("gcAvailable", typeof(double));
                // gcAvailable and gcNeed sit at positions 3 and 4, which UpdateResourceRow reads
                // and writes by index.
                m_dtResources.Columns.Add("gcNeed", typeof(double));
                m_dtResources.Columns.Add("gcUOW", typeof(string));
            }

            // A single key array is reused; both slots are overwritten for each resource type
            // before the lookup.
            object[] oKeys = new object[] { null, null };    
            
            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                foreach (IPlanGroupPlans oPGP in oPlanGroup.PlanGroups)
                {
                    foreach (IPlanResourceType oPRT in oPGP.PlanKey.PlanResourceTypes)
                    {
                        // The category is converted to text so it matches the string key column.
                        oKeys[0] = oPRT.Category.ToString();
                        oKeys[1] = oPRT.ResourceType;

                        // If the row exists, update existing row and if the row doesnt exist,
                        // add new row
                        if (!m_dtResources.Rows.Contains(oKeys))
                        {
                            // A sign of 1, since the initial build only adds.
                            result += AddNewResourceRow(1, oPRT, ref m_dtResources);
                        }
                        else
                        {
                            result += UpdateResourceRow(1, oPRT, ref m_dtResources);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Binds m_dtResources in the same order as RefreshPlanInfo: posted grid state first, then
        /// the Grid control.
        /// </summary>
        public Result RefreshResourceInfo()
        {
            Result result = Result.Success;

            GridState gsResourceTypes = (GridState)GetControlValueContaining("gdResourceTypes");
            if (gsResourceTypes != null)
            {
                result += gsResourceTypes.AddData(m_dtResources);
            }
            else
            {
                Grid gdResourceTypes = (Grid)FindControl("gdResourceTypes");
                if (gdResourceTypes != null)
                {
                    result += gdResourceTypes.AddData(m_dtResources);
                }
            }

            return result;
        }
      
        /// <summary>
        /// Adds signed units onto an existing resource row. Example: a row with Available 5 and
        /// Need 3, updated with sign -1 for a plan holding Available 2 and Need 1, becomes 3 and 2.
        /// </summary>
        public Result UpdateResourceRow(double dSign, IPlanResourceType oPRT, ref DataTable dt)
        {
            Result result = Result.Success;

            // Rebuilds the same category-text and type key that the callers checked with
            // Rows.Contains.
            object[] oKeys = new object[] { oPRT.Category.ToString(), oPRT.ResourceType};
            DataRow dtRow;
            double iAvailable = 0;
            double iNeed = 0;

            dtRow = dt.Rows.Find(oKeys);
            if (dtRow != null)
            {
                iAvailable = Converter.CastToDouble(dtRow[3]);
                iNeed = Converter.CastToDouble(dtRow[4]);
            }

            iAvailable += oPRT.Available * dSign;
            iNeed += oPRT.Need * dSign;

            // The row keeps its first link key and unit of work; only the two unit columns change.
            dtRow[3] = iAvailable;
            dtRow[4] = iNeed;

            return result;
        }

        public Result AddNewResourceRow(double dSign, IPlanResourceType oPRT, ref DataTable dt)
        {
            Result result = Result.Success;

            // Add the new row
            dt.Rows.Add(new object[] { 
                        oPRT.PlanResourceTypeKey,
                        oPRT.Category.ToString(),
                        oPRT.ResourceType,
                        oPRT.Available*dSign,
                        oPRT.Need*dSign,
                        oPRT.UnitOfWork} );

            return result;
        }

        /// <summary>
        /// Loads the resource type by key, then opens the group resource popup with its category
        /// text, resource type, the group key and unit of work. The group key falls back to 1 when
        /// the group component is missing.
        /// </summary>
        public Result OpenResourceMonthly(object iPlanResourceTypeKey)
        {
            Result result = Result.Success;
            int iPlanGroupKey = 1;

            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                iPlanGroupKey = oPlanGroup.PlanGroupKey;
            }           

            if (iPlanResourceTypeKey != null)
            {
                IPlanResourceType oPRT = (IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
                if (oPRT != null)
                {
                    oPRT.PlanResourceTypeKey = Converter.CastToInt(iPlanResourceTypeKey);
                    result += oPRT.Load();
                    if (result.IsSuccess)
                    {
                        result += CallChildApplet("Welririx.WorkManagement.GroupResourcePopupApplet", null, oPRT.Category.ToString(), oPRT.ResourceType, iPlanGroupKey, oPRT.UnitOfWork);
                    }
                }
            }

            return result;
        }

        #endregion Resource Tab Methods

        #region Inspection Tab Methods

        /// <summary>
        /// inspection data - for the grid
        /// asset types, planned, actual
        /// </summary>
        /// <returns></returns>
        public Result RefreshInspectionInfo()
        {
            // Binds m_dtInspections in the same order as RefreshPlanInfo: posted grid state first,
            // then the Grid control.
            Result result = Result.Success;

            GridState gsInspections = (GridState)GetControlValueContaining("gdInspections");
            if (gsInspections != null)
            {
                result += gsInspections.AddData(m_dtInspections);
            }
            else
            {
                Grid gdInspections = (Grid)FindControl("gdInspections");
                if (gdInspections != null)
                {
                    result += gdInspections.AddData(m_dtInspections);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds m_dtInspections from every inspection type of every plan in the group. Rows are
        /// merged by asset type code and inspection type text, and each type's costs are added to
        /// the group totals.
        /// </summary>
        public Result InitializeInspectionInfo()
        {
            Result result = Result.Success;

            DataColumn oColumn;
            DataColumn[] oDCPrimaryKeys = new DataColumn[2];

            if (m_dtInspections != null)
            {
                m_dtInspections.Clear();
            }
            else
            {
                m_dtInspections = new DataTable();
                // Add the global column
                m_dtInspections.Columns.Add("gcPlanInspectionTypeKey", typeof(int));

                // Add the primary keys
                oColumn = new DataColumn();
                oColumn.ColumnName = "gcAssetType";
                oColumn.DataType = typeof(string);
                m_dtInspections.Columns.Add(oColumn);
                oDCPrimaryKeys[0] = oColumn;
                
                oColumn = new DataColumn();
                oColumn.ColumnName = "gcInspectionType";
                oColumn.DataType = typeof(string);
                m_dtInspections.Columns.Add(oColumn);
                oDCPrimaryKeys[1] = oColumn;

                // Two-column primary key of asset type code and inspection type text; lookups pass
                // an object array in that order.
                m_dtInspections.PrimaryKey = oDCPrimaryKeys;

                // Add additional columns
                m_dtInspections.Columns.Add("gcPlannedUnits", typeof(double));
                m_dtInspections.Columns.Add("gcActualUnits", typeof(double));
                m_dtInspections.Columns.Add("gcUnitOfWork",typeof(string));
                m_dtInspections.Columns.Add("gcPlannedCost", typeof(decimal));
                m_dtInspections.Columns.Add("gcActualCost", typeof(decimal));
            }

            // A single key array is reused; both slots are overwritten for each inspection type.
            object[] oKeys = new object[] { null, null };
            double dActualUnits = 0;
            decimal dPlannedCost = new decimal(0);
            decimal dActualCost = new decimal(0);
            string sInspectionType;

            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                foreach (IPlanGroupPlans oPGP in oPlanGroup.PlanGroups)
                {
                    bool IsPlanCommit = false;
                    // Here a plan counts as committed when its committed date differs from the
                    // null default.
                    if (oPGP.PlanKey.CommittedDate != NullDefault.DateTimeDefault)
                    {
                        IsPlanCommit = true;
                    }

                    foreach (IPlanInspectionType oPIT in oPGP.PlanKey.PlanInspectionTypes)
                    {
                        // An inspection type whose text cannot be resolved yields an empty string,
                        // and all such inspections of one asset type share a single row.
                        result += GetInspectionTypeStr(oPIT, out sInspectionType);

                        oKeys[0] = oPIT.AssetType.ComponentTypeCode;
                        oKeys[1] = sInspectionType;

                        // The totals are updated for every inspection type, whether it adds a row
                        // or merges into one.
                        result += FindPlanInspectionInfo(out dActualUnits, out dPlannedCost, out dActualCost, oPIT, IsPlanCommit);                        

                        // recalculate the total cost                    
                        m_TotalPlannedCost += dPlannedCost;
                        m_TotalActualCost += dActualCost;

                        // add or update properties into the grid
                        // If the row exists, update existing row and if the row doesnt exist,
                        // add new row
                        if (!m_dtInspections.Rows.Contains(oKeys))
                        {
                            result += AddNewInspectionRow(oPIT.PlannedUnits, dActualUnits, dPlannedCost, dActualCost, sInspectionType, oPIT, ref m_dtInspections);
                        }
                        else
                        {
                            result += UpdateInspectionRow(oPIT.PlannedUnits, dActualUnits, dPlannedCost, dActualCost, sInspectionType, oPIT, ref m_dtInspections);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the planned cost, actual cost and actual units for one inspection type. It works
        /// like FindPlanActivityInfo, but keys the unit cost and actuals on the asset type and
        /// inspection type.
        /// </summary>
        public Result FindPlanInspectionInfo(out double actualUnits, out decimal plannedCost,
            out decimal actualCost, IPlanInspectionType oPIT, bool bCommitted)
        {
            Result result = Result.Success;

            if (bCommitted)
            {
                // Committed plans use the stored planned cost.
                plannedCost = oPIT.PlannedCost;
            }
            else
            {
                decimal dPlannedCol;
                // Uncommitted plans use the unit cost for this asset type and inspection type,
                // multiplied by the planned units.
                result += ResourcePlannerUtils.CalculateCostPerUnit(oPIT.AssetType.AssetType,
                    oPIT.InspectionTypeKey, out dPlannedCol,CurrentUser.GetProvider());
                plannedCost = dPlannedCol * decimal.Parse(oPIT.PlannedUnits.ToString());
            }

            // Actuals cover only the plan's from and to dates for this asset type, inspection type
            // and plan.
            result += ResourcePlannerUtils.FindActualValuesByInspection(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey,
                                                                        oPIT.PlanKey.PlanKey,
                                                                        oPIT.PlanKey.FromDate,
                                                                        oPIT.PlanKey.ToDate,                                                                        
                                                                        out actualCost,
                                                                        out actualUnits,
                                                                        CurrentUser.GetProvider(),
                                                                        CurrentUser);

            return result;
        }

        public Result AddNewInspectionRow(double plannedUnits, double actualUnits, decimal plannedCost,
            decimal actualCost, string sInspType,  IPlanInspectionType oPIT, ref DataTable dt)
        {
            Result result = Result.Success;

            // Values follow InitializeInspectionInfo's column order; the unit of work is always
            // the fixed text "Each".
            dt.Rows.Add(new object[] { oPIT.PlanInspectionTypeKey, 
                                       oPIT.AssetType.ComponentTypeCode,
                                       sInspType,
                                       plannedUnits,
                                       actualUnits,
                                       "Each",
                                       plannedCost,
                                       actualCost});
            return result;
        }

        /// <summary>
        /// Update the gdInspections grid with the data that is already stored
        /// First it finds the existing row in the grid.
        /// Then it calculates the total numbers and updates the row.
        /// </summary>
        /// <param name="plannedUnits"></param>
        /// <param name="actualUnits"></param>
        /// <param name="plannedCost"></param>
        /// <param name="actualCost"></param>
        /// <param name="dt"></param>
        /// <param name="oPIT"></param>
        /// <returns></returns>
        public Result UpdateInspectionRow(double plannedUnits, double actualUnits, decimal plannedCost,
            decimal actualCost, string sInspType, IPlanInspectionType oPIT, ref DataTable dt)
        {
            // Adds the given figures onto the row for this asset type and inspection type. Columns
            // are read by name rather than position, and when no row matches nothing changes.
            Result result = Result.Success;
            // retrieve the stored properties
            object[] oKeys = new object[] { oPIT.AssetType.ComponentTypeCode, 
                                            sInspType };
            
            DataRow dtRow = dt.Rows.Find(oKeys);
            if (dtRow != null)
            {
                // retrieve the stored properties
                double dPUnit = Converter.CastToDouble(dtRow["gcPlannedUnits"]);
                decimal dPCost = decimal.Parse(dtRow["gcPlannedCost"].ToString());
                double dAUnit = Converter.CastToDouble(dtRow["gcActualUnits"]);
                decimal dACost = decimal.Parse(dtRow["gcActualCost"].ToString());

                // recalculate the totals
                dPUnit += plannedUnits;
                // Example: a row with planned cost 300 receiving -120 from a removed plan becomes
                // 180; units change the same way.
                dPCost += plannedCost;
                dAUnit += actualUnits;
                dACost += actualCost;

                // update the datatable                                                
                dtRow["gcPlannedUnits"] = dPUnit;
                dtRow["gcPlannedCost"] = dPCost;
                dtRow["gcActualUnits"] = dAUnit;
                dtRow["gcActualCost"] = dACost;
            }

            return result;
        }

        /// <summary>
        /// Returns Inspection Type from _AIT
        /// </summary>
        /// <param name="oPIT"></param>
        /// <returns></returns>
        public Result GetInspectionTypeStr(IPlanInspectionType oPIT, out string sInspectionType)
        {
            // Finds the inspection type component for the asset type through a moniker from
            // BaseClassUtil, loads it by InspectionTypeKey and returns its InspectionType text.
            Result result = Result.Success;
            // Starts empty, so a null moniker, a missing component or a failed load leaves it
            // empty, while the Result carries any load error.
            sInspectionType = "";

            string sMonikerName = BaseClassUtil.GetAssetInspectionTypeTableMoniker(oPIT.AssetType.AssetType, "S");

            if (sMonikerName != null)
            {
                IComponent oInspType = NewComponent(sMonikerName);
                if (oInspType != null)
                {
                    result += oInspType.SetProperty("InspectionTypeKey", oPIT.InspectionTypeKey);
                    result += oInspType.Load();
                    if (result.IsSuccess)
                    {
                        sInspectionType = Converter.CastToString(oInspType.GetProperty("InspectionType"));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Passes the inspection type key straight to the group inspection popup together with the
        /// group key, without loading the inspection type first. A null key does nothing.
        /// </summary>
        public Result OpenInspectionMonthly(object iPlanInspectionTypeKey)
        {
            Result result = Result.Success;

            int iPlanGroupKey = 1;

            IPlanGroup oPlanGroup = (IPlanGroup)CompList.GetByID(m_BO_PlanGroup);
            if (oPlanGroup != null)
            {
                iPlanGroupKey = oPlanGroup.PlanGroupKey;
            }

            if (iPlanInspectionTypeKey != null)
            {
                result += CallChildApplet("Welririx.WorkManagement.GroupInspectionPopupApplet", null, Converter.CastToInt(iPlanInspectionTypeKey), iPlanGroupKey);
            }

            return result;
        }

        #endregion Inspection Tab Methods

        #region Graph Methods

        /// <summary>
        /// Graphs the activity tab's rows. With no rows nothing happens. With more than one row,
        /// each row becomes a six-item text list (activity, planned units, actual units, planned
        /// cost, actual cost, unit of work) for the graph applet, flagged false with the title
        /// "Plan To Date". With exactly one row, that activity type's monthly graph is drawn
        /// instead.
        /// </summary>
        public Result GraphAllActivities()
        {
            Result result = Result.Success;

            if (m_dtActivities.Rows.Count > 0)
            {
                if (m_dtActivities.Rows.Count > 1)
                {
                    // call the resource graph applet
                    ArrayList alGraphTypes = new ArrayList();
                    foreach (DataRow dtRow in m_dtActivities.Rows)
                    {
                        ArrayList alRow = new ArrayList();
                        alRow.Add(dtRow["gcActivity"].ToString());
                        alRow.Add(dtRow["gcPlannedUnits"].ToString());
                        alRow.Add(dtRow["gcActualUnits"].ToString());
                        alRow.Add(dtRow["gcPlannedCost"].ToString());
                        alRow.Add(dtRow["gcActualCost"].ToString());
                        alRow.Add(dtRow["gcUOW"].ToString());

                        alGraphTypes.Add(alRow);
                    }
                    result += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet", null, alGraphTypes, false, "Plan To Date");
                }
                else
                {
                    string sPATKey = m_dtActivities.Rows[0]["gcPlanActivityTypeKey"].ToString();
                    int iPATKey = Converter.CastToInt(sPATKey);
                    // A key that converts to 0 or less skips the graph.
                    if (iPATKey > 0)
                    {
                        result += GraphSingleActivity(iPATKey);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Works like GraphAllActivities but reads the rows selected in the posted grid state; with
        /// no state or no selection nothing happens.
        /// </summary>
        public Result GraphSelectedActivities()
        {
            Result result = Result.Success;

            GridState gsActivities = (GridState)GetControlValueContaining("gdActivities");

            if ((gsActivities != null) && (gsActivities.SelectedRows.Count > 0))
            {
                if (gsActivities.SelectedRows.Count > 1)
                {
                    // call the graph applet
                    ArrayList alGraphTypes = new ArrayList();
                    foreach (GridState.GridRow oRow in gsActivities.SelectedRows)
                    {
                        ArrayList alRow = new ArrayList();
                        alRow.Add(oRow.Cells["gcActivity"].Value.ToString());
                        alRow.Add(oRow.Cells["gcPlannedUnits"].Value.ToString());
                        alRow.Add(oRow.Cells["gcActualUnits"].Value.ToString());
                        alRow.Add(oRow.Cells["gcPlannedCost"].Value.ToString());
                        alRow.Add(oRow.Cells["gcActualCost"].Value.ToString());
                        alRow.Add(oRow.Cells["gcUOW"].Value.ToString());

                        alGraphTypes.Add(alRow);
                    }
                    result += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet", null, alGraphTypes, false, "Plan To Date");
                }
                else
                {
                    // A single selected row graphs its activity type by month; unlike
                    // GraphAllActivities, the key is not checked for being positive.
                    int iPATKey = Converter.CastToInt(gsActivities.SelectedRows[0].Cells["gcPlanActivityTypeKey"].Value);
                    result += GraphSingleActivity(iPATKey);
                }
            }
            return result;
        }

        /// <summary>
        /// Sends a "Plan To Date" summary entry followed by one entry per past month for one
        /// activity type to the graph applet. The summary comes from the merged table row; the
        /// monthly entries come from this activity type's own plan.
        /// </summary>
        public Result GraphSingleActivity(int iPATKey)
        {
            Result result = Result.Success;

            IPlanActivityType oPAT = (IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");

            if (oPAT != null)
            {
                oPAT.PlanActivityTypeKey = iPATKey;
                result += oPAT.Load();
                // A failed load or no data sends nothing to the graph applet.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    ArrayList alGraphTypes = new ArrayList();

                    ArrayList alRow = new ArrayList();
                    DataRow oDataRow;

                    // The row is found by activity type key; when none matches, only monthly
                    // entries are sent and the unit of work stays empty.
                    result += ResourcePlannerUtils.GetRowFromDataTable(m_dtActivities, iPATKey, out oDataRow);

                    string sUnitOfWork = "";
                    if (oDataRow != null)
                    {
                        sUnitOfWork = oDataRow["gcUOW"].ToString();

                        alRow.Add("Plan To Date");
                        alRow.Add(oDataRow["gcPlannedUnits"].ToString());
                        alRow.Add(oDataRow["gcActualUnits"].ToString());
                        alRow.Add(oDataRow["gcPlannedCost"].ToString());
                        alRow.Add(oDataRow["gcActualCost"].ToString());
                        alRow.Add(sUnitOfWork);

                        alGraphTypes.Add(alRow);
                    }

                    // gets all the monthly activities details
                    result += oPAT.PlanActivities.SetOrderBy("PlanActivityDate", OrderByDirection.Ascending);

                    result += oPAT.PlanActivities.Load();

                    decimal dAPC;
                    double dAU;

                    // If the plan's from date is less the activity date but still within same month
                    // Then the activity details for that activity should start from the plan's from date 
                    DateTime dtPlanFrom = oPAT.PlanKey.FromDate;
                    DateTime dtPlanTo = oPAT.PlanKey.ToDate;

                    DateTime dtActivityFrom;
                    DateTime dtActivityTo;

                    decimal dPlannedCost;
                    decimal dPUC;
                    foreach (IPlanActivity oPAAct in oPAT.PlanActivities)
                    {
                        alRow = new ArrayList();
                        // only display the activities which do not occur in the future
                        if (oPAAct.PlanActivityDate < ServerApplication.GetDateNow())
                        {
                            // Each record covers one month from its date: a record on the 1st of a
                            // 30-day month covers the 1st through the 30th, and one on the 15th
                            // runs to the 14th of the next month.
                            dtActivityFrom = oPAAct.PlanActivityDate;
                            dtActivityTo = dtActivityFrom.AddMonths(1).AddDays(-1);

                            // If the activity details are entered that may start from the previous month
                            // and end within the last month of the plan, the date range should be reset
                            // so that not to fetch units before the plan "FromDate" and after "ToDate"
                            if (dtActivityFrom < dtPlanFrom)
                            {
                              // Clipping to the plan bounds keeps units dated before the plan's
                              // start or after its end out of the first and last months.
                              dtActivityFrom = dtPlanFrom;
                            }

                            if (dtActivityTo > dtPlanTo)
                            {
                                dtActivityTo = dtPlanTo;
                            }

                            // find the actual values
                            ResourcePlannerUtils.FindActualValuesByActivity(oPAT.Activity.ActivityDefinitionKey,
                                                                            oPAT.PlanKey.PlanKey,
                                                                            dtActivityFrom,
                                                                            dtActivityTo,
                                                                            out dAPC,
                                                                            out dAU,
                                                                            CurrentUser.GetProvider());
                            
                            // Monthly entries carry units and costs as numbers, while the summary
                            // entry carries them as text.
                            alRow.Add(oPAAct.PlanActivityDate.ToShortDateString());
                            alRow.Add(oPAAct.PlannedUnits);
                            alRow.Add(dAU);

                            // Committed plans show the stored monthly planned cost; otherwise this
                            // month's planned units are priced at the current unit cost.
                            if (oPAT.PlanKey.CommittedDate > NullDefault.DateTimeDefault)
                            {
                                alRow.Add(oPAAct.PlannedCost);
                            }
                            else
                            {
                                dPUC = new decimal(0);
                                dPlannedCost = new decimal(0);

                                result += ResourcePlannerUtils.CalculateCostPerUnit(oPAT.Activity, out dPUC);
                                // For uncommitted plans, each month shows the cost of that
                                // month's own planned units.
                                dPlannedCost = dPUC * decimal.Parse(oPAAct.PlannedUnits.ToString());

                                alRow.Add(dPlannedCost);
                            }
                            alRow.Add(dAPC);
                            alRow.Add(sUnitOfWork);
                            alGraphTypes.Add(alRow);
                        }
                    }
                    // true flags a monthly series, and the activity code becomes the graph title.
                    result += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet", null, alGraphTypes, true, oPAT.Activity.ActivityCode);
                }
            }
            return result;
        }

        /// <summary>
        /// Works like GraphAllActivities for inspection rows: a list per row when there are
        /// several, the monthly graph when there is exactly one, nothing when there are none.
        /// </summary>
        public Result GraphAllInspections()
        {
            Result result = Result.Success;

            if (m_dtInspections.Rows.Count > 0)
            {
                if (m_dtInspections.Rows.Count > 1)
                {
                    // call the resource graph applet
                    ArrayList alGraphTypes = new ArrayList();
                    foreach (DataRow dtRow in m_dtInspections.Rows)
                    {
                        ArrayList alRow = new ArrayList();
                        alRow.Add(dtRow["gcInspectionType"].ToString());
                        alRow.Add(dtRow["gcPlannedUnits"].ToString());
                        alRow.Add(dtRow["gcActualUnits"].ToString());
                        alRow.Add(dtRow["gcPlannedCost"].ToString());
                        alRow.Add(dtRow["gcActualCost"].ToString());
                        alRow.Add(dtRow["gcUnitOfWork"].ToString());

                        alGraphTypes.Add(alRow);
                    }
                    result += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet", null, alGraphTypes, false, "Plan To Date");
                }
                else
                {
                    string sTPITKey = m_dtInspections.Rows[0]["gcPlanInspectionTypeKey"].ToString();
                    int iPITKey = Converter.CastToInt(sTPITKey);
                    if (iPITKey > 0)
                    {
                        result += GraphSingleInspection(iPITKey);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works like GraphSelectedActivities for the inspection grid, but a single selected row is
        /// graphed only when its key is above 0.
        /// </summary>
        public Result GraphSelectedInspections()
        {
            Result result = Result.Success;

            GridState gsInspections = (GridState)GetControlValueContaining("gdInspections");

            if ((gsInspections != null) && (gsInspections.SelectedRows.Count > 0))
            {
                if (gsInspections.SelectedRows.Count > 1)
                {
                    // call the graph applet
                    ArrayList alGraphTypes = new ArrayList();
                    foreach (GridState.GridRow oRow in gsInspections.SelectedRows)
                    {
                        ArrayList alRow = new ArrayList();
                        alRow.Add(oRow.Cells["gcInspectionType"].Value.ToString());
                        alRow.Add(oRow.Cells["gcPlannedUnits"].Value.ToString());
                        alRow.Add(oRow.Cells["gcActualUnits"].Value.ToString());
                        alRow.Add(oRow.Cells["gcPlannedCost"].Value.ToString());
                        alRow.Add(oRow.Cells["gcActualCost"].Value.ToString());
                        alRow.Add(oRow.Cells["gcUnitOfWork"].Value.ToString());
                        alGraphTypes.Add(alRow);
                    }
                    result += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet", null, alGraphTypes, false, "Plan To Date");
                }
                else
                {
                    string sPITKey = gsInspections.SelectedRows[0].Cells["gcPlanInspectionTypeKey"].Value.ToString();
                    int iPITKey = Converter.CastToInt(sPITKey);
                    if (iPITKey > 0)
                    {
                        result += GraphSingleInspection(iPITKey);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works like GraphSingleActivity for one inspection type, using monthly planned
        /// quantities. The graph title is the inspection type text from the table row, which stays
        /// empty when no row matches.
        /// </summary>
        public Result GraphSingleInspection(int iPITKey)
        {
            Result result = Result.Success;

            IPlanInspectionType oPIT = (IPlanInspectionType)NewComponent("Welririx.Planning.PlanInspectionType");
            if (oPIT != null)
            {
                oPIT.PlanInspectionTypeKey = iPITKey;
                result += oPIT.Load();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    ArrayList alGraphTypes = new ArrayList();
                    ArrayList alRow = new ArrayList();
                    DataRow oDataRow;

                    result += ResourcePlannerUtils.GetRowFromDataTable(m_dtInspections, iPITKey, out oDataRow);

                    string sUnitOfWork = "";
                    string sInspectionType = "";
                    if (oDataRow != null)
                    {
                        sUnitOfWork = oDataRow["gcUnitOfWork"].ToString();
                        sInspectionType = oDataRow["gcInspectionType"].ToString();

                        alRow.Add("Plan To Date");
                        alRow.Add(oDataRow["gcPlannedUnits"].ToString());
                        alRow.Add(oDataRow["gcActualUnits"].ToString());
                        alRow.Add(oDataRow["gcPlannedCost"].ToString());
                        alRow.Add(oDataRow["gcActualCost"].ToString());
                        alRow.Add(sUnitOfWork);
                        alGraphTypes.Add(alRow);
                    }

                    // gets all the monthly inspection details
                    result += oPIT.PlanInspections.SetOrderBy("PlanInspectionDate", OrderByDirection.Ascending);
                    // The monthly inspection records are loaded in ascending date order after the
                    // sort is set.
                    result += oPIT.PlanInspections.Load();

                    decimal dPAC;
                    double dPAU;

                    // If the plan's from date is less the inspection date but still within same month
                    // Then the inspection details for that inspection should start from the plan's from date 
                    DateTime dtPlanFrom = oPIT.PlanKey.FromDate;
                    DateTime dtPlanTo = oPIT.PlanKey.ToDate;

                    DateTime dtInspectionFrom;
                    DateTime dtInspectionTo;

                    decimal dPlannedCost;
                    decimal dPUC;
                    foreach (IPlanInspection oPAInsp in oPIT.PlanInspections)
                    {
                        alRow = new ArrayList();

                        // only display the inspections which do not occur in the future
                        if (oPAInsp.PlanInspectionDate < ServerApplication.GetDateNow())
                        {
                            dtInspectionFrom = oPAInsp.PlanInspectionDate;
                            // The same one-month window as for activities, clipped below to the
                            // plan's from and to dates.
                            dtInspectionTo = dtInspectionFrom.AddMonths(1).AddDays(-1);

                            // If the inspection details are entered that may start from the previous month
                            // and end within the last month of the plan, the date range should be reset
                            // so that not to fetch units before the plan "FromDate" and after "ToDate"
                            if (dtInspectionFrom < dtPlanFrom)
                            {
                                dtInspectionFrom = dtPlanFrom;
                            }

                            if (dtInspectionTo > dtPlanTo)
                            {
                                dtInspectionTo = dtPlanTo;
                            }

                            // find the actual values
                            ResourcePlannerUtils.FindActualValuesByInspection(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey,
                                                                                       oPIT.PlanKey.PlanKey,
                                                                                       dtInspectionFrom,
                                                                                       dtInspectionTo,
                                                                                       out dPAC,
                                                                                       out dPAU,
                                                                                       CurrentUser.GetProvider(),
                                                                                       CurrentUser);

                            alRow.Add(oPAInsp.PlanInspectionDate.ToShortDateString());
                            alRow.Add(oPAInsp.PlannedQuantity);
                            alRow.Add(dPAU);
                            // Committed plans show the stored monthly cost; otherwise the month's
                            // planned quantity is priced by the unit cost below.
                            if (oPIT.PlanKey.CommittedDate > NullDefault.DateTimeDefault)
                            {
                                alRow.Add(oPAInsp.PlannedCost);
                            }
                            else
                            {
                                dPUC = new decimal(0);
                                dPlannedCost = new decimal(0);

                                result += ResourcePlannerUtils.CalculateCostPerUnit(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey,
                                                                                    out dPUC,CurrentUser.GetProvider());
                                // For uncommitted plans, each month shows that month's
                                // planned quantity times the unit cost.
                                dPlannedCost = decimal.Parse(oPAInsp.PlannedQuantity.ToString()) * dPUC;

                                alRow.Add(dPlannedCost);
                            }
                            alRow.Add(dPAC);
                            alRow.Add(sUnitOfWork);
                            alGraphTypes.Add(alRow);
                        }
                    }
                    // true flags a monthly series titled with the inspection type text.
                    result += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet", null, alGraphTypes, true, sInspectionType);
                }
            }
            return result;
        }

        #endregion Graph Methods

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Each read increments the counter and returns the new value, so no two reads return the
        /// same number while the state is kept. Because the counter is never reset here, even
        /// inspecting the property changes it.
        /// </summary>
        public int iUniqueKey
        {
            get 
            {
                this.m_iUniqueKey += 1;

                return m_iUniqueKey;
            }

        }

        #endregion Public Methods

        #endregion Processes
    }
}
