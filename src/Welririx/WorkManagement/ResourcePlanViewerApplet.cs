/*
 * Runs the viewer page for one resource plan. It loads the plan, fills activity, inspection and
 * resource grids with planned and actual figures, and writes user edits straight to the planning
 * tables. Many actions first show a question box or child popup and finish in a callback, so the
 * chosen key and the entered number are parked in fields that SaveStateSettings and
 * RetrieveStateSettings carry across requests. Activity and inspection rows are cached in two
 * DataTables, some of whose columns are addressed by position, and four cost fields feed the total
 * boxes. While the plan is committed, the edit handlers show a warning instead of changing data.
 */
using System;
using Welririx.Core;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Page applet over a single plan component that is registered in CompList under m_BO_Plan.
    /// Many methods fetch that component with CompList.GetByID. Most database writes wrap one
    /// Update, Add or Delete in a named BeginTransaction/CommitTransaction/RollBackTransaction
    /// sequence chosen by the accumulated Result.
    /// </summary>
    public class ResourcePlanViewerApplet : Welririx.UI.Web.InfoViewerApplet
    {
        public ResourcePlanViewerApplet()
        { }

        /// <summary>
        /// Component ID for the plan. SetDefaultValues registers the plan component under it,
        /// InitView passes it to InitInfoViewer, and later code looks the component up by it, so
        /// all three must use the same string.
        /// </summary>
        private const string m_BO_Plan = "ResourcePlan";

        /// <summary>
        /// Key of the plan being shown. InitView sets it only when it is handed an int. It is used
        /// to load the plan, to filter lookups in FindDuplicate, AddToPlan and ResetResourceNeeds,
        /// and to seed the child popups.
        /// </summary>
        protected int m_PlanKey;
        /// <summary>
        /// Activity type chosen by the last grid edit or monthly popup. UpdateActivityType and
        /// OpenActivityMonthly set it, and ReturnFromUpdateActivityType or
        /// ReturnFromMonthlyActivityType read it on a later request, which is why it is kept in
        /// page state.
        /// </summary>
        private int m_PlanActivityTypeKey;
        /// <summary>
        /// Inspection type chosen by UpdateInspectionType or OpenInspectionMonthly. It is read back
        /// by ReturnFromUpdateInspectionType and ReturnFromMonthlyInspection on the request that
        /// carries the answer.
        /// </summary>
        private int m_PlanInspectionTypeKey;
        /// <summary>
        /// Resource type taken from the edited resource row by UpdateTotalAvailable and read by
        /// UpdateResourceType after the Yes/No answer. A value of 0 or 1 makes that callback skip
        /// the update.
        /// </summary>
        private int m_PlanResourceTypeKey;

        /// <summary>
        /// Running cost totals that RefreshTotalCosts shows. The planned figures are rebuilt by
        /// InitializeActivityInfo and InitializeInspectionInfo and adjusted by the monthly popup
        /// callbacks. The actual figures are summed from the ResourcePlannerUtils actual-value
        /// lookups.
        /// </summary>
        private decimal m_PlannedActivityCost;
        private decimal m_PlannedInspectionCost;
        private decimal m_ActualActivityCost;
        private decimal m_ActualInspectionCost;

        /// <summary>
        /// Cached activity rows with columns 0 key, 1 activity code, 2 planned units, 3 actual
        /// units, 4 unit of work, 5 planned cost, 6 actual cost and 7 planned cost per unit.
        /// UpdateDataTable calls pass these positions as bare numbers, so the column order created
        /// in InitializeActivityInfo must not change.
        /// </summary>
        private System.Data.DataTable m_dt_Activities;
        /// <summary>
        /// Cached inspection rows with columns 0 key, 1 asset type, 2 inspection type, 3 planned
        /// units, 4 actual units, 5 unit of work, 6 planned cost, 7 actual cost and 8 cost per
        /// unit. ReturnFromUpdateInspectionType and ReturnFromMonthlyInspection write positions 3
        /// and 6 by number.
        /// </summary>
        private System.Data.DataTable m_dt_Inspections;

        /// <summary>
        /// True once the plan has a committed date. The edit handlers check it and show the
        /// PlanCommitted warning instead of changing data. InitializeActivityInfo and the
        /// single-item graphs switch to stored planned costs while it is set.
        /// </summary>
        bool m_bCommitted;
        /// <summary>
        /// Number the user typed into a grid row before the confirmation box. The activity,
        /// inspection and resource update prompts share it, and each prompt resets it to 0 before
        /// reading its row.
        /// </summary>
        private double m_dUserInput;

        /// <summary>
        /// Page that InitView opens, built on the base PagePath.
        /// </summary>
        protected override string PageUrl { get { return base.PagePath + "/ResourcePlanner/ResourcePlanViewer.aspx"; } }

        /// <summary>
        /// Restores the fields after a postback. Each key must match the one used in
        /// SaveStateSettings exactly, including case ("M_PLANKEY" next to "m_planActivityTypeKey").
        /// The direct casts also require the stored value to have exactly the field's type, for
        /// example a boxed decimal for the cost fields.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result res = base.RetrieveStateSettings();
            this.m_PlanKey = (int)GetStateValue("M_PLANKEY");
            this.m_PlannedActivityCost = (decimal)GetStateValue("m_plannedActivityCost");
            this.m_PlannedInspectionCost = (decimal)GetStateValue("m_plannedInspectionCost");
            this.m_bCommitted = (bool)GetStateValue("m_bCommitted");
            // The two DataTables come back from state, so rows built on an earlier request are
            // still available without a database rebuild.
            this.m_dt_Activities = (System.Data.DataTable)GetStateValue("m_dt_Activities");
            this.m_PlanActivityTypeKey = (int)GetStateValue("m_planActivityTypeKey");
            this.m_ActualActivityCost = (decimal)GetStateValue("m_actualActivityCost");
            this.m_ActualInspectionCost = (decimal)GetStateValue("m_actualInspectionCost");
            this.m_dt_Inspections = (System.Data.DataTable)GetStateValue("m_dt_Inspections");
            this.m_PlanInspectionTypeKey = (int)GetStateValue("m_PlanInspectionTypeKey");
            this.m_dUserInput = (double)GetStateValue("m_dUserInput");
            this.m_PlanResourceTypeKey = (int)GetStateValue("m_PlanResourceTypeKey");
            return res;
        }

        /// <summary>
        /// Writes every field except the m_BO_Plan constant to page state under its key. Order does
        /// not matter because values are read back by key. A field added here also needs a matching
        /// line in RetrieveStateSettings and CleanUpStateSettings.
        /// </summary>
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
            SaveStateValue("M_PLANKEY", m_PlanKey);
            SaveStateValue("m_plannedActivityCost", m_PlannedActivityCost);
            SaveStateValue("m_plannedInspectionCost", m_PlannedInspectionCost);
            SaveStateValue("m_bCommitted", m_bCommitted);
            SaveStateValue("m_dt_Activities", m_dt_Activities);
            SaveStateValue("m_planActivityTypeKey", m_PlanActivityTypeKey);
            SaveStateValue("m_actualInspectionCost", m_ActualInspectionCost);
            SaveStateValue("m_actualActivityCost", m_ActualActivityCost);
            SaveStateValue("m_dt_Inspections", m_dt_Inspections);
            SaveStateValue("m_PlanInspectionTypeKey", m_PlanInspectionTypeKey);
            SaveStateValue("m_dUserInput", m_dUserInput);
            SaveStateValue("m_PlanResourceTypeKey", m_PlanResourceTypeKey);
        }

        /// <summary>
        /// Removes the same keys from page state, so nothing stored by SaveStateSettings is left
        /// behind when the applet ends.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("M_PLANKEY");
            ClearStateValue("m_plannedActivityCost");
            ClearStateValue("m_plannedInspectionCost");
            ClearStateValue("m_bCommitted");
            ClearStateValue("m_dt_Activities");
            ClearStateValue("m_planActivityTypeKey");
            ClearStateValue("m_actualInspectionCost");
            ClearStateValue("m_actualActivityCost");
            ClearStateValue("m_dt_Inspections");
            ClearStateValue("m_PlanInspectionTypeKey");
            ClearStateValue("m_dUserInput");
            ClearStateValue("m_PlanResourceTypeKey");
        }

        /// <summary>
        /// Registers the plan business component under m_BO_Plan, but only when the base defaults
        /// succeeded. The list is cleared first, so the plan is its only entry at this point.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;
            res = base.SetDefaultValues();

            if (res.IsSuccess)
            {
                // Clearing first means a repeated call does not register the plan component twice.
                res += CompList.Clear();
                CompList.Add("Welririx.Planning.Plan", m_BO_Plan);
            }
            return res;
        }

        /// <summary>
        /// Entry point that receives the plan key. The info viewer is initialised against the plan
        /// component, the key is kept only if it is an int, and then the page window is opened.
        /// </summary>
        public override Result InitView(Object key)
        {
            Result res = Result.Success;
            res += InitInfoViewer(key, m_BO_Plan);
            // A key of any other type leaves m_PlanKey unchanged rather than failing.
            if (key is int)
            {
                m_PlanKey = (int)key;
            }
            res += OpenWindow(PageUrl, 925, 461);

            return res;
        }

        /// <summary>
        /// Loads the plan for m_PlanKey and derives m_bCommitted from its CommittedDate: any value
        /// other than NullDefault.DateTimeDefault counts as committed. It then fills the date range
        /// and code boxes, recalculates resource needs and shows the cost totals.
        /// </summary>
        protected override Result InitialLoad(string id)
        {
            Result res = Result.Success;
            res += base.InitialLoad(id);
            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);

            if (oPlan != null)
            {
                oPlan.PlanKey = m_PlanKey;
                res += oPlan.Load();
                if (res.IsSuccess)
                {
                    // The flag is set to true first and cleared only for the null-default date, so
                    // a failed load leaves the previous value in place.
                    m_bCommitted = true;
                    if (oPlan.CommittedDate == Welririx.Core.Business.NullDefault.DateTimeDefault)
                    {
                        m_bCommitted = false;
                    }
                }
            }

            // Only when id is null are both tables and their cost totals rebuilt from the
            // database; otherwise the tables and totals restored from page state are kept.
            if (id == null)
            {
                res += InitializeActivityInfo();
                res += InitializeInspectionInfo();
            }

            // The plan dates go into the first two text boxes of the search range control, in
            // short date format.
            Welririx.UI.Web.Controls.SearchRange oSR = (Welririx.UI.Web.Controls.SearchRange)FindControl("srPlanDate");
            if (oSR != null)
            {
                ((System.Web.UI.WebControls.TextBox)oSR.Items[0]).Text = oPlan.FromDate.ToShortDateString();
                ((System.Web.UI.WebControls.TextBox)oSR.Items[1]).Text = oPlan.ToDate.ToShortDateString();
            }
            Welririx.UI.Web.Controls.EditBox oEB = (Welririx.UI.Web.Controls.EditBox)FindControl("ebPlanCode");
            if (oEB != null)
            {
                ((System.Web.UI.WebControls.TextBox)oEB).Text = oPlan.Code;
            }
            // Needs are recalculated on each InitialLoad before the totals are shown, so the
            // stored resource needs match the current activity and inspection units.
            res += RecalculateAllResourceNeeds();
            res += RefreshTotalCosts();
            return res;
        }

        /// <summary>
        /// Tab switch handler. keys[0] names the tab to fill with the inspections control, after
        /// which the inspection table is rebuilt from the database and bound.
        /// </summary>
        public Result RuleSwp_Inspections(params Object[] keys)
        {
            Result res = Result.Success;
            res += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ResourcePlanner/PlanInspections.ascx");
            res += RefreshInspectionInfo(true);
            return res;
        }

        /// <summary>
        /// Tab switch handler for activities. It fills the tab named by keys[0] and rebuilds and
        /// binds the activity table.
        /// </summary>
        public Result RuleSwp_Activities(params Object[] keys)
        {
            Result res = Result.Success;
            res += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ResourcePlanner/PlanActivities.ascx");
            res += RefreshActivityInfo(true);
            return res;
        }

        /// <summary>
        /// Tab switch handler for resources. It fills the tab named by keys[0] and reloads the
        /// resource grid from the plan, which has no cached table.
        /// </summary>
        public Result RuleSwp_Resources(params Object[] keys)
        {
            Result res = Result.Success;
            res += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ResourcePlanner/PlanResources.ascx");
            res += RefreshResourceInfo();
            return res;
        }

        /// <summary>
        /// Opens the commit popup with the plan key. The popup's return values come back to
        /// CommitPlan.
        /// </summary>
        public Result PopupCommitPlan()
        {
            Result res = Result.Success;
            res += CallChildApplet("Welririx.WorkManagement.PlanCommitPopupApplet", new Welririx.UI.Web.Events.EventDelegate(CommitPlan), new Object[] { m_PlanKey });
            return res;
        }

        /// <summary>
        /// Clears the committed state. The flag is dropped first, then the plan is reloaded, its
        /// CommittedDate is reset to NullDefault.DateTimeDefault and saved in one transaction.
        /// Planned costs written by CommitPlan stay in the records; only the date changes.
        /// </summary>
        public Result UnCommitPlan()
        {
            Result res = Result.Success;
            m_bCommitted = false;
            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                oPlan.PlanKey = m_PlanKey;
                res += oPlan.Load();
                oPlan.CommittedDate = Welririx.Core.Business.NullDefault.DateTimeDefault;
                res += oPlan.BeginTransaction("SP_UPDT_UNCOMMIT");
                if (res.IsSuccess)
                {
                    res += oPlan.Update();
                    if (res.IsSuccess)
                    {
                        res += oPlan.CommitTransaction("SP_UPDT_UNCOMMIT");
                    }
                    else
                    {
                        res += oPlan.RollBackTransaction("SP_UPDT_UNCOMMIT");
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Callback of the commit popup. return_vals[0] is read as the commit date; a null-default
        /// date or an already committed plan leaves everything unchanged. Otherwise monthly and
        /// total planned costs are written into the activity and inspection records, needs are
        /// recalculated, and only then is the date stored on the plan, so the stored costs exist
        /// before the plan reads as committed.
        /// </summary>
        public Result CommitPlan(params Object[] return_vals)
        {
            Result res = Result.Success;

            if (return_vals.Length > 0)
            {
                // DateTime.Parse throws on text that is not a date, so the popup must return a
                // parsable value in position 0.
                DateTime dtReturn = DateTime.Parse(return_vals[0].ToString());
                if ((dtReturn != Welririx.Core.Business.NullDefault.DateTimeDefault)
                    && (!m_bCommitted))
                {
                    m_bCommitted = true;
                    res += SavePlannedActivityCosts();
                    res += SavePlannedInspectionCosts();
                    // Needs are rebuilt after the cost saves, using the same units the costs were
                    // computed from.
                    res += RecalculateAllResourceNeeds();

                    Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
                    if (oPlan != null)
                    {
                        // The plan component already holds the loaded plan, so only the date
                        // changes before Update.
                        oPlan.CommittedDate = dtReturn;
                        res += oPlan.BeginTransaction("SP_UPDT_COMMITDATE");
                        if (res.IsSuccess)
                        {
                            res += oPlan.Update();
                            if (res.IsSuccess)
                            {
                                res += oPlan.CommitTransaction("SP_UPDT_COMMITDATE");
                            }
                            else
                            {
                                res += oPlan.RollBackTransaction("SP_UPDT_COMMITDATE");
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Writes activity costs at commit time. For each activity type the cost per unit is
        /// fetched once. Each monthly record gets units × cost and is saved in its own transaction,
        /// and the type then gets the summed units and their cost. Example: months of 3, 4 and 5
        /// units at 10 per unit are saved as 30, 40 and 50, and the type as 12 units costing 120.
        /// </summary>
        private Result SavePlannedActivityCosts()
        {
            Result res = Result.Success;
            double dUnits;
            decimal dCostPerUnit;
            double dTotUnits = 0;

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                res += oPlan.PlanActivityTypes.Load();
                foreach (Welririx.Planning.IPlanActivityType oPAT in oPlan.PlanActivityTypes)
                {
                    res += ResourcePlannerUtils.CalculateCostPerUnit(oPAT.Activity, out dCostPerUnit);
                    // The unit total restarts for each type so that one type's months are not
                    // added into the next.
                    dTotUnits = 0;
                    foreach (Welririx.Planning.IPlanActivity oPA in oPAT.PlanActivities)
                    {
                        dUnits = oPA.PlannedUnits;
                        // decimal.Parse(double.ToString()) converts the double units to decimal
                        // through text, so 2.5 units at 10 per unit gives 25.
                        oPA.PlannedCost = decimal.Parse(dUnits.ToString()) * dCostPerUnit;
                        dTotUnits += dUnits;
                        res += oPA.BeginTransaction("SP_UPDT_PLANCOSTS");
                        if (res.IsSuccess)
                        {
                            res += oPA.Update();
                            if (res.IsSuccess)
                            {
                                res += oPA.CommitTransaction("SP_UPDT_PLANCOSTS");
                            }
                            else
                            {
                                res += oPA.RollBackTransaction("SP_UPDT_PLANCOSTS");
                            }
                        }
                    }
                    oPAT.PlannedUnits = dTotUnits;
                    oPAT.PlannedCost = decimal.Parse(dTotUnits.ToString()) * dCostPerUnit;
                    // The type's unit of work is refreshed from the activity's average daily
                    // production unit at the same time.
                    oPAT.UnitOfWork = oPAT.Activity.AverageDailyProductionUnit.Code;
                    res += oPAT.BeginTransaction("SP_UPDT_PLANCOSTS");
                    if (res.IsSuccess)
                    {
                        res += oPAT.Update();
                        if (res.IsSuccess)
                        {
                            res += oPAT.CommitTransaction("SP_UPDT_PLANCOSTS");
                        }
                        else
                        {
                            res += oPAT.RollBackTransaction("SP_UPDT_PLANCOSTS");
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Looks up an inspection's unit of work. The asset type selects a table moniker, a
        /// component of that kind is loaded by inspection type key, and its UnitOfWork property is
        /// returned. UOW stays empty when there is no moniker or component or the load fails.
        /// </summary>
        private Result GetInspectionUOW(int iAssetType, int iInspType, out string UOW)
        {
            Result res = Result.Success;
            string TableMoniker = Welririx.AssetManagement.BaseClassUtil.GetAssetInspectionTypeTableMoniker(iAssetType, "S");
            UOW = "";
            if (TableMoniker != null)
            {
                Welririx.Core.Business.IComponent component = NewComponent(TableMoniker);
                if (component != null)
                {
                    res += component.SetProperty("InspectionTypeKey", iInspType);
                    res += component.Load();
                    if (res.IsSuccess)
                    {
                        UOW = Welririx.Core.Converter.CastToString(component.GetProperty("UnitOfWork"));
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Inspection counterpart of SavePlannedActivityCosts. Cost per unit and unit of work are
        /// fetched per inspection type. Each monthly PlannedQuantity is costed and saved, and the
        /// type receives the total units, the total cost and the fetched unit of work.
        /// </summary>
        private Result SavePlannedInspectionCosts()
        {
            Result res = Result.Success;
            double dUnits;
            decimal dCostPerUnit;
            double dTotUnits = 0;
            string UOW;

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                res += oPlan.PlanInspectionTypes.Load();
                foreach (Welririx.Planning.IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
                {
                    // Cost per unit for inspections depends on both asset type and inspection
                    // type, and it is read through the user's provider.
                    res += ResourcePlannerUtils.CalculateCostPerUnit(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out dCostPerUnit, CurrentUser.GetProvider());
                    dTotUnits = 0;
                    res += GetInspectionUOW(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out UOW);
                    foreach (Welririx.Planning.IPlanInspection oPI in oPIT.PlanInspections)
                    {
                        dUnits = oPI.PlannedQuantity;
                        oPI.PlannedCost = decimal.Parse(dUnits.ToString()) * dCostPerUnit;
                        dTotUnits += dUnits;
                        res += oPI.BeginTransaction("SP_UPDT_PLANCOSTS");
                        if (res.IsSuccess)
                        {
                            res += oPI.Update();
                            if (res.IsSuccess)
                            {
                                res += oPI.CommitTransaction("SP_UPDT_PLANCOSTS");
                            }
                            else
                            {
                                res += oPI.RollBackTransaction("SP_UPDT_PLANCOSTS");
                            }
                        }
                    }
                    oPIT.PlannedUnits = dTotUnits;
                    oPIT.PlannedCost = decimal.Parse(dTotUnits.ToString()) * dCostPerUnit;
                    // The unit of work comes from GetInspectionUOW, not from an activity as in the
                    // activity version.
                    oPIT.UnitOfWork = UOW;
                    res += oPIT.BeginTransaction("SP_UPDT_PLANCOSTS");
                    if (res.IsSuccess)
                    {
                        res += oPIT.Update();
                        if (res.IsSuccess)
                        {
                            res += oPIT.CommitTransaction("SP_UPDT_PLANCOSTS");
                        }
                        else
                        {
                            res += oPIT.RollBackTransaction("SP_UPDT_PLANCOSTS");
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Checks that an activity code exists by loading an ActivityDefinition filtered on
        /// ActivityCode equal to sActCode. The caller reads IsNoDataFound on the returned result.
        /// If the component cannot be created, the result stays Success.
        /// </summary>
        public Result ValidateActivityCode(string sActCode)
        {
            Result res = Result.Success;

            IActivityDefinition oActDefn = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
            if (oActDefn != null)
            {
                Welririx.Core.Data.DBOperativeCollection oDBOpColl = new Welririx.Core.Data.DBOperativeCollection();

                oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID("WorkManagement",
                                                                        "ActivityDefinition.ActivityCode",
                                                                        Welririx.Core.Data.ComparisonOperator.Equal,
                                                                        sActCode));
                res += oActDefn.Load(oDBOpColl);
            }

            return res;
        }

        /// <summary>
        /// Handles a row added to the activities grid, and acts only when exactly one row was
        /// added. While the plan is uncommitted, the code must name an existing activity and must
        /// not already be in this plan before AddPlanActivityType runs; each failure shows a
        /// warning with the code inserted. The grid is then rebound from the table, so a rejected
        /// row does not stay on screen.
        /// </summary>
        public Result AddActivityType()
        {
            Result res = Result.Success;
            Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdActivities");

            if ((oGD != null) && (oGD.AddedRows.Count == 1))
            {
                if (m_bCommitted == false)
                {
                    // Every check reads the activity cell of the single added row.
                    res += ValidateActivityCode(oGD.AddedRows[0].Cells["gcActivity"].Value.ToString());
                    if (res.IsNoDataFound)
                    {
                        string DisplayMessage = "InvalidActivityCode";
                        res += LoadLocalString(ref DisplayMessage, DisplayMessage, new string[] { (oGD.AddedRows[0].Cells["gcActivity"].Value.ToString()) });
                        res += OpenMessageBox(DisplayMessage, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Warning);
                    }
                    else
                    {
                        // Plain assignment: the validation result is replaced, so only the
                        // duplicate lookup decides the next branch.
                        res = FindDuplicate(oGD.AddedRows[0].Cells["gcActivity"].Value.ToString());
                        if (res.IsNoDataFound == false)
                        {
                            string DisplayMessage = "DuplicateRecord";
                            res += LoadLocalString(ref DisplayMessage, DisplayMessage, new string[] { (oGD.AddedRows[0].Cells["gcActivity"].Value.ToString()) });
                            res += OpenMessageBox(DisplayMessage, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Warning);
                        }
                        else
                        {
                            // The planned units cell is converted to an int, so the units handed
                            // on are whole numbers.
                            int iPlannedUnits = Welririx.Core.Converter.CastToInt(oGD.AddedRows[0].Cells["gcPlannedUnits"].Value.ToString());
                            res += AddPlanActivityType(
                                oGD.AddedRows[0].Cells["gcActivity"].Value,
                                iPlannedUnits
                                );
                        }
                    }
                    // Rebuilding from the database also refreshes m_PlannedActivityCost and
                    // m_ActualActivityCost before RefreshTotalCosts runs.
                    res += RefreshActivityInfo(true);
                }
                else
                {
                    // On a committed plan the cached rows are shown unchanged, which removes the
                    // added row from the grid.
                    res += DisplayPlanCommitted();
                    res += RefreshActivityInfo(false);
                }
                res += RefreshTotalCosts();
            }
            return res;
        }

        /// <summary>
        /// Looks for a plan activity type in the current plan (m_PlanKey) whose activity code
        /// equals sActCode. A result without IsNoDataFound means the code is already planned.
        /// </summary>
        public Result FindDuplicate(string sActCode)
        {
            Result res = Result.Success;

            Welririx.Planning.IPlanActivityType oPlanActType = (Welririx.Planning.IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");
            if (oPlanActType != null)
            {
                Welririx.Core.Data.DBOperativeCollection oDBOpColl = new Welririx.Core.Data.DBOperativeCollection();

                oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID("Planning",
                                                                        "PlanActivityType.PlanKey.PlanKey",
                                                                        Welririx.Core.Data.ComparisonOperator.Equal,
                                                                        m_PlanKey));
                oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID("Planning",
                                                                        "PlanActivityType.Activity.ActivityCode",
                                                                        Welririx.Core.Data.ComparisonOperator.Equal,
                                                                        sActCode));
                res += oPlanActType.Load(oDBOpColl);
            }

            return res;
        }

        /// <summary>
        /// Creates a plan activity type and its monthly records. The activity is loaded by code for
        /// its unit of work, and the type is added with zero planned cost. After a successful
        /// commit, its cost per unit and its actual cost and units are looked up and a row is
        /// appended to m_dt_Activities. Only then, and only if the plan component is available, are
        /// the planned units spread across the plan months by AddPlanActivities.
        /// </summary>
        public Result AddPlanActivityType(Object sActivityCode, int iPlannedUnits)
        {
            Result res = Result.Success;
            bool bSuccess = false;
            string ActivityCode = "";
            int iPlanActivityTypeKey = 0;
            decimal dPlannedCostPerUnit = 0;
            string sUnitOfWork = "";
            decimal ActualCost = 0;
            double ActualUnits = 0;

            if (sActivityCode != null)
            {
                ActivityCode = Welririx.Core.Converter.CastToString(sActivityCode);
            }

            Welririx.Planning.IPlanActivityType oPAT = (Welririx.Planning.IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");
            // An empty or null code, or a missing component, skips the insert. bSuccess then stays
            // false and no monthly records are created.
            if ((ActivityCode.Length > 0) && (oPAT != null))
            {
                oPAT.Activity.ActivityCode = ActivityCode;
                res += oPAT.Activity.Load();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    sUnitOfWork = oPAT.Activity.AverageDailyProductionUnit.Code;
                }
                // The type is tied to this plan through the nested PlanKey.PlanKey property.
                oPAT.PlanKey.PlanKey = m_PlanKey;
                oPAT.PlannedCost = 0;
                oPAT.PlannedUnits = iPlannedUnits;
                oPAT.UnitOfWork = sUnitOfWork;
                res += oPAT.BeginTransaction("SP_PLANACTTYPE");
                if (res.IsSuccess)
                {
                    res += oPAT.Add();
                    if (res.IsSuccess)
                    {
                        res += oPAT.CommitTransaction("SP_PLANACTTYPE");
                        // The new key is read after the commit. It becomes the cached row's key
                        // and, through oPAT, the key that AddPlanActivities copies into each
                        // monthly record.
                        iPlanActivityTypeKey = oPAT.PlanActivityTypeKey;

                        res += ResourcePlannerUtils.CalculateCostPerUnit(oPAT.Activity, out dPlannedCostPerUnit);
                        sUnitOfWork = oPAT.Activity.AverageDailyProductionUnit.Code;
                        res += ResourcePlannerUtils.FindActualValuesByActivity(oPAT.Activity.ActivityDefinitionKey,
                            oPAT.PlanKey.PlanKey,
                            oPAT.PlanKey.FromDate,
                            oPAT.PlanKey.ToDate,
                            out ActualCost,
                            out ActualUnits,
                            CurrentUser.UsersDefaultProvider);
                        // Only the actual total is added here; AddActivityType rebuilds both
                        // activity totals right afterwards through RefreshActivityInfo(true).
                        m_ActualActivityCost += ActualCost;
                        // Values follow the m_dt_Activities column order. Planned cost is planned
                        // units × cost per unit, for example 12 units at 7.5 gives 90.
                        m_dt_Activities.Rows.Add(new object[] { 
                            iPlanActivityTypeKey,
                            ActivityCode,
                            iPlannedUnits,
                            ActualUnits,
                            sUnitOfWork,
                            decimal.Parse(iPlannedUnits.ToString()) * dPlannedCostPerUnit,
                            ActualCost,
                            dPlannedCostPerUnit
                       });
                        bSuccess = true;
                    }
                    else
                    {
                        res += oPAT.RollBackTransaction("SP_PLANACTTYPE");
                    }
                }
            }

            // Both dates default to today and are replaced by the plan range only when the plan
            // component is found.
            DateTime dtCurrent, dtEnd;
            dtCurrent = dtEnd = DateTime.Today;

            if (bSuccess)
            {
                bSuccess = false;
                Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
                if (oPlan != null)
                {
                    dtCurrent = oPlan.FromDate;
                    dtEnd = oPlan.ToDate;
                    bSuccess = true;
                }
            }

            if (bSuccess)
            {
                res += AddPlanActivities(dtCurrent, dtEnd, oPAT, iPlannedUnits);
            }
            return res;
        }

        /// <summary>
        /// Adds one PlanActivity per month from dtCurrent up to dtEnd's month and gives each an
        /// equal share of iTotalPlannedUnits. The first loop only counts those months, so the share
        /// is known before any insert; the second loop repeats the same stepping and inserts.
        /// Example: 15 Jan to 10 Mar gives 3 months (15 Feb and 15 Mar pass the tests, 15 Apr does
        /// not), so 90 units become 30 per month for January, February and March.
        /// </summary>
        public Result AddPlanActivities(DateTime dtCurrent, DateTime dtEnd, Welririx.Planning.IPlanActivityType oPAT, int iTotalPlannedUnits)
        {
            Result res = Result.Success;
            DateTime dtCurrentOne;
            bool bMore = true;
            int total_months = 0;
            DateTime dtStart = dtCurrent;

            // A step is kept while it is before dtEnd or falls in dtEnd's month, so an end day
            // earlier in the month than the start day still counts that month.
            while (bMore)
            {
                dtStart = dtStart.AddMonths(1);
                ++total_months;
                bMore = false;
                if (dtStart < dtEnd)
                {
                    bMore = true;
                }
                else if (dtStart.Month == dtEnd.Month)
                {
                    bMore = true;
                }
            }

            bMore = true;

            // Testing res on each pass stops the inserts at the first failed one.
            while (bMore && res.IsSuccess)
            {
                // A copy is normalised so that dtCurrent keeps its day and the stepping below
                // matches the counting loop.
                dtCurrentOne = dtCurrent;
                res += ResourcePlannerUtils.SetDayOfMonthToOne(ref dtCurrentOne);

                Welririx.Planning.IPlanActivity oPA = (Welririx.Planning.IPlanActivity)NewComponent("Welririx.Planning.PlanActivity");
                oPA.PlanActivityDate = dtCurrentOne;
                // Every month gets the same share. total_months is at least 1 because the counting
                // loop runs at least once. When iTotalPlannedUnits is 0, as PlanDateAdd passes,
                // every new month gets 0 units.
                oPA.PlannedUnits = Welririx.Core.Converter.CastToDouble(iTotalPlannedUnits) / Welririx.Core.Converter.CastToDouble(total_months);
                oPA.PlannedCost = 0;
                oPA.PlanActivityTypeKey.PlanActivityTypeKey = oPAT.PlanActivityTypeKey;
                oPA.Activity.ActivityDefinitionKey = oPAT.Activity.ActivityDefinitionKey;
                // The date advances before the insert, so the loop test below already looks at the
                // next month.
                dtCurrent = dtCurrent.AddMonths(1);
                res += oPA.BeginTransaction();
                if (res.IsSuccess)
                {
                    res += oPA.Add();
                    if (res.IsSuccess)
                    {
                        res += oPA.CommitTransaction();
                    }
                    else
                    {
                        res += oPA.RollBackTransaction();
                    }
                }

                bMore = false;
                if (dtCurrent < dtEnd)
                {
                    bMore = true;
                }
                else if (dtCurrent.Month == dtEnd.Month)
                {
                    bMore = true;
                }
            }
            return res;
        }

        /// <summary>
        /// First half of an activity units edit. It reads the new planned units and type key from
        /// the first updated grid row, parks them in m_dUserInput and m_PlanActivityTypeKey, and
        /// opens a Yes/No box whose answer goes to ReturnFromUpdateActivityType. Both fields are
        /// zeroed first, so a call without an updated row leaves nothing for the callback to apply.
        /// </summary>
        public Result UpdateActivityType(object iPlanActivityTypeKey)
        {
            Result res = Result.Success;
            m_dUserInput = 0;
            m_PlanActivityTypeKey = 0;

            if (m_bCommitted == false)
            {
                Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdActivities");
                if ((oGD != null) && (oGD.UpdatedRows.Count > 0))
                {
                    m_dUserInput = Welririx.Core.Converter.CastToDouble(oGD.UpdatedRows[0].Cells["gcPlannedUnits"].Value);
                    m_PlanActivityTypeKey = Welririx.Core.Converter.CastToInt(oGD.UpdatedRows[0].Cells["gcPlanActivityTypeKey"].Value);
                    string DisplayMessage = "UpdatePlannedUnits";
                    res += LoadLocalString(ref DisplayMessage, DisplayMessage, new string[0]);
                    res += OpenMessageBox(DisplayMessage,
                        Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Question,
                        new Welririx.UI.Web.Events.EventDelegate(ReturnFromUpdateActivityType),
                        new Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton[] { Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.YesNo });
                }
            }
            else
            {
                res += DisplayPlanCommitted();
                res += RefreshActivityInfo(false);
            }
            return res;
        }

        /// <summary>
        /// Second half of the activity units edit, run with the box's answer. It goes ahead only on
        /// "Yes" with a non-negative input and a key above 1. The database and cached row change
        /// only when the type has monthly records. After a "Yes", needs, grids and totals are
        /// refreshed.
        /// </summary>
        public Result ReturnFromUpdateActivityType(params object[] p_parameters)
        {
            Result result = Result.Success;
            // The answer text must be exactly "Yes"; any other button leaves data and grids
            // untouched.
            if ((m_dUserInput >= 0) && (m_PlanActivityTypeKey > 1) &&
                (p_parameters != null) && (p_parameters[0].ToString() == "Yes"))

            {
                Welririx.Planning.IPlanActivityType oPAT = (Welririx.Planning.IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");
                Welririx.Planning.IPlan oPlan = 
                    (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
                if ((oPlan != null) && (oPAT != null))
                {
                    oPAT.PlanActivityTypeKey = m_PlanActivityTypeKey;
                    result += oPAT.Load();
                    if (result.IsSuccess && oPAT.PlanActivities.Count > 0)
                    {
                        // The new total is written to the database first, then the cached row is
                        // updated, so the row matches what was stored.
                        result += UpdateActivityTypeDB(oPAT, m_dUserInput);
                        System.Data.DataRow dr;
                        result += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Activities, m_PlanActivityTypeKey, out dr);
                        if (dr != null)
                        {
                            // Cost uses the per-unit value cached in the row: 20 units at 4.5 per
                            // unit gives 90. Position 2 receives the units and position 5 the
                            // cost.
                            decimal dPlannedCostPerUnit = decimal.Parse(dr["PlannedCostPerUnit"].ToString());
                            decimal dPlannedCost = dPlannedCostPerUnit * decimal.Parse(m_dUserInput.ToString());
                            result += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Activities, 
                                m_PlanActivityTypeKey, 2, m_dUserInput);
                            result += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Activities, 
                                m_PlanActivityTypeKey, 5, dPlannedCost);
                        }
                    }
                }
                // Needs are recalculated because resource needs depend on the changed activity
                // units.
                result += RecalculateAllResourceNeeds();
                result += RefreshActivityInfo(true);
                result += RefreshResourceInfo();
                result += RefreshTotalCosts();
            }
            return result;
        }

        /// <summary>
        /// Rewrites an activity type's units inside one transaction on the type. Each monthly
        /// record gets totalPlannedUnits divided by the record count, and the type gets the total.
        /// Example: 100 units over 4 months gives 25 per month. The commit or rollback choice reads
        /// res after all monthly updates have been added into it.
        /// </summary>
        public Result UpdateActivityTypeDB(Welririx.Planning.IPlanActivityType oPAT, double totalPlannedUnits)
        {
            Result res = Result.Success;
            res += oPAT.BeginTransaction("SP_UPDT_PLANACTTYPE");
            if (res.IsSuccess)
            {
                if (oPAT.PlanActivities.Count > 0)
                {
                    double dPlannedUnitsPerActivity = totalPlannedUnits / oPAT.PlanActivities.Count;
                    foreach (Welririx.Planning.IPlanActivity oPA in oPAT.PlanActivities)
                    {
                        oPA.PlannedUnits = dPlannedUnitsPerActivity;
                        res += oPA.Update();
                    }
                }
                oPAT.PlannedUnits = totalPlannedUnits;
                res += oPAT.Update();
                if (res.IsSuccess)
                {
                    res += oPAT.CommitTransaction("SP_UPDT_PLANACTTYPE");
                }
                else
                {
                    res += oPAT.RollBackTransaction("SP_UPDT_PLANACTTYPE");
                }
            }
            return res;
        }

        /// <summary>
        /// Handles a deleted activity grid row. The first deleted key is taken, and when it is
        /// above 1 the type's monthly records and the type itself are deleted. Needs are then
        /// recalculated because the removed activity no longer adds to them, and grids and totals
        /// are refreshed.
        /// </summary>
        public Result DeleteActivityType()
        {
            Result res = Result.Success;
            if (m_bCommitted == false)
            {
                int iDeleteActTypeKey = 0;
                Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdActivities");
                if ((oGD != null) && (oGD.DeletedKeys.Count > 0))
                {
                    iDeleteActTypeKey = Welririx.Core.Converter.CastToInt(oGD.DeletedKeys[0]);
                }
                // A key of 0, the value when no deleted key was posted, or 1 skips the delete but
                // still recalculates and refreshes.
                if (iDeleteActTypeKey > 1)
                {
                    res += DeleteActivities(iDeleteActTypeKey);
                }
                res += RecalculateAllResourceNeeds();
                res += RefreshResourceInfo();
                res += RefreshActivityInfo(true);
                res += RefreshTotalCosts();
            }
            else
            {
                res += DisplayPlanCommitted();
                res += RefreshActivityInfo(false);
            }
            return res;
        }

        /// <summary>
        /// Deletes activity plan rows of one type dated from dtStart through dtEnd inclusive, using
        /// direct SQL. The key is an int and is written into the text; the dates go in as
        /// parameters.
        /// </summary>
        private Result DeletePlanActivities(DateTime dtStart, DateTime dtEnd, int iPlanActTypeKey)
        {
            Result res = Result.Success;
            string strSQL;
            Welririx.Core.Data.DBParameterCollection oDBParamColl = new Welririx.Core.Data.DBParameterCollection();
            oDBParamColl.Add(new Welririx.Core.Data.DBParameter("@startDate", dtStart));
            oDBParamColl.Add(new Welririx.Core.Data.DBParameter("@endDate", dtEnd));
            strSQL = "DELETE FROM PLANNING.ACTIVITYPLAN ";
            strSQL += "WHERE PLANACTIVITYTYPEKEY = " + iPlanActTypeKey.ToString();
            strSQL += " AND PLANACTDATETIME >= @startDate";
            strSQL += " AND PLANACTDATETIME <= @endDate";
            res += Welririx.Core.DataServices.ExecSQLNonSelect(CurrentUser.GetProvider(), strSQL, oDBParamColl);

            return res;
        }

        /// <summary>
        /// Loads the type, then deletes its monthly records and the type within one transaction. It
        /// removes the cached row for the key whether or not the database steps succeeded.
        /// </summary>
        private Result DeleteActivities(int iPlanActivityTypeKey)
        {
            Result res = Result.Success;
            Welririx.Planning.IPlanActivityType oPAT = (Welririx.Planning.IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");
            if (oPAT != null)
            {
                oPAT.PlanActivityTypeKey = iPlanActivityTypeKey;
                res += oPAT.Load();
                if (res.IsSuccess)
                {
                    res += oPAT.BeginTransaction("SP_DEL_PLANACTTYPE");
                    if (res.IsSuccess)
                    {
                        // Children are deleted before the type, inside the same transaction.
                        foreach (Welririx.Planning.IPlanActivity oPA in oPAT.PlanActivities)
                        {
                            res += oPA.Delete();
                        }
                        res += oPAT.Delete();
                        if (res.IsSuccess)
                        {
                            oPAT.CommitTransaction("SP_DEL_PLANACTTYPE");
                        }
                        else
                        {
                            oPAT.RollBackTransaction("SP_DEL_PLANACTTYPE");
                        }
                    }
                }
            }
            res += ResourcePlannerUtils.RemoveFromDataTable(ref m_dt_Activities, iPlanActivityTypeKey);
            return res;
        }

        /// <summary>
        /// Opens the monthly edit popup for one activity type, passing the key and whether the plan
        /// is committed. The key is also parked in m_PlanActivityTypeKey because the callback does
        /// not read its parameters.
        /// </summary>
        public Result OpenActivityMonthly(object dPlanActivityTypeKey)
        {
            Result res = Result.Success;
            if (dPlanActivityTypeKey != null)
            {
                this.m_PlanActivityTypeKey = Welririx.Core.Converter.CastToInt(dPlanActivityTypeKey);
                res += CallChildApplet("Welririx.WorkManagement.UpdatePlanActivityPopupApplet",
                    new Welririx.UI.Web.Events.EventDelegate(ReturnFromMonthlyActivityType),
                    new Object[] { 
                        Welririx.Core.Converter.CastToInt(dPlanActivityTypeKey),
                        this.m_bCommitted });
            }

            return res;
        }

        /// <summary>
        /// Callback of the monthly activity popup. The type is reloaded to read the PlannedUnits
        /// the popup left. The cached row gets those units and their cost, and
        /// m_PlannedActivityCost moves by the unit difference times cost per unit. Example: the row
        /// held 10 units, the reload gives 12, and cost per unit is 5, so the row cost becomes 60
        /// and the total rises by 10.
        /// </summary>
        public Result ReturnFromMonthlyActivityType(params object[] parameters)
        {
            Result res = Result.Success;

            int iPlanActTypeKey = this.m_PlanActivityTypeKey;
            double dTotPlannedUnits = 0;
            decimal dCostPerUnit = 0;
            double dActualUnits = 0;
            decimal dActualCost = 0;
            double dDifferenceOfUnits = 0;

            System.Data.DataRow dr;
            res += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Activities, iPlanActTypeKey, out dr);
            if (dr != null)
            {
                // The old planned units and the cost per unit are read from the cached row before
                // it is overwritten.
                dTotPlannedUnits = Welririx.Core.Converter.CastToDouble(dr.ItemArray[2]);
                dActualCost = decimal.Parse(dr.ItemArray[5].ToString());
                dCostPerUnit = decimal.Parse(dr[7].ToString());

                Welririx.Planning.IPlanActivityType oPAT = (Welririx.Planning.IPlanActivityType)NewComponent("Welririx.Planning.PlanActivityType");
                if (oPAT != null)
                {
                    oPAT.PlanActivityTypeKey = iPlanActTypeKey;
                    res += oPAT.Load();

                    dActualUnits = oPAT.PlannedUnits;
                }

                decimal dTotCost = dCostPerUnit * decimal.Parse(dActualUnits.ToString());
                res += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Activities, iPlanActTypeKey, 2, dActualUnits);
                res += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Activities, iPlanActTypeKey, 5, dTotCost);

                // A negative difference lowers the planned total by the same rule.
                dDifferenceOfUnits = dActualUnits - dTotPlannedUnits;
                this.m_PlannedActivityCost += (decimal.Parse(dDifferenceOfUnits.ToString()) * dCostPerUnit);
            }
            res += RefreshActivityInfo(true);
            res += RefreshResourceInfo();
            res += RefreshTotalCosts();
            return res;
        }

        /// <summary>
        /// Builds or clears m_dt_Activities and recomputes both activity cost totals from the
        /// plan's activity types. A committed plan uses each type's stored PlannedCost; otherwise
        /// cost is cost per unit × planned units. Actual cost and units come from
        /// ResourcePlannerUtils.FindActualValuesByActivity over the plan dates.
        /// </summary>
        public Result InitializeActivityInfo()
        {
            Result res = Result.Success;

            // The column schema is created only once; later calls keep it and clear the rows, so
            // the positions used elsewhere stay stable.
            if (m_dt_Activities == null)
            {
                m_dt_Activities = new System.Data.DataTable();
                m_dt_Activities.Columns.Add("gcPlanActivityTypeKey", typeof(int));
                m_dt_Activities.Columns.Add("gcActivity", typeof(string));
                m_dt_Activities.Columns.Add("gcPlannedUnits", typeof(double));
                m_dt_Activities.Columns.Add("gcActualUnits", typeof(double));
                m_dt_Activities.Columns.Add("gcUOW", typeof(string));
                m_dt_Activities.Columns.Add("gcPlannedCost", typeof(decimal));
                m_dt_Activities.Columns.Add("gcActualCost", typeof(decimal));
                m_dt_Activities.Columns.Add("PlannedCostPerUnit", typeof(decimal));
            }
            else
            {
                m_dt_Activities.Clear();
            }

            double dCurrentUnits = 0;
            decimal dCurrentCost = 0;
            decimal ActualCost = 0;
            decimal dCostPerUnit = 0;

            // Totals restart at zero because they are rebuilt by summing the types below.
            m_PlannedActivityCost = 0;
            m_ActualActivityCost = 0;

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                res += oPlan.PlanActivityTypes.Load();
                foreach (Welririx.Planning.IPlanActivityType oPAT in oPlan.PlanActivityTypes)
                {
                    // While committed, the stored cost is used, which was written by
                    // SavePlannedActivityCosts at commit time.
                    if (m_bCommitted == true)
                    {
                        dCurrentCost = oPAT.PlannedCost;
                    }
                    else
                    {
                        res += ResourcePlannerUtils.CalculateCostPerUnit(oPAT.Activity, out dCostPerUnit);
                        dCurrentCost = dCostPerUnit * decimal.Parse(oPAT.PlannedUnits.ToString());
                    }
                    m_PlannedActivityCost += dCurrentCost;
                    res += ResourcePlannerUtils.FindActualValuesByActivity(oPAT.Activity.ActivityDefinitionKey,
                            oPlan.PlanKey,
                            oPlan.FromDate,
                            oPlan.ToDate,
                            out ActualCost,
                            out dCurrentUnits,
                            CurrentUser.UsersDefaultProvider);
                    m_ActualActivityCost += ActualCost;
                    m_dt_Activities.Rows.Add(new object[] { 
                            oPAT.PlanActivityTypeKey,
                            oPAT.Activity.ActivityCode,
                            oPAT.PlannedUnits,
                            dCurrentUnits,
                            oPAT.Activity.AverageDailyProductionUnit.Code,
                            dCurrentCost,
                            ActualCost,
                            dCostPerUnit
                       });
                }
            }
            return res;
        }

        /// <summary>
        /// Inspection counterpart of InitializeActivityInfo. It rebuilds m_dt_Inspections and both
        /// inspection totals. Planned cost is always recomputed as planned units × cost per unit,
        /// with no committed branch, and the unit of work column holds the literal "Each".
        /// </summary>
        private Result InitializeInspectionInfo()
        {
            Result res = Result.Success;
            if (m_dt_Inspections != null)
            {
                m_dt_Inspections.Clear();
            }
            else
            {
                m_dt_Inspections = new System.Data.DataTable();
                m_dt_Inspections.Columns.Add("gcPlanInspectionTypeKey", typeof(int));
                m_dt_Inspections.Columns.Add("gcAssetType", typeof(string));
                m_dt_Inspections.Columns.Add("gcInspectionType", typeof(string));
                m_dt_Inspections.Columns.Add("gcPlannedUnits", typeof(double));
                m_dt_Inspections.Columns.Add("gcActualUnits", typeof(double));
                m_dt_Inspections.Columns.Add("gcUnitOfWork", typeof(string));
                m_dt_Inspections.Columns.Add("gcPlannedCost", typeof(decimal));
                m_dt_Inspections.Columns.Add("gcActualCost", typeof(decimal));
                m_dt_Inspections.Columns.Add("CostPerUnit", typeof(decimal));
            }

            double dCurrentUnits = 0;
            decimal dCurrentCost = 0;
            decimal ActualCost = 0;
            decimal dCostPerUnit = 0;
            string UOW = "";
            string sInspType = "";

            m_ActualInspectionCost = 0;
            m_PlannedInspectionCost = 0;

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                oPlan.PlanInspectionTypes.Load();
                foreach (Welririx.Planning.IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
                {
                    res += ResourcePlannerUtils.CalculateCostPerUnit(
                        oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out dCostPerUnit, CurrentUser.GetProvider());
                    // Example: 40 planned units at 2.5 per unit gives 100, which is added to
                    // m_PlannedInspectionCost.
                    dCurrentCost = decimal.Parse(oPIT.PlannedUnits.ToString()) * dCostPerUnit;
                    m_PlannedInspectionCost += dCurrentCost;
                    res += GetInspectionUOW(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out UOW);
                    res += GetInspectionType(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out sInspType);
                    // Actual figures cover the plan's whole date range and are read for this asset
                    // and inspection type.
                    res += ResourcePlannerUtils.FindActualValuesByInspection(
                        oPIT.AssetType.AssetType,
                        oPIT.InspectionTypeKey,
                        oPlan.PlanKey,
                        oPlan.FromDate,
                        oPlan.ToDate,
                        out ActualCost,
                        out dCurrentUnits,
                        CurrentUser.GetProvider(),
                        CurrentUser);
                    m_ActualInspectionCost += ActualCost;
                    m_dt_Inspections.Rows.Add(new object[] { 
                            oPIT.PlanInspectionTypeKey,
                            oPIT.AssetType.Description,
                            sInspType,
                            oPIT.PlannedUnits,
                            dCurrentUnits,
                            "Each",
                            dCurrentCost,
                            ActualCost,
                            dCostPerUnit
                       });
                }
            }
            return res;
        }

        /// <summary>
        /// Rebuilds the resource grid from the database. The plan is reloaded, one row per plan
        /// resource type is added, and the table goes into the posted grid state when one is
        /// returned, otherwise into the grid control found on the page. No resource table is cached
        /// between requests.
        /// </summary>
        public Result RefreshResourceInfo()
        {
            Result res = Result.Success;

            System.Data.DataTable dt_Resources = new System.Data.DataTable();
            dt_Resources.Columns.Add("gcPlanResourceTypeKey", typeof(int));
            dt_Resources.Columns.Add("gcCategory", typeof(string));
            dt_Resources.Columns.Add("gcType", typeof(string));
            dt_Resources.Columns.Add("gcAvailable", typeof(float));
            dt_Resources.Columns.Add("gcNeed", typeof(float));
            dt_Resources.Columns.Add("gcUOW", typeof(string));

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                res += oPlan.Load();
                foreach (Welririx.Planning.IPlanResourceType oPRT in oPlan.PlanResourceTypes)
                {
                    dt_Resources.Rows.Add(new object[] { 
                            oPRT.PlanResourceTypeKey,
                            oPRT.Category,
                            oPRT.ResourceType,
                            oPRT.Available,
                            oPRT.Need,
                            oPRT.UnitOfWork
                       });
                }
            }

            // The posted grid state takes priority; the page control is the fallback when no state
            // comes back.
            Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdResourceTypes");
            Welririx.UI.Web.Controls.Grid oGDLocal;
            if (oGD != null)
            {
                res += oGD.AddData(dt_Resources, false);
            }
            else
            {
                oGDLocal = (Welririx.UI.Web.Controls.Grid)FindControl("gdResourceTypes");
                if (oGDLocal != null)
                {
                    res += oGDLocal.AddData(dt_Resources, false);
                }
            }

            return res;
        }

        /// <summary>
        /// Binds m_dt_Activities to the activities grid. With bRecalculate true, the table and
        /// activity totals are first rebuilt from the database. With false, the cached rows are
        /// shown as they are, which the committed-plan paths use to drop a grid edit from the
        /// screen.
        /// </summary>
        public Result RefreshActivityInfo(bool bRecalculate)
        {
            Result res = Result.Success;

            if (bRecalculate)
            {
                res += InitializeActivityInfo();
            }

            Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdActivities");
            Welririx.UI.Web.Controls.Grid oGDLocal;
            if (oGD != null)
            {
                res += oGD.AddData(m_dt_Activities, false);
            }
            else
            {
                oGDLocal = (Welririx.UI.Web.Controls.Grid)FindControl("gdActivities");
                if (oGDLocal != null)
                {
                    res += oGDLocal.AddData(m_dt_Activities, false);
                }
            }
            return res;
        }

        /// <summary>
        /// Shows the planned total (activity + inspection) and the actual total. Each value goes
        /// into the edit box text when the control is on the page, otherwise through
        /// SetControlValue. Example: 1200 + 300 planned shows 1500.
        /// </summary>
        public Result RefreshTotalCosts()
        {
            Result res = Result.Success;
            decimal dPlannedCosts = m_PlannedActivityCost + m_PlannedInspectionCost;
            Welririx.UI.Web.Controls.EditBox oEB = (Welririx.UI.Web.Controls.EditBox)FindControl("ebPlannedCost");
            if (oEB != null)
            {
                ((System.Web.UI.WebControls.TextBox)oEB).Text = dPlannedCosts.ToString();
            }
            else
            {
                res += SetControlValue("ebPlannedCost", dPlannedCosts);
            }

            decimal dActualCosts = m_ActualActivityCost + m_ActualInspectionCost;
            Welririx.UI.Web.Controls.EditBox oEB2 = (Welririx.UI.Web.Controls.EditBox)FindControl("ebActualCost");
            if (oEB2 != null)
            {
                ((System.Web.UI.WebControls.TextBox)oEB2).Text = dActualCosts.ToString();
            }
            else
            {
                res += SetControlValue("ebActualCost", dActualCosts);
            }
            return res;
        }

        /// <summary>
        /// Inspection counterpart of RefreshActivityInfo, binding m_dt_Inspections to the
        /// inspections grid after an optional rebuild.
        /// </summary>
        private Result RefreshInspectionInfo(bool bRecalculate)
        {
            Result res = Result.Success;

            if (bRecalculate)
            {
                res += InitializeInspectionInfo();
            }

            Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdInspections");
            Welririx.UI.Web.Controls.Grid oGDLocal;
            if (oGD != null)
            {
                res += oGD.AddData(m_dt_Inspections);
            }
            else
            {
                oGDLocal = (Welririx.UI.Web.Controls.Grid)FindControl("gdInspections");
                if (oGDLocal != null)
                {
                    res += oGDLocal.AddData(m_dt_Inspections, false);
                }
            }

            return res;
        }

        /// <summary>
        /// Maps a one-letter category to a ResourceCategory and finds its unit of work. "L" is
        /// Labour in "Hour". "V", "P" and "F" load a vehicle, plant equipment or fleet equipment
        /// type by code sRsrcType and take its unit of work. Any other letter leaves None and an
        /// empty unit of work.
        /// </summary>
        public Result GetResourceCategory(string singleCharCategory, out Welririx.Planning.ResourceCategory rg, out string unitOfWork, string sRsrcType)
        {
            rg = Welririx.Planning.ResourceCategory.None;
            unitOfWork = "";
            Result res = Result.Success;
            switch (singleCharCategory)
            {
                case "L":
                    rg = Welririx.Planning.ResourceCategory.Labour;
                    unitOfWork = "Hour";
                    break;
                case "V":
                    rg = Welririx.Planning.ResourceCategory.Vehicle;
                    Welririx.AssetManagement.Fleet.IVehicleType oVehicleType = (Welririx.AssetManagement.Fleet.IVehicleType)NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
                    oVehicleType.Code = sRsrcType;
                    res += oVehicleType.Load();
                    // The unit of work is taken only when the type was found; otherwise it stays
                    // empty.
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        unitOfWork = oVehicleType.UnitOfWork.Code;
                    }
                    break;
                case "P":
                    rg = Welririx.Planning.ResourceCategory.Plant;
                    Welririx.AssetManagement.Plant.IPlantEquipmentType oPlantEquipType = (Welririx.AssetManagement.Plant.IPlantEquipmentType)NewComponent("Welririx.AssetManagement.Plant.PlantEquipmentType");
                    oPlantEquipType.Code = sRsrcType;
                    res += oPlantEquipType.Load();
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        unitOfWork = oPlantEquipType.UnitOfWork.Code;
                    }
                    break;
                case "F":
                    rg = Welririx.Planning.ResourceCategory.Fleet;
                    Welririx.AssetManagement.Fleet.IFleetEquipmentType oFleetEquipType = (Welririx.AssetManagement.Fleet.IFleetEquipmentType)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipmentType");
                    oFleetEquipType.Code = sRsrcType;
                    res += oFleetEquipType.Load();
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        unitOfWork = oFleetEquipType.UnitOfWork.Code;
                    }
                    break;
            }
            return res;
        }

        /// <summary>
        /// Inserts one resource record per month for a resource type, with zero need and
        /// availability and the type's category and resource type. It uses the same month test as
        /// AddPlanActivities. The loop does not check res, so later months are still tried after a
        /// failed insert.
        /// </summary>
        public Result AddPlanResources(DateTime dtStart, DateTime dtEnd, Welririx.Planning.IPlanResourceType oPRT)
        {
            Result res = Result.Success;
            DateTime dtCurrent;
            bool bMore = true;

            while (bMore)
            {
                Welririx.Planning.IPlanResource oPlanRsrc =
                    (Welririx.Planning.IPlanResource)NewComponent("Welririx.Planning.PlanResource");

                if (oPlanRsrc != null)
                {
                    // A copy of the stepping date is normalised, so dtStart keeps its day for the
                    // end test.
                    dtCurrent = dtStart;
                    res += ResourcePlannerUtils.SetDayOfMonthToOne(ref dtCurrent);
                    oPlanRsrc.PlanResourceTypeKey.PlanResourceTypeKey = oPRT.PlanResourceTypeKey;
                    oPlanRsrc.Need = 0;
                    oPlanRsrc.Available = 0;
                    oPlanRsrc.PlanResourceDate = dtCurrent;
                    oPlanRsrc.Category = oPRT.Category;
                    oPlanRsrc.ResourceType = oPRT.ResourceType;
                    res += oPlanRsrc.BeginTransaction("SP_ADD_PLANRSRC");
                    if (res.IsSuccess)
                    {
                        res += oPlanRsrc.Add();
                        if (res.IsSuccess)
                        {
                            res += oPlanRsrc.CommitTransaction("SP_ADD_PLANRSRC");
                        }
                        else
                        {
                            res += oPlanRsrc.RollBackTransaction("SP_ADD_PLANRSRC");
                        }
                    }
                }

                dtStart = dtStart.AddMonths(1);

                bMore = false;
                if (dtStart < dtEnd)
                {
                    bMore = true;
                }
                else if (dtStart.Month == dtEnd.Month)
                {
                    bMore = true;
                }
            }

            return res;
        }

        /// <summary>
        /// Opens the popup that adds a resource type to this plan while the plan is uncommitted.
        /// Its return only triggers a resource grid refresh.
        /// </summary>
        public Result AddResourceType()
        {
            Result res = Result.Success;

            if (m_bCommitted == false)
            {
                res += CallChildApplet("Welririx.WorkManagement.AddPlanResourcePopupApplet",
                                   new Welririx.UI.Web.Events.EventDelegate(ReturnFromResourceTypeUpdate),
                                   new Object[] { m_PlanKey });
            }
            else
            {
                res += DisplayPlanCommitted();
            }

            return res;
        }

        /// <summary>
        /// Callback of the total-available prompt. On "Yes" with a key above 1, the type's
        /// Available becomes the parked input and each monthly record gets an equal share, all in
        /// one transaction. Example: 120 over 12 months gives 10 per month. The resource grid is
        /// refreshed whatever the answer.
        /// </summary>
        public Result UpdateResourceType(params Object[] p_parameters)
        {
            Result res = Result.Success;
            double dUserInput;

            if ((m_PlanResourceTypeKey > 1) && (p_parameters.Length > 0) && (p_parameters[0].ToString() == "Yes"))
            {
                dUserInput = m_dUserInput;

                Welririx.Planning.IPlanResourceType oPRT =
                    (Welririx.Planning.IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
                if (oPRT != null)
                {
                    oPRT.PlanResourceTypeKey = m_PlanResourceTypeKey;
                    res += oPRT.Load();
                    res += oPRT.BeginTransaction("SP_UPDT_PLANRSRCTYPE");
                    if (res.IsSuccess)
                    {
                        oPRT.Available = dUserInput;
                        res += oPRT.Update();
                        // With no monthly records, only the type's total is set.
                        if (oPRT.PlanResources.Count > 0)
                        {
                            double dSetAvail = dUserInput / oPRT.PlanResources.Count;
                            foreach (Welririx.Planning.IPlanResource oPR in oPRT.PlanResources)
                            {
                                oPR.Available = dSetAvail;
                                res += oPR.Update();
                            }
                        }
                        if (res.IsSuccess)
                        {
                            res += oPRT.CommitTransaction("SP_UPDT_PLANRSRCTYPE");
                        }
                        else
                        {
                            res += oPRT.RollBackTransaction("SP_UPDT_PLANRSRCTYPE");
                        }
                    }
                }
            }
            res += RefreshResourceInfo();
            return res;
        }
        /// <summary>
        /// First half of an availability edit. It reads the new available amount and the resource
        /// type key from the first updated row and asks for confirmation; the answer goes to
        /// UpdateResourceType. Both fields are zeroed first, so that callback does nothing when no
        /// row was read.
        /// </summary>
        public Result UpdateTotalAvailable()
        {
            Result res = Result.Success;

            m_dUserInput = 0;
            m_PlanResourceTypeKey = 0;
            if (m_bCommitted == false)
            {
                Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdResourceTypes");
                if ((oGD != null) && (oGD.UpdatedRows.Count > 0))
                {
                    m_dUserInput = Welririx.Core.Converter.CastToDouble(oGD.UpdatedRows[0].Cells["gcAvailable"].Value);
                    m_PlanResourceTypeKey = Welririx.Core.Converter.CastToInt(oGD.UpdatedRows[0].Cells["gcPlanResourceTypeKey"].Value);
                    string DisplayMessage = "UpdateAvailableUnits";
                    res += LoadLocalString(ref DisplayMessage, DisplayMessage, new string[0]);
                    res += OpenMessageBox(DisplayMessage,
                        Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Question,
                        new Welririx.UI.Web.Events.EventDelegate(UpdateResourceType),
                        new Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton[] { Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.YesNo });
                }
            }
            else
            {
                res += DisplayPlanCommitted();
                res += RefreshResourceInfo();
            }
            return res;
        }

        /// <summary>
        /// Opens the monthly resource popup with the key and the committed flag. No key is parked,
        /// because the callback only refreshes the grid.
        /// </summary>
        public Result OpenResourceMonthly(object iPlanResourceTypeKey)
        {
            Result res = Result.Success;

            if (iPlanResourceTypeKey != null)
            {
                res += CallChildApplet("Welririx.WorkManagement.UpdatePlanResourcePopupApplet",
                                   new Welririx.UI.Web.Events.EventDelegate(ReturnFromResourceTypeUpdate),
                                   new Object[] { 
                                        Welririx.Core.Converter.CastToInt(iPlanResourceTypeKey),
                                        m_bCommitted});
            }
            return res;
        }

        public Result ReturnFromResourceTypeUpdate(params Object[] parameters)
        {
            Result res = Result.Success;
            res += RefreshResourceInfo();
            return res;
        }

        /// <summary>
        /// Deletes the resource type named by the first deleted grid key. Its monthly rows are
        /// removed over the plan range by SQL, and only if that step succeeded is the type itself
        /// deleted in a transaction. When the plan is committed, a warning is shown and the grid is
        /// rebound so the row reappears.
        /// </summary>
        public Result DeleteResourceType()
        {
            Result res = Result.Success;
            int iDeletedRsrcKey;

            Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdResourceTypes");
            if ((oGD != null) && (oGD.DeletedKeys.Count > 0))
            {
                if (m_bCommitted == false)
                {
                    Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
                    if (oPlan != null)
                    {
                        res += oPlan.Load();
                        iDeletedRsrcKey = Welririx.Core.Converter.CastToInt(oGD.DeletedKeys[0]);
                        // Monthly rows go first so that no rows remain that point at the deleted
                        // type.
                        res += DeletePlanResources(oPlan.FromDate, oPlan.ToDate, iDeletedRsrcKey);
                        Welririx.Planning.IPlanResourceType oPRT =
                            (Welririx.Planning.IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
                        if ((oPRT != null) && (res.IsSuccess))
                        {
                            oPRT.PlanResourceTypeKey = iDeletedRsrcKey;
                            res += oPRT.Load();
                            res += oPRT.BeginTransaction("SP_DEL_PLANRSRCTYPE");
                            if (res.IsSuccess)
                            {
                                res += oPRT.Delete();
                                if (res.IsSuccess)
                                {
                                    res += oPRT.CommitTransaction("SP_DEL_PLANRSRCTYPE");
                                }
                                else
                                {
                                    res += oPRT.RollBackTransaction("SP_DEL_PLANRSRCTYPE");
                                }
                            }
                        }
                    }
                }
                else
                {
                    res += DisplayPlanCommitted();
                    res += RefreshResourceInfo();
                }
            }

            return res;
        }

        /// <summary>
        /// Deletes a resource type's monthly rows dated from dtStart, after SetDayOfMonthToOne has
        /// normalised it, through dtEnd inclusive. Only the int type key is written into the SQL
        /// text; the dates are parameters.
        /// </summary>
        public Result DeletePlanResources(DateTime dtStart, DateTime dtEnd, int iPlanRsrcTypeKey)
        {
            Result res = Result.Success;
            res += ResourcePlannerUtils.SetDayOfMonthToOne(ref dtStart);
            string strSQL;
            Welririx.Core.Data.DBParameterCollection oDBParamColl = new Welririx.Core.Data.DBParameterCollection();
            oDBParamColl.Add(new Welririx.Core.Data.DBParameter("@startDate", dtStart));
            oDBParamColl.Add(new Welririx.Core.Data.DBParameter("@endDate", dtEnd));
            strSQL = "DELETE FROM PLANNING.PLANRESOURCE ";
            strSQL += "WHERE PLANRESRCTYPEKEY = " + iPlanRsrcTypeKey.ToString();
            strSQL += " AND PLANRSCDATE >= @startDate";
            strSQL += " AND PLANRSCDATE <= @endDate";
            res += Welririx.Core.DataServices.ExecSQLNonSelect(CurrentUser.GetProvider(), strSQL, oDBParamColl);

            return res;
        }

        /// <summary>
        /// Rebuilds every resource need for the plan. Needs are zeroed first because the local
        /// SetMonthlyResourceNeeds adds to existing values with +=. The plan is then reloaded, and
        /// each activity type and inspection type adds its part to the matching resource types.
        /// </summary>
        public Result RecalculateAllResourceNeeds()
        {
            Result res = Result.Success;
            res += ResetResourceNeeds();

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                oPlan.PlanKey = m_PlanKey;
                res += oPlan.Load();
                foreach (Welririx.Planning.IPlanActivityType oPAT in oPlan.PlanActivityTypes)
                {
                    // Activity and inspection needs are summed into the same resource types, so
                    // their order does not change the result.
                    res += SetResourceNeed(oPAT, oPlan.PlanResourceTypes);
                }
                foreach (Welririx.Planning.IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
                {
                    res += SetResourceNeed(oPIT, oPlan.PlanResourceTypes);
                }
            }

            return res;
        }

        /// <summary>
        /// Sets Need to 0 on each monthly resource record and then on each resource type of the
        /// plan, each saved in its own transaction. The collection is loaded fresh by plan key
        /// rather than taken from the plan component.
        /// </summary>
        private Result ResetResourceNeeds()
        {
            Result res = Result.Success;
            Welririx.Planning.IPlanResourceTypeCollection oPRTC =
                (Welririx.Planning.IPlanResourceTypeCollection)NewComponent("Welririx.Planning.PlanResourceTypeCollection");
            if (oPRTC != null)
            {
                oPRTC.PlanKey = m_PlanKey;
                res += oPRTC.Load();
                foreach (Welririx.Planning.IPlanResourceType oPRT in oPRTC)
                {
                    foreach (Welririx.Planning.IPlanResource oPR in oPRT.PlanResources)
                    {
                        oPR.Need = 0;
                        res += oPR.BeginTransaction("SP_UPDT_PLANRSRCNEED");
                        if (res.IsSuccess)
                        {
                            res += oPR.Update();
                            if (res.IsSuccess)
                            {
                                res += oPR.CommitTransaction("SP_UPDT_PLANRSRCNEED");
                            }
                            else
                            {
                                res += oPR.RollBackTransaction("SP_UPDT_PLANRSRCNEED");
                            }
                        }
                    }
                    oPRT.Need = 0;
                    res += oPRT.BeginTransaction("SP_UPDT_RSRCTYPENEED");
                    if (res.IsSuccess)
                    {
                        res += oPRT.Update();
                        if (res.IsSuccess)
                        {
                            res += oPRT.CommitTransaction("SP_UPDT_RSRCTYPENEED");
                        }
                        else
                        {
                            res += oPRT.RollBackTransaction("SP_UPDT_RSRCTYPENEED");
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Adds one activity type's need to the matching resource types. GetNeedByActivity returns
        /// rows whose column 0 is read as need per unit, column 1 as resource type and column 2 as
        /// category letter. A resource type matches when both its category and its type agree, and
        /// then ResourcePlannerUtils.SetMonthlyResourceNeeds is called with that need.
        /// </summary>
        private Result SetResourceNeed(Welririx.Planning.IPlanActivityType oPAT, Welririx.Planning.IPlanResourceTypeCollection oPRTC)
        {
            Result res = Result.Success;
            string unitOfWork = "";
            Welririx.Planning.ResourceCategory rg;
            System.Data.DataTable dtNeed;

            res += ResourcePlannerUtils.GetNeedByActivity(oPAT.Activity, out dtNeed, CurrentUser.GetProvider());
            if (res.IsSuccess)
            {
                foreach (Welririx.Planning.IPlanResourceType oPRT in oPRTC)
                {
                    foreach (System.Data.DataRow dr in dtNeed.Rows)
                    {
                        res += GetResourceCategory(dr.ItemArray[2].ToString(), out rg, out unitOfWork, unitOfWork);
                        // Both category and resource type must match; the same code under another
                        // category is not counted.
                        if ((oPRT.Category == rg) && dr.ItemArray[1].Equals(oPRT.ResourceType))
                        {
                            res += ResourcePlannerUtils.SetMonthlyResourceNeeds(oPAT, oPRT, Welririx.Core.Converter.CastToDouble(dr.ItemArray[0]), CurrentUser);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Inspection version of the activity overload. The need rows come from GetNeedByInspection
        /// for the asset and inspection type and are matched the same way.
        /// </summary>
        private Result SetResourceNeed(Welririx.Planning.IPlanInspectionType oPIT, Welririx.Planning.IPlanResourceTypeCollection oPRTC)
        {
            Result res = Result.Success;
            string unitOfWork = "";
            Welririx.Planning.ResourceCategory rg;
            System.Data.DataTable dtNeed;

            res += ResourcePlannerUtils.GetNeedByInspection(
                        oPIT.AssetType.AssetType,
                        oPIT.InspectionTypeKey,
                        out dtNeed,
                        CurrentUser.GetProvider());
            if (res.IsSuccess)
            {
                foreach (Welririx.Planning.IPlanResourceType oPRT in oPRTC)
                {
                    foreach (System.Data.DataRow dr in dtNeed.Rows)
                    {
                        res += GetResourceCategory(dr.ItemArray[2].ToString(), out rg, out unitOfWork, unitOfWork);
                        if ((oPRT.Category == rg) && dr.ItemArray[1].Equals(oPRT.ResourceType))
                        {
                            res += ResourcePlannerUtils.SetMonthlyResourceNeeds(oPIT, oPRT, Welririx.Core.Converter.CastToDouble(dr.ItemArray[0]), CurrentUser);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Variant used when inspection units change. It matches resource types the same way but
        /// passes plannedUnitsPerMonth to the local SetMonthlyResourceNeeds, which adds need only
        /// for the change in units.
        /// </summary>
        private Result SetResourceNeed(Welririx.Planning.IPlanInspectionType oPIT, Welririx.Planning.IPlanResourceTypeCollection oPRTC, double plannedUnitsPerMonth)
        {
            Result res = Result.Success;
            string unitOfWork = "";
            Welririx.Planning.ResourceCategory rg;
            System.Data.DataTable dtNeed;

            res += ResourcePlannerUtils.GetNeedByInspection(
                        oPIT.AssetType.AssetType,
                        oPIT.InspectionTypeKey,
                        out dtNeed,
                        CurrentUser.GetProvider());
            if (res.IsSuccess)
            {
                foreach (Welririx.Planning.IPlanResourceType oPRT in oPRTC)
                {
                    foreach (System.Data.DataRow dr in dtNeed.Rows)
                    {
                        res += GetResourceCategory(dr.ItemArray[2].ToString(), out rg, out unitOfWork, unitOfWork);
                        if ((oPRT.Category == rg) && dr.ItemArray[1].Equals(oPRT.ResourceType))
                        {
                            res += SetMonthlyResourceNeeds(oPIT, oPRT, Welririx.Core.Converter.CastToDouble(dr.ItemArray[0]), plannedUnitsPerMonth);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Adds the need caused by a change in monthly inspection units. Both monthly lists are
        /// sorted by date and reloaded, and nothing happens unless they have the same count. For
        /// each inspection month, the change is plannedUnitsPerMonth minus the stored
        /// PlannedQuantity. The resource record for that date gets needPerUnit × change, and the
        /// type gets needPerUnit × the summed change. Example: need 2 per unit, old 3 units, new 5
        /// per month over 3 months: each month +4 and the type +12.
        /// </summary>
        public Result SetMonthlyResourceNeeds(Welririx.Planning.IPlanInspectionType oPIT, Welririx.Planning.IPlanResourceType oPRT, double needPerUnit, double plannedUnitsPerMonth)
        {
            Result res = Result.Success;
            Welririx.Planning.IPlanResource oPR;
            double dTotNeed = 0;
            double dTotPlannedUnits = 0;
            res += oPRT.PlanResources.SetOrderBy("PlanResourceDate", Welririx.Core.Data.OrderByDirection.Ascending);
            res += oPIT.PlanInspections.SetOrderBy("PlanInspectionDate", Welririx.Core.Data.OrderByDirection.Ascending);
            res += oPRT.Load();
            res += oPIT.Load();
            if (oPIT.PlanInspections.Count == oPRT.PlanResources.Count)
            {
                Welririx.Core.Data.DBOperativeCollection oDBOpColl = new Welririx.Core.Data.DBOperativeCollection();
                string sSvc = "Planning";
                string sPropName;
                Welririx.Planning.IPlanResourceCollection oPRColl;
                foreach (Welririx.Planning.IPlanInspection oPI in oPIT.PlanInspections)
                {
                    // PlannedQuantity still holds the old value here because
                    // ReturnFromUpdateInspectionType calls this before UpdateInspectionTypeDB; the
                    // reverse order would make every change zero. A lower new value gives a
                    // negative change and reduces the need.
                    dTotPlannedUnits = plannedUnitsPerMonth - oPI.PlannedQuantity;
                    dTotNeed += dTotPlannedUnits;
                    oPRColl = (Welririx.Planning.IPlanResourceCollection)NewComponent("Welririx.Planning.PlanResourceCollection");
                    oDBOpColl.Clear();
                    sPropName = "PlanResource.PlanResourceDate";
                    oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID(sSvc,
                        sPropName,
                        Welririx.Core.Data.ComparisonOperator.Equal,
                        oPI.PlanInspectionDate));
                    sPropName = "PlanResource.PlanResourceTypeKey";
                    oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID(sSvc,
                        sPropName,
                        Welririx.Core.Data.ComparisonOperator.Equal,
                        oPRT.PlanResourceTypeKey));
                    res += oPRColl.Load(oDBOpColl);

                    // A month is updated only when exactly one resource record has that date and
                    // type. Its change still counts toward the type total below either way.
                    if (res.IsSuccess && oPRColl.Count == 1)
                    {
                        oPR = (Welririx.Planning.IPlanResource)oPRColl[0];
                        oPR.Need += (needPerUnit * dTotPlannedUnits);
                        res += oPR.BeginTransaction("SP_UPDT_PLANRSRCNEED");
                        if (res.IsSuccess)
                        {
                            res += oPR.Update();
                            if (res.IsSuccess)
                            {
                                res += oPR.CommitTransaction("SP_UPDT_PLANRSRCNEED");
                            }
                            else
                            {
                                res += oPR.RollBackTransaction("SP_UPDT_PLANRSRCNEED");
                            }
                        }
                    }
                }
                // The type total uses the summed change, for example 2 × (2 + 2 + 2) = 12.
                oPRT.Need += (needPerUnit * dTotNeed);
                res += oPRT.BeginTransaction("SP_UPDT_PLANRSRCTYPENEED");
                if (res.IsSuccess)
                {
                    res += oPRT.Update();
                    if (res.IsSuccess)
                    {
                        res += oPRT.CommitTransaction("SP_UPDT_PLANRSRCTYPENEED");
                    }
                    else
                    {
                        res += oPRT.RollBackTransaction("SP_UPDT_PLANRSRCTYPENEED");
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Marks the range invalid when either date is the null default or the start is after the
        /// end; equal dates are valid. The returned result is always Success.
        /// </summary>
        public Result ValidatePlanDate(DateTime dtStart, DateTime dtEnd, out bool isValid)
        {
            Result res = Result.Success;
            isValid = true;
            if ((dtStart == Welririx.Core.Business.NullDefault.DateTimeDefault)
                || (dtEnd == Welririx.Core.Business.NullDefault.DateTimeDefault)
                || (dtStart > dtEnd))
            {
                isValid = false;
            }

            return res;
        }

        /// <summary>
        /// The end date is the first out parameter. Both dates stay at the null default when the
        /// plan component is missing.
        /// </summary>
        public Result GetPlanDates(out DateTime dtEnd, out DateTime dtStart)
        {
            Result res = Result.Success;
            dtEnd = Welririx.Core.Business.NullDefault.DateTimeDefault;
            dtStart = Welririx.Core.Business.NullDefault.DateTimeDefault;

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                res += oPlan.Load();
                dtEnd = oPlan.ToDate;
                dtStart = oPlan.FromDate;
            }
            return res;
        }

        /// <summary>
        /// Removes the monthly activity, inspection and resource rows in a date range for each type
        /// of the plan. The start is normalised once here, before it is used for all three kinds.
        /// </summary>
        public Result PlanDateDelete(DateTime fromDate, DateTime toDate)
        {
            Result res = Result.Success;

            res += ResourcePlannerUtils.SetDayOfMonthToOne(ref fromDate);

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                foreach (Welririx.Planning.IPlanActivityType oPAT in oPlan.PlanActivityTypes)
                {
                    res += DeletePlanActivities(fromDate, toDate, oPAT.PlanActivityTypeKey);
                }
                foreach (Welririx.Planning.IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
                {
                    res += DeletePlanInspections(fromDate, toDate, oPIT.PlanInspectionTypeKey);
                }
                foreach (Welririx.Planning.IPlanResourceType oPRT in oPlan.PlanResourceTypes)
                {
                    res += DeletePlanResources(fromDate, toDate, oPRT.PlanResourceTypeKey);
                }
            }

            return res;
        }

        /// <summary>
        /// Adds monthly records for a date range to each activity, inspection and resource type of
        /// the plan, all with zero planned units, quantity, need and availability.
        /// </summary>
        public Result PlanDateAdd(DateTime fromDate, DateTime toDate)
        {
            Result res = Result.Success;

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
            if (oPlan != null)
            {
                foreach (Welririx.Planning.IPlanActivityType oPAT in oPlan.PlanActivityTypes)
                {
                    res += AddPlanActivities(fromDate, toDate, oPAT, 0);
                }
                foreach (Welririx.Planning.IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
                {
                    res += AddPlanInspections(fromDate, toDate, oPIT);
                }
                foreach (Welririx.Planning.IPlanResourceType oPRT in oPlan.PlanResourceTypes)
                {
                    res += AddPlanResources(fromDate, toDate, oPRT);
                }
            }

            return res;
        }

        /// <summary>
        /// Zeroes need on resource types and planned units on activity and inspection types of a
        /// plan, using direct SQL. It runs after the plan moves to a non-overlapping range, where
        /// all monthly records were replaced by empty ones.
        /// </summary>
        private Result ResetTypeTables(int iPlanKey)
        {
            Result res = Result.Success;

            string strSQL = "UPDATE PLANNING.PLANRESOURCETYPE ";
            strSQL += "SET NEED = 0 ";
            strSQL += "WHERE PLANKEY = " + iPlanKey.ToString();
            res += Welririx.Core.DataServices.ExecSQLNonSelect(CurrentUser.GetProvider(), strSQL, null);

            strSQL = "UPDATE PLANNING.PLANACTIVITYTYPE ";
            strSQL += "SET PLANNEDUNITS = 0 ";
            strSQL += "WHERE PLANKEY = " + iPlanKey.ToString();
            res += Welririx.Core.DataServices.ExecSQLNonSelect(CurrentUser.GetProvider(), strSQL, null);

            strSQL = "UPDATE PLANNING.PLANINSPECTIONTYPE ";
            strSQL += "SET PLANNEDUNITS = 0 ";
            strSQL += "WHERE PLANKEY = " + iPlanKey.ToString();
            res += Welririx.Core.DataServices.ExecSQLNonSelect(CurrentUser.GetProvider(), strSQL, null);

            return res;
        }

        /// <summary>
        /// Opens the date popup with the plan key while the plan is uncommitted. Its return goes to
        /// UpdatePlannedDates.
        /// </summary>
        public Result PopupUpdatePlannedDates()
        {
            Result res = Result.Success;

            if (m_bCommitted == false)
            {
                res += CallChildApplet("Welririx.WorkManagement.UpdatePlanDatePopupApplet",
                    new Welririx.UI.Web.Events.EventDelegate(UpdatePlannedDates),
                    new Object[] { m_PlanKey });
            }
            else
            {
                res += DisplayPlanCommitted();
            }

            return res;
        }

        /// <summary>
        /// Applies a new plan range returned by the date popup as start, then end. If the old and
        /// new ranges do not overlap, all old months are deleted, all new ones added and type
        /// totals zeroed. Otherwise only the edge months change: old Jan–Jun to new Mar–Aug adds
        /// Jul–Aug and deletes Jan–Feb. Any edge deletion sets bResetValues so needs are
        /// recalculated. The grids are refreshed in every case.
        /// </summary>
        public Result UpdatePlannedDates(params object[] returnedDates)
        {
            Result res = Result.Success;
            DateTime dtOld_StartDt, dtOld_EndDt, dtStartDt, dtEndDt;
            dtEndDt = dtStartDt = Welririx.Core.Business.NullDefault.DateTimeDefault;
            bool isValid;
            bool bResetValues = false;

            // Fewer than two values leave both dates at the null default, which ValidatePlanDate
            // rejects, so only the refreshes at the end run.
            if (returnedDates.Length >= 2)
            {
                dtStartDt = DateTime.Parse(returnedDates[0].ToString());
                dtEndDt = DateTime.Parse(returnedDates[1].ToString());
            }

            res += GetPlanDates(out dtOld_EndDt, out dtOld_StartDt);
            res += ValidatePlanDate(dtStartDt, dtEndDt, out isValid);

            if (isValid)
            {
                // The ranges do not overlap when the new start is after the old end or the new end
                // is before the old start.
                if ((dtStartDt > dtOld_EndDt) || (dtOld_StartDt > dtEndDt))
                {
                    res += PlanDateDelete(dtOld_StartDt, dtOld_EndDt);
                    if (res.IsSuccess)
                    {
                        res += PlanDateAdd(dtStartDt, dtEndDt);
                    }
                    if (res.IsSuccess)
                    {
                        res += ResetTypeTables(m_PlanKey);
                    }
                }
                else
                {
                    // Edges are compared by year and month only, so a change of day within the
                    // same month adds or deletes nothing.
                    if ((dtOld_EndDt.Year != dtEndDt.Year) ||
                        (dtOld_EndDt.Month != dtEndDt.Month))
                    {
                        if (dtOld_EndDt < dtEndDt)
                        {
                            // Adds the months after the old end, from the month after it up to the
                            // new end.
                            res += PlanDateAdd(dtOld_EndDt.AddMonths(1), dtEndDt);
                        }
                        else if (dtOld_EndDt > dtEndDt)
                        {
                            // Drops the months after the new end, up to the old end.
                            res += PlanDateDelete(dtEndDt.AddMonths(1), dtOld_EndDt);
                            bResetValues = true;
                        }
                    }
                    if ((dtOld_StartDt.Year != dtStartDt.Year) ||
                        (dtOld_StartDt.Month != dtStartDt.Month))
                    {
                        if (dtOld_StartDt > dtStartDt)
                        {
                            // Adds the new leading months, up to the month before the old start.
                            res += PlanDateAdd(dtStartDt, dtOld_StartDt.AddMonths(-1));
                        }
                        else if (dtOld_StartDt < dtStartDt)
                        {
                            // Drops the old leading months, from the old start through the month
                            // before the new start.
                            res += PlanDateDelete(dtOld_StartDt, dtStartDt.AddMonths(-1));
                            bResetValues = true;
                        }
                    }
                }
                Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
                // The plan dates are saved in their own transaction, and only after the month
                // records changed without error.
                if (oPlan != null && res.IsSuccess)
                {
                    oPlan.FromDate = dtStartDt;
                    oPlan.ToDate = dtEndDt;
                    res += oPlan.BeginTransaction("SP_UPDT_PLANDATE");
                    if (res.IsSuccess)
                    {
                        res += oPlan.Update();
                        if (res.IsSuccess)
                        {
                            res += oPlan.CommitTransaction("SP_UPDT_PLANDATE");
                        }
                        else
                        {
                            res += oPlan.RollBackTransaction("SP_UPDT_PLANDATE");
                        }
                    }
                }

                // Needs are recalculated only when months were deleted; added months start with
                // zero units and add no need.
                if (bResetValues && res.IsSuccess)
                {
                    res += RecalculateAllResourceNeeds();
                }
                res += SetControlValue("srFromDate", dtStartDt.ToShortDateString());
                res += SetControlValue("srToDate", dtEndDt.ToShortDateString());
            }

            res += RefreshInspectionInfo(true);

            res += RefreshActivityInfo(true);
            res += RefreshResourceInfo();
            res += RefreshTotalCosts();
            return res;
        }

        /// <summary>
        /// Adds to the plan each resource that its activities' tasks or its inspections require and
        /// that is not yet one of its resource types. Needed resources are collected as category
        /// letter + code and deduplicated, then each is looked up by category, type and plan key.
        /// When none exists, a resource type with zero need and availability is added along with
        /// its monthly records. Needs are then recalculated and the resource grid refreshed.
        /// </summary>
        public Result AddToPlan()
        {
            Result res = Result.Success;
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            // A committed plan is marked invalid at once. Its dates then stay at the null default,
            // which also stops the loop below from running.
            bool isValid = !m_bCommitted;
            if (m_bCommitted)
            {
                res += DisplayPlanCommitted();
            }
            string unitOfWork = "";
            Welririx.Planning.ResourceCategory rg;

            DateTime dtFromDate = Welririx.Core.Business.NullDefault.DateTimeDefault;
            DateTime dtToDate = Welririx.Core.Business.NullDefault.DateTimeDefault;

            Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);

            if (oPlan != null)
            {
                if (isValid)
                {
                    dtFromDate = oPlan.FromDate;
                    dtToDate = oPlan.ToDate;
                    foreach (Welririx.Planning.IPlanActivityType oPAT in oPlan.PlanActivityTypes)
                    {
                        foreach (ITaskDefinition oTD in oPAT.Activity.TaskDefnActKey)
                        {
                            res += GetResourcesForTasks(oTD, ref al);
                        }
                    }
                    foreach (Welririx.Planning.IPlanInspectionType oPIT in oPlan.PlanInspectionTypes)
                    {
                        res += GetResourcesForInspections(oPIT, ref al);
                    }
                    isValid = true;
                }
            }
            string actualCategory = "";
            string sRsrcType = "";

            Welririx.Planning.IPlanResourceType oPRT =
                (Welririx.Planning.IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
            // Plan dates still at the null default, or a missing component, stop the inserts.
            if ((dtFromDate == Welririx.Core.Business.NullDefault.DateTimeDefault) || (dtToDate == Welririx.Core.Business.NullDefault.DateTimeDefault)
                || (oPRT == null))
            {
                isValid = false;
            }
            if (isValid)
            {
                Welririx.Core.Data.DBOperativeCollection oDBOpColl = new Welririx.Core.Data.DBOperativeCollection();
                string sSvc = "Planning";
                string sPropName = "PlanResourceType.Category";

                foreach (string sRsrc in al)
                {
                    // Splits the collected string back into category and type: "LX1" gives
                    // category "L" and type "X1".
                    actualCategory = sRsrc.Substring(0, 1);
                    sRsrcType = sRsrc.Substring(1);
                    oDBOpColl.Clear();
                    sPropName = "PlanResourceType.Category";
                    oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID(sSvc,
                        sPropName,
                        Welririx.Core.Data.ComparisonOperator.Equal,
                        actualCategory));
                    sPropName = "PlanResourceType.ResourceType";
                    oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID(sSvc,
                        sPropName,
                        Welririx.Core.Data.ComparisonOperator.Equal,
                        sRsrcType));
                    sPropName = "PlanResourceType.PlanKey";
                    oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID(sSvc,
                        sPropName,
                        Welririx.Core.Data.ComparisonOperator.Equal,
                        m_PlanKey));
                    // The lookup gets its own Result so that the expected no-data outcome for a
                    // new resource is not merged into res; other outcomes are added in the else
                    // branch.
                    Result myRes = Result.Success;
                    myRes += oPRT.Load(oDBOpColl);
                    if (myRes.IsSuccess && myRes.IsNoDataFound)
                    {
                        res += GetResourceCategory(actualCategory, out rg, out unitOfWork, sRsrcType);
                        oPRT.PlanResourceTypeKey = 1;
                        oPRT.Category = rg;
                        oPRT.ResourceType = sRsrcType;
                        oPRT.UnitOfWork = unitOfWork;
                        oPRT.PlanKey.PlanKey = m_PlanKey;
                        oPRT.Need = 0;
                        oPRT.Available = 0;
                        res += oPRT.BeginTransaction("SP_ADD_PLANRSRCTYPE");
                        if (res.IsSuccess)
                        {
                            res += oPRT.Add();
                            if (res.IsSuccess)
                            {
                                oPRT.CommitTransaction("SP_ADD_PLANRSRCTYPE");
                                // Monthly records are created only after the type insert commits,
                                // because they copy oPRT.PlanResourceTypeKey.
                                res += AddPlanResources(dtFromDate, dtToDate, oPRT);
                            }
                            else
                            {
                                oPRT.RollBackTransaction("SP_ADD_PLANRSRCTYPE");
                                isValid = false;
                            }
                        }
                    }
                    else
                    {
                        res += myRes;
                    }
                }
            }

            if (isValid)
            {
                res += RecalculateAllResourceNeeds();
            }
            res += RefreshResourceInfo();
            return res;
        }

        /// <summary>
        /// Collects the resources a task definition needs as one-letter category + code strings: L
        /// for labour job classifications, V for vehicle types, P for plant equipment types and F
        /// for fleet equipment types. Contains keeps each string once, and the letters are the ones
        /// GetResourceCategory decodes.
        /// </summary>
        public Result GetResourcesForTasks(ITaskDefinition oTD, ref System.Collections.ArrayList alResources)
        {
            Result res = Result.Success;

            string sRsrc;
            foreach (ITaskLabor oTL in oTD.LaborTasks)
            {
                sRsrc = "L" + oTL.JobClassification.Code;
                if (!alResources.Contains(sRsrc))
                {
                    alResources.Add(sRsrc);
                }
            }
            foreach (ITaskVehicle oTV in oTD.TaskVehicles)
            {
                sRsrc = "V" + oTV.RequiredVehicleType.Code;
                if (!alResources.Contains(sRsrc))
                {
                    alResources.Add(sRsrc);
                }
            }
            foreach (ITaskPlantEquipment oTPE in oTD.TaskPlantEquUnits)
            {
                sRsrc = "P" + oTPE.EquipmentType.Code;
                if (!alResources.Contains(sRsrc))
                {
                    alResources.Add(sRsrc);
                }
            }
            foreach (ITaskFleetEquipment oTFE in oTD.TaskFleetEquUnits)
            {
                sRsrc = "F" + oTFE.EquipmentType.Code;
                if (!alResources.Contains(sRsrc))
                {
                    alResources.Add(sRsrc);
                }
            }

            return res;
        }

        /// <summary>
        /// Adds the resources an inspection needs, built from the need table as column 2 (category
        /// letter) followed by column 1 (resource type), and deduplicated the same way as in
        /// GetResourcesForTasks.
        /// </summary>
        public Result GetResourcesForInspections(Welririx.Planning.IPlanInspectionType oPIT, ref System.Collections.ArrayList alResources)
        {
            Result res = Result.Success;
            System.Data.DataTable dtResources;
            res += ResourcePlannerUtils.GetNeedByInspection(
                        oPIT.AssetType.AssetType,
                        oPIT.InspectionTypeKey,
                        out dtResources,
                        CurrentUser.GetProvider());

            string sRsrc;
            foreach (System.Data.DataRow dr in dtResources.Rows)
            {
                sRsrc = dr[2].ToString() + dr[1].ToString();
                if (!alResources.Contains(sRsrc))
                {
                    alResources.Add(sRsrc);
                }
            }

            return res;
        }

        /// <summary>
        /// Opens the add-inspection popup for an uncommitted plan. Its return goes to
        /// ReturnFromAddInspection.
        /// </summary>
        public Result AddInspectionType()
        {
            Result res = Result.Success;

            if (m_bCommitted == false)
            {
                res += CallChildApplet("Welririx.WorkManagement.AddPlanInspectionPopupApplet",
                                        new Welririx.UI.Web.Events.EventDelegate(ReturnFromAddInspection),
                                        new object[] { m_PlanKey });
            }
            else
            {
                res += DisplayPlanCommitted();
                res += RefreshInspectionInfo(false);
            }

            return res;
        }

        /// <summary>
        /// Callback of the add-inspection popup; parameters[0] is the new plan inspection type key.
        /// The type is loaded, a row with its cost per unit, inspection type, actual figures and
        /// zero planned cost is appended to the cached table, and its actual cost is added to the
        /// total.
        /// </summary>
        public Result ReturnFromAddInspection(params object[] parameters)
        {
            Result res = Result.Success;
            int iPlanInspectionTypeKey = 0;
            string UOW = "";
            double ActualUnits = 0;
            decimal CostPerUnit = 0;
            decimal ActualCost = 0;
            string sInspType = "";

            if (parameters != null && parameters.Length > 0)
            {
                iPlanInspectionTypeKey = Welririx.Core.Converter.CastToInt(parameters[0]);
                Welririx.Planning.IPlanInspectionType oPIT =
                    (Welririx.Planning.IPlanInspectionType)NewComponent("Welririx.Planning.PlanInspectionType");
                if (oPIT != null)
                {
                    oPIT.PlanInspectionTypeKey = iPlanInspectionTypeKey;
                    res += oPIT.Load();
                    // A table that was never built skips the append; the refresh below creates it.
                    if (res.IsSuccess && m_dt_Inspections != null)
                    {
                        res += ResourcePlannerUtils.CalculateCostPerUnit(
                            oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out CostPerUnit, CurrentUser.GetProvider());
                        res += GetInspectionUOW(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out UOW);
                        res += GetInspectionType(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out sInspType);
                        res += ResourcePlannerUtils.FindActualValuesByInspection(
                            oPIT.AssetType.AssetType,
                            oPIT.InspectionTypeKey,
                            oPIT.PlanKey.PlanKey,
                            oPIT.PlanKey.FromDate,
                            oPIT.PlanKey.ToDate,
                            out ActualCost,
                            out ActualUnits,
                            CurrentUser.GetProvider(),
                            CurrentUser);
                        m_ActualInspectionCost += ActualCost;
                        m_dt_Inspections.Rows.Add(new object[] { 
                            iPlanInspectionTypeKey,
                            oPIT.AssetType.Description,
                            sInspType,
                            oPIT.PlannedUnits,
                            ActualUnits,
                            "Each",
                            0,
                            ActualCost,
                            CostPerUnit
                       });
                    }
                }
                // RefreshInspectionInfo(true) then clears and rebuilds the table and both
                // inspection totals from the database.
                res += RefreshInspectionInfo(true);
                res += RefreshTotalCosts();
            }
            return res;
        }

        /// <summary>
        /// First half of an inspection units edit, mirroring UpdateActivityType. It parks the units
        /// and key from the first updated row, and the answer goes to
        /// ReturnFromUpdateInspectionType.
        /// </summary>
        public Result UpdateInspectionType()
        {
            Result res = Result.Success;
            m_dUserInput = 0;
            m_PlanInspectionTypeKey = 0;

            if (m_bCommitted == false)
            {
                Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdInspections");
                if ((oGD != null) && (oGD.UpdatedRows.Count > 0))
                {
                    m_dUserInput = Welririx.Core.Converter.CastToDouble(oGD.UpdatedRows[0].Cells["gcPlannedUnits"].Value);
                    m_PlanInspectionTypeKey = Welririx.Core.Converter.CastToInt(oGD.UpdatedRows[0].Cells["gcPlanInspectionTypeKey"].Value);
                    string DisplayMessage = "UpdatePlannedUnits";
                    res += LoadLocalString(ref DisplayMessage, DisplayMessage, new string[0]);
                    res += OpenMessageBox(DisplayMessage,
                        Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Question,
                        new Welririx.UI.Web.Events.EventDelegate(ReturnFromUpdateInspectionType),
                        new Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton[] { Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.YesNo });
                }
            }
            else
            {
                res += DisplayPlanCommitted();
                res += RefreshInspectionInfo(false);
            }
            return res;
        }

        /// <summary>
        /// Applies confirmed inspection units. dPlannedUnits is the new per-month value, for
        /// example 60 over 12 months gives 5. Resource needs are adjusted for the change before
        /// UpdateInspectionTypeDB rewrites the monthly quantities. The cached row gets the units at
        /// position 3 and the cost at position 6.
        /// </summary>
        public Result ReturnFromUpdateInspectionType(params object[] p_parameters)
        {
            Result res = Result.Success;
            double dPlannedUnits;

            if ((m_dUserInput >= 0) && (m_PlanInspectionTypeKey > 1) && (p_parameters.Length > 0) && (p_parameters[0].ToString() == "Yes"))
            {
                Welririx.Planning.IPlanInspectionType oPIT = (Welririx.Planning.IPlanInspectionType)NewComponent("Welririx.Planning.PlanInspectionType");
                Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
                if (oPlan != null && oPIT != null)
                {
                    oPIT.PlanInspectionTypeKey = m_PlanInspectionTypeKey;
                    res += oPIT.Load();
                    if (res.IsSuccess && oPIT.PlanInspections.Count > 0)
                    {
                        dPlannedUnits = m_dUserInput / oPIT.PlanInspections.Count;
                        res += SetResourceNeed(oPIT, oPlan.PlanResourceTypes, dPlannedUnits);
                        res += UpdateInspectionTypeDB(oPIT, m_dUserInput);
                        System.Data.DataRow dr;
                        res += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Inspections, m_PlanInspectionTypeKey, out dr);
                        if (dr != null)
                        {
                            // Cost uses the cached per-unit value: 60 units at 3 gives 180.
                            decimal dCostPerUnit2 = decimal.Parse(dr["CostPerUnit"].ToString());
                            decimal dTotPlannedCost = dCostPerUnit2 * decimal.Parse(m_dUserInput.ToString());
                            res += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Inspections,
                                m_PlanInspectionTypeKey, 3, m_dUserInput);
                            res += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Inspections,
                                m_PlanInspectionTypeKey, 6, dTotPlannedCost);
                        }
                        res += RefreshResourceInfo();
                        res += RefreshInspectionInfo(true);
                        res += RefreshTotalCosts();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Rewrites inspection units within one transaction on the type. Each month gets an equal
        /// share and the type gets the total; 60 units over 12 months gives 5 each.
        /// </summary>
        public Result UpdateInspectionTypeDB(Welririx.Planning.IPlanInspectionType oPIT, double totalPlannedUnits)
        {
            Result res = Result.Success;
            res += oPIT.BeginTransaction("SP_UPDT_PLANINSPTYPE");
            if (res.IsSuccess)
            {
                if (oPIT.PlanInspections.Count > 0)
                {
                    double dPlannedUnitsPerActivity =
                            totalPlannedUnits / oPIT.PlanInspections.Count;
                    foreach (Welririx.Planning.IPlanInspection oPI in oPIT.PlanInspections)
                    {
                        oPI.PlannedQuantity = dPlannedUnitsPerActivity;
                        res += oPI.Update();
                    }
                }
                oPIT.PlannedUnits = totalPlannedUnits;
                res += oPIT.Update();
                if (res.IsSuccess)
                {
                    res += oPIT.CommitTransaction("SP_UPDT_PLANINSPTYPE");
                }
                else
                {
                    res += oPIT.RollBackTransaction("SP_UPDT_PLANINSPTYPE");
                }
            }
            return res;
        }

        /// <summary>
        /// Opens the monthly inspection popup and parks the key in m_PlanInspectionTypeKey for
        /// ReturnFromMonthlyInspection.
        /// </summary>
        public Result OpenInspectionMonthly(object iPlanInspectionTypeKey)
        {
            Result res = Result.Success;

            if (iPlanInspectionTypeKey != null)
            {
                this.m_PlanInspectionTypeKey = Welririx.Core.Converter.CastToInt(iPlanInspectionTypeKey);
                res += CallChildApplet("Welririx.WorkManagement.UpdatePlanInspectionPopupApplet",
                    new Welririx.UI.Web.Events.EventDelegate(ReturnFromMonthlyInspection),
                    new Object[] { 
                        Welririx.Core.Converter.CastToInt(iPlanInspectionTypeKey),
                        this.m_bCommitted });
            }

            return res;
        }

        /// <summary>
        /// Callback of the monthly inspection popup. The type is reloaded to read its PlannedUnits,
        /// and dActualUnits starts at -1 so that a failed load leaves the cached row alone.
        /// Position 3 gets the units and position 6 the new cost, and m_PlannedInspectionCost moves
        /// by the cost difference. Example: cost per unit 10, new units 8, old planned cost 50: the
        /// row cost becomes 80 and the total rises by 30.
        /// </summary>
        public Result ReturnFromMonthlyInspection(params object[] parameters)
        {
            Result res = Result.Success;
            double dActualUnits = -1;
            Welririx.Planning.IPlanInspectionType oPIT =
                    (Welririx.Planning.IPlanInspectionType)NewComponent("Welririx.Planning.PlanInspectionType");
            if (oPIT != null)
            {
                oPIT.PlanInspectionTypeKey = m_PlanInspectionTypeKey;
                res += oPIT.Load();
                if (res.IsSuccess)
                {
                    dActualUnits = oPIT.PlannedUnits;
                }
            }

            System.Data.DataRow dr;
            res += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Inspections, m_PlanInspectionTypeKey, out dr);
            if (dr != null && dActualUnits > -1)
            {
                // 3 is the planned units position, and 3 + 3 = 6 is the planned cost position in
                // m_dt_Inspections.
                int USER_ITEM_ARRAY = 3;
                double dDifferenceOfUnits = 0;
                decimal dCostPerUnit = decimal.Parse(dr[8].ToString());
                decimal dTotCost = 0;
                decimal dTotPlannedCost = decimal.Parse(dr[6].ToString());
                ResourcePlannerUtils.UpdateDataTable(ref m_dt_Inspections, m_PlanInspectionTypeKey, USER_ITEM_ARRAY, dActualUnits);
                dTotCost = decimal.Parse(dActualUnits.ToString()) * dCostPerUnit;
                ResourcePlannerUtils.UpdateDataTable(ref m_dt_Inspections, m_PlanInspectionTypeKey, (USER_ITEM_ARRAY + 3), dTotCost);
                this.m_PlannedInspectionCost += (dTotCost - dTotPlannedCost);
            }
            res += RefreshInspectionInfo(true);
            res += RefreshResourceInfo();
            res += RefreshTotalCosts();
            return res;
        }

        /// <summary>
        /// Deletes the inspection type of the first deleted grid key together with its monthly
        /// records, then recalculates needs and refreshes grids and totals. When the plan is
        /// committed, it only warns and rebinds the cached rows.
        /// </summary>
        public Result DeleteInspectionType()
        {
            Result res = Result.Success;
            if (m_bCommitted == false)
            {
                Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdInspections");
                if ((oGD != null) && (oGD.DeletedKeys.Count > 0))
                {
                    int iDeleteInspectionTypeKey = Welririx.Core.Converter.CastToInt(oGD.DeletedKeys[0]);
                    res += DeleteInspections(iDeleteInspectionTypeKey);
                }
                res += RecalculateAllResourceNeeds();
                res += RefreshInspectionInfo(true);
                res += RefreshResourceInfo();
                res += RefreshTotalCosts();
            }
            else
            {
                res += DisplayPlanCommitted();
                res += RefreshInspectionInfo(false);
            }
            return res;
        }

        /// <summary>
        /// Deletes the monthly inspections and the type in one transaction. It removes the cached
        /// row even when the database steps did not succeed.
        /// </summary>
        public Result DeleteInspections(int iPlanInspTypeKey)
        {
            Result res = Result.Success;
            Welririx.Planning.IPlanInspectionType oPIT = (Welririx.Planning.IPlanInspectionType)NewComponent("Welririx.Planning.PlanInspectionType");
            if (oPIT != null)
            {
                oPIT.PlanInspectionTypeKey = iPlanInspTypeKey;
                res += oPIT.Load();
                if (res.IsSuccess)
                {
                    res += oPIT.BeginTransaction("SP_DEL_PLANINSPTYPE");
                    if (res.IsSuccess)
                    {
                        foreach (Welririx.Planning.IPlanInspection oPI in oPIT.PlanInspections)
                        {
                            res += oPI.Delete();
                        }
                        res += oPIT.Delete();
                        if (res.IsSuccess)
                        {
                            res += oPIT.CommitTransaction("SP_DEL_PLANINSPTYPE");
                        }
                        else
                        {
                            res += oPIT.RollBackTransaction("SP_DEL_PLANINSPTYPE");
                        }
                    }
                }
            }
            res += ResourcePlannerUtils.RemoveFromDataTable(ref m_dt_Inspections, iPlanInspTypeKey);
            return res;
        }

        /// <summary>
        /// Deletes one inspection type's monthly rows from dtStart through dtEnd inclusive with
        /// SQL; the dates are parameters and the int key is written into the text.
        /// </summary>
        private Result DeletePlanInspections(DateTime dtStart, DateTime dtEnd, int iPlanInspTypeKey)
        {
            Result res = Result.Success;
            string strSQL;
            Welririx.Core.Data.DBParameterCollection oDBParamColl = new Welririx.Core.Data.DBParameterCollection();
            oDBParamColl.Add(new Welririx.Core.Data.DBParameter("@startDate", dtStart));
            oDBParamColl.Add(new Welririx.Core.Data.DBParameter("@endDate", dtEnd));
            strSQL = "DELETE FROM PLANNING.PLANINSPECTION ";
            strSQL += "WHERE PLANINSPECTIONTYPEKEY = " + iPlanInspTypeKey.ToString();
            strSQL += " AND PLANINSPDATE >= @startDate";
            strSQL += " AND PLANINSPDATE <= @endDate";
            res += Welririx.Core.DataServices.ExecSQLNonSelect(CurrentUser.GetProvider(), strSQL, oDBParamColl);

            return res;
        }

        /// <summary>
        /// Inserts one PlanInspection per month from dtCurrent to dtEnd's month with zero quantity
        /// and cost. It copies the type's key, inspection type and asset type, and stops at the
        /// first failed insert.
        /// </summary>
        public Result AddPlanInspections(DateTime dtCurrent, DateTime dtEnd, Welririx.Planning.IPlanInspectionType oPIT)
        {
            Result res = Result.Success;
            DateTime dtCurrent1;
            bool bMore = true;
            while (bMore && res.IsSuccess)
            {
                dtCurrent1 = dtCurrent;
                res += ResourcePlannerUtils.SetDayOfMonthToOne(ref dtCurrent1);
                Welririx.Planning.IPlanInspection oPI = (Welririx.Planning.IPlanInspection)NewComponent("Welririx.Planning.PlanInspection");
                oPI.PlanInspectionDate = dtCurrent1;
                oPI.PlannedQuantity = 0;
                oPI.PlannedCost = 0;
                oPI.PlanInspectionTypeKey.PlanInspectionTypeKey = oPIT.PlanInspectionTypeKey;
                oPI.Source = Welririx.Planning.AssetInspectionSource.Inspection;
                oPI.InspectionTypeKey = oPIT.InspectionTypeKey;
                oPI.AssetType.AssetType = oPIT.AssetType.AssetType;
                // The date advances before the insert so that the end test below checks the next
                // month, matching AddPlanActivities.
                dtCurrent = dtCurrent.AddMonths(1);
                res += oPI.BeginTransaction("SP_ADD_PLANINSP");
                if (res.IsSuccess)
                {
                    res += oPI.Add();
                    if (res.IsSuccess)
                    {
                        res += oPI.CommitTransaction("SP_ADD_PLANINSP");
                    }
                    else
                    {
                        res += oPI.RollBackTransaction("SP_ADD_PLANINSP");
                    }
                }

                bMore = false;
                if (dtCurrent < dtEnd)
                {
                    bMore = true;
                }
                else if (dtCurrent.Month == dtEnd.Month)
                {
                    bMore = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Reads the inspection type name the same way GetInspectionUOW reads the unit of work; the
        /// property value is turned into text with ToString.
        /// </summary>
        public Result GetInspectionType(int iAssetType, int iInspTypeKey, out string sInspType)
        {
            Result res = Result.Success;
            sInspType = "";
            string TableMoniker = Welririx.AssetManagement.BaseClassUtil.GetAssetInspectionTypeTableMoniker(iAssetType, "S");
            if (TableMoniker != null)
            {
                Welririx.Core.Business.IComponent component = NewComponent(TableMoniker);
                if (component != null)
                {
                    res += component.SetProperty("InspectionTypeKey", iInspTypeKey);
                    res += component.Load();
                    if (res.IsSuccess)
                    {
                        sInspType = component.GetProperty("InspectionType").ToString();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Shows the localised PlanCommitted warning. The add, update and delete handlers use it
        /// when m_bCommitted is set.
        /// </summary>
        public Result DisplayPlanCommitted()
        {
            Result res = Result.Success;
            string DisplayMessage = "PlanCommitted";
            res += LoadLocalString(ref DisplayMessage, DisplayMessage, new string[0]);
            res += OpenMessageBox(DisplayMessage, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Warning);
            return res;
        }

        /// <summary>
        /// Saves a changed plan code. An empty code sets the PlanRequired message. A code equal to
        /// the current one is accepted without a lookup, and a different one only if no plan
        /// already uses it. Success sends CmdUpdateRecordSuccess to the page; otherwise the
        /// PlanCodeUsed message is set on the code box.
        /// </summary>
        public Result OnEdit()
        {
            Result res = Result.Success;
            bool isValid = false;
            string sPlanCode = (string)GetControlValueContaining("ebPlanCode");
            string sDescription = (string)GetControlValueContaining("ebDescription");
            if (sPlanCode.Length > 0)
            {
                Welririx.Planning.IPlan oPlan = (Welririx.Planning.IPlan)CompList.GetByID(m_BO_Plan);
                if (oPlan != null)
                {
                    isValid = true;
                    if (sPlanCode != oPlan.Code)
                    {
                        Welririx.Planning.IPlan oPlan2 = (Welririx.Planning.IPlan)NewComponent("Welririx.Planning.Plan");
                        if (oPlan2 != null)
                        {
                            Welririx.Core.Data.DBOperativeCollection oDBOpColl = new Welririx.Core.Data.DBOperativeCollection();

                            oDBOpColl.Add(new Welririx.Core.Data.IDOperativeByCommonID("Planning",
                                                                                    "Plan.Code",
                                                                                    Welririx.Core.Data.ComparisonOperator.Equal,
                                                                                    sPlanCode));
                            // A plan is loaded by code, and finding one means the new code is
                            // taken.
                            res += oPlan2.Load(oDBOpColl);
                            if (res.IsSuccess && !res.IsNoDataFound)
                            {
                                isValid = false;
                            }
                        }
                    }
                    if (isValid)
                    {
                        oPlan.Code = sPlanCode;
                        res += oPlan.BeginTransaction("SP_UPDT_PLAN");
                        if (res.IsSuccess)
                        {
                            res += oPlan.Update();
                            if (res.IsSuccess)
                            {
                                res += oPlan.CommitTransaction("SP_UPDT_PLAN");
                            }
                            else
                            {
                                res += oPlan.RollBackTransaction("SP_UPDT_PLAN");
                            }
                        }
                    }
                }
            }
            else
            {
                string sMessage = "PlanRequired";
                res += LoadLocalString(ref sMessage, sMessage, new string[0]);
                res += this.SetValidationMessage("ebPlanCode", sMessage);
            }

            if (isValid)
            {
                res += this.Page.AddCommand(new Welririx.UI.Web.Controls.CmdUpdateRecordSuccess());
            }
            else
            {
                string sMessage = "PlanCodeUsed";
                res += LoadLocalString(ref sMessage, sMessage, new string[0]);
                res += this.SetValidationMessage("ebPlanCode", sMessage);
            }

            return res;
        }

        /// <summary>
        /// Graphs the cached activity rows. With several rows, each becomes a summary list sent to
        /// the graph popup with false. With one row, the single-activity monthly graph is shown
        /// instead, and an empty table shows nothing.
        /// </summary>
        public Result GraphAllActivities()
        {
            Result res = Result.Success;
            if (m_dt_Activities.Rows.Count > 0)
            {
                System.Collections.ArrayList alActivity, alActivityIn;
                if (m_dt_Activities.Rows.Count > 1)
                {
                    alActivity = new System.Collections.ArrayList();

                    foreach (System.Data.DataRow dr in m_dt_Activities.Rows)
                    {
                        alActivityIn = new System.Collections.ArrayList();
                        alActivityIn.Add(dr["gcActivity"].ToString());
                        alActivityIn.Add(dr["gcPlannedUnits"].ToString());
                        alActivityIn.Add(dr["gcActualUnits"].ToString());
                        alActivityIn.Add(dr["gcPlannedCost"].ToString());
                        alActivityIn.Add(dr["gcActualCost"].ToString());
                        alActivityIn.Add(dr["gcUOW"].ToString());
                        alActivity.Add(alActivityIn);
                    }
                    res += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet",
                   null,
                   new object[] { alActivity, false, "Plan To Date" });
                }
                else
                {
                    string strActivityTypeKey = m_dt_Activities.Rows[0]["gcPlanActivityTypeKey"].ToString();
                    int iPlanActivityTypeKey = Welririx.Core.Converter.CastToInt(strActivityTypeKey);

                    // The single-row path runs only for a positive key.
                    if (iPlanActivityTypeKey > 0)
                    {
                        res += GraphSingleActivity(iPlanActivityTypeKey);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Same as GraphAllActivities, but for the rows selected in the grid, read from their
        /// posted cells.
        /// </summary>
        public Result GraphSelectedActivities()
        {
            Result res = Result.Success;

            Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdActivities");
            if ((oGD != null) && (oGD.SelectedRows.Count > 0))
            {
                System.Collections.ArrayList alActivity, alActivityIn;
                if (oGD.SelectedRows.Count > 1)
                {
                    alActivity = new System.Collections.ArrayList();

                    foreach (Welririx.UI.Web.Controls.GridState.GridRow gr in oGD.SelectedRows)
                    {
                        alActivityIn = new System.Collections.ArrayList();
                        alActivityIn.Add(gr.Cells["gcActivity"].Value.ToString());
                        alActivityIn.Add(gr.Cells["gcPlannedUnits"].Value.ToString());
                        alActivityIn.Add(gr.Cells["gcActualUnits"].Value.ToString());
                        alActivityIn.Add(gr.Cells["gcPlannedCost"].Value.ToString());
                        alActivityIn.Add(gr.Cells["gcActualCost"].Value.ToString());
                        alActivityIn.Add(gr.Cells["gcUOW"].Value.ToString());
                        alActivity.Add(alActivityIn);
                    }
                    res += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet",
                   null,
                   new object[] { alActivity, false, "Plan To Date" });
                }
                else
                {
                    int iPlanActivityTypeKey
                        = Welririx.Core.Converter.CastToInt(oGD.SelectedRows[0].Cells["gcPlanActivityTypeKey"].Value);
                    res += GraphSingleActivity(iPlanActivityTypeKey);
                }
            }

            return res;
        }

        /// <summary>
        /// Builds a monthly graph for one activity type. The first entry is "Plan To Date" from the
        /// cached row. After it comes one entry per monthly record dated before now, with planned
        /// units, actual units from a lookup, planned cost and actual cost. Future months are left
        /// out.
        /// </summary>
        public Result GraphSingleActivity(int iPATKey)
        {
            Result res = Result.Success;

            Welririx.Planning.IPlanActivityType oPAT = (Welririx.Planning.IPlanActivityType)
                            NewComponent("Welririx.Planning.PlanActivityType");
            if (oPAT != null)
            {
                oPAT.PlanActivityTypeKey = iPATKey;
                res += oPAT.Load();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    System.Collections.ArrayList alValues = new System.Collections.ArrayList();
                    System.Collections.ArrayList alValue = new System.Collections.ArrayList();
                    System.Data.DataRow dr;
                    res += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Activities, iPATKey, out dr);
                    string unitOfWork = "";
                    double actualCostPerUnit = 0;
                    if (dr != null)
                    {
                        unitOfWork = dr["gcUOW"].ToString();
                        actualCostPerUnit = Welririx.Core.Converter.CastToDouble(dr["PlannedCostPerUnit"].ToString());
                        alValue.Add("Plan To Date");
                        alValue.Add(dr["gcPlannedUnits"].ToString());
                        alValue.Add(dr["gcActualUnits"].ToString());
                        alValue.Add(dr["gcPlannedCost"].ToString());
                        alValue.Add(dr["gcActualCost"].ToString());
                        alValue.Add(unitOfWork);
                        alValues.Add(alValue);
                    }
                    // Monthly records are sorted by date so the graph entries come out in calendar
                    // order.
                    res += oPAT.PlanActivities.SetOrderBy("PlanActivityDate", Welririx.Core.Data.OrderByDirection.Ascending);
                    res += oPAT.PlanActivities.Load();

                    decimal actualCost;
                    double actualUnits;
                    DateTime dtPlanStart = oPAT.PlanKey.FromDate;
                    DateTime dtPlanEnd = oPAT.PlanKey.ToDate;
                    DateTime dtStartDate;
                    DateTime dtEndDate;
                    foreach (Welririx.Planning.IPlanActivity oPA in oPAT.PlanActivities)
                    {
                        alValue = new System.Collections.ArrayList();
                        if (oPA.PlanActivityDate < Welririx.Core.ServerApplication.GetDateNow())
                        {
                            dtStartDate = oPA.PlanActivityDate;
                            // The actual lookup window is the record's month, clipped to the plan
                            // range. A record dated 1 Mar gives 1–31 Mar, cut to 20 Mar if the
                            // plan ends on that day.
                            dtEndDate = dtStartDate.AddMonths(1).AddDays(-1);
                            if (dtStartDate < dtPlanStart)
                            {
                                dtStartDate = dtPlanStart;
                            }
                            if (dtEndDate > dtPlanEnd)
                            {
                                dtEndDate = dtPlanEnd;
                            }
                            ResourcePlannerUtils.FindActualValuesByActivity(oPAT.Activity.ActivityDefinitionKey,
                                this.m_PlanKey,
                                dtStartDate,
                                dtEndDate,
                                out actualCost,
                                out actualUnits,
                                CurrentUser.GetProvider());
                            alValue.Add(oPA.PlanActivityDate.ToShortDateString());
                            alValue.Add(oPA.PlannedUnits);
                            alValue.Add(actualUnits);
                            // A committed plan shows the stored PlannedCost. Otherwise cost is
                            // planned units × the cached cost per unit, so 6 units at 15 gives 90.
                            if (m_bCommitted)
                            {
                                alValue.Add(oPA.PlannedCost);
                            }
                            else
                            {
                                alValue.Add(oPA.PlannedUnits * actualCostPerUnit);
                            }
                            alValue.Add(actualCost);
                            alValue.Add(unitOfWork);
                            alValues.Add(alValue);
                        }
                    }
                    res += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet",
                                null,
                                new object[] { alValues, true, oPAT.Activity.ActivityCode });
                }
            }
            
            return res;
        }

        /// <summary>
        /// Inspection counterpart of GraphAllActivities, labelling each summary with the inspection
        /// type name.
        /// </summary>
        public Result GraphAllInspections()
        {
            Result res = Result.Success;
            if (m_dt_Inspections.Rows.Count > 0)
            {
                System.Collections.ArrayList alInspection, alInspectionIn;
                if (m_dt_Inspections.Rows.Count > 1)
                {
                    alInspection = new System.Collections.ArrayList();

                    foreach (System.Data.DataRow dr in m_dt_Inspections.Rows)
                    {
                        alInspectionIn = new System.Collections.ArrayList();
                        alInspectionIn.Add(dr["gcInspectionType"].ToString());
                        alInspectionIn.Add(dr["gcPlannedUnits"].ToString());
                        alInspectionIn.Add(dr["gcActualUnits"].ToString());
                        alInspectionIn.Add(dr["gcPlannedCost"].ToString());
                        alInspectionIn.Add(dr["gcActualCost"].ToString());
                        alInspectionIn.Add(dr["gcUnitOfWork"].ToString());
                        alInspection.Add(alInspectionIn);
                    }
                    res += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet",
                   null,
                   new object[] { alInspection, false, "Plan To Date" });
                }
                else
                {
                    string strInspectionTypeKey = m_dt_Inspections.Rows[0]["gcPlanInspectionTypeKey"].ToString();
                    int iPlanInspectionTypeKey = Welririx.Core.Converter.CastToInt(strInspectionTypeKey);
                    if (iPlanInspectionTypeKey > 0)
                    {
                        res += GraphSingleInspection(iPlanInspectionTypeKey);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Inspection counterpart of GraphSelectedActivities, reading the selected rows' posted
        /// cells.
        /// </summary>
        public Result GraphSelectedInspections()
        {
            Result res = Result.Success;

            Welririx.UI.Web.Controls.GridState oGD = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gdInspections");
            if ((oGD != null) && (oGD.SelectedRows.Count > 0))
            {
                System.Collections.ArrayList alInspection, alInspectionIn;
                if (oGD.SelectedRows.Count > 1)
                {
                    alInspection = new System.Collections.ArrayList();

                    foreach (Welririx.UI.Web.Controls.GridState.GridRow gr in oGD.SelectedRows)
                    {
                        alInspectionIn = new System.Collections.ArrayList();
                        alInspectionIn.Add(gr.Cells["gcInspectionType"].Value.ToString());
                        alInspectionIn.Add(gr.Cells["gcPlannedUnits"].Value.ToString());
                        alInspectionIn.Add(gr.Cells["gcActualUnits"].Value.ToString());
                        alInspectionIn.Add(gr.Cells["gcPlannedCost"].Value.ToString());
                        alInspectionIn.Add(gr.Cells["gcActualCost"].Value.ToString());
                        alInspectionIn.Add(gr.Cells["gcUnitOfWork"].Value.ToString());
                        alInspection.Add(alInspectionIn);
                    }
                    res += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet",
                   null,
                   new object[] { alInspection, false, "Plan To Date" });
                }
                else
                {
                    string strInspectionTypeKey = oGD.SelectedRows[0].Cells["gcPlanInspectionTypeKey"].Value.ToString();
                    int iPlanInspectionTypeKey = Welririx.Core.Converter.CastToInt(strInspectionTypeKey);
                    if (iPlanInspectionTypeKey > 0)
                    {
                        res += GraphSingleInspection(iPlanInspectionTypeKey);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Inspection counterpart of GraphSingleActivity. It uses PlannedQuantity per month, the
        /// cached CostPerUnit and the inspection type name as the graph title.
        /// </summary>
        public Result GraphSingleInspection(int iPITKey)
        {
            Result res = Result.Success;

            Welririx.Planning.IPlanInspectionType oPIT = (Welririx.Planning.IPlanInspectionType)
                            NewComponent("Welririx.Planning.PlanInspectionType");
            if (oPIT != null)
            {
                oPIT.PlanInspectionTypeKey = iPITKey;
                res += oPIT.Load();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    System.Collections.ArrayList alValues = new System.Collections.ArrayList();
                    System.Collections.ArrayList alValue = new System.Collections.ArrayList();
                    System.Data.DataRow dr;
                    res += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Inspections, iPITKey, out dr);
                    string unitOfWork = "";
                    double actualCostPerUnit = 0;
                    string strInspType = "";
                    if (dr != null)
                    {
                        unitOfWork = dr["gcUnitOfWork"].ToString();
                        actualCostPerUnit = Welririx.Core.Converter.CastToDouble(dr["CostPerUnit"].ToString());
                        strInspType = dr["gcInspectionType"].ToString();
                        alValue.Add("Plan To Date");
                        alValue.Add(dr["gcPlannedUnits"].ToString());
                        alValue.Add(dr["gcActualUnits"].ToString());
                        alValue.Add(dr["gcPlannedCost"].ToString());
                        alValue.Add(dr["gcActualCost"].ToString());
                        alValue.Add(unitOfWork);
                        alValues.Add(alValue);
                    }
                    res += oPIT.PlanInspections.SetOrderBy("PlanInspectionDate", Welririx.Core.Data.OrderByDirection.Ascending);
                    res += oPIT.PlanInspections.Load();

                    decimal actualCost;
                    double actualUnits;
                    DateTime dtPlanStart = oPIT.PlanKey.FromDate;
                    DateTime dtPlanEnd = oPIT.PlanKey.ToDate;
                    DateTime dtStartDate;
                    DateTime dtEndDate;
                    foreach (Welririx.Planning.IPlanInspection oPI in oPIT.PlanInspections)
                    {
                        alValue = new System.Collections.ArrayList();
                        // Only months dated before now are graphed, with the same clipped
                        // one-month window as the activity graph.
                        if (oPI.PlanInspectionDate < Welririx.Core.ServerApplication.GetDateNow())
                        {
                            dtStartDate = oPI.PlanInspectionDate;
                            dtEndDate = dtStartDate.AddMonths(1).AddDays(-1);
                            if (dtStartDate < dtPlanStart)
                            {
                                dtStartDate = dtPlanStart;
                            }
                            if (dtEndDate > dtPlanEnd)
                            {
                                dtEndDate = dtPlanEnd;
                            }
                            ResourcePlannerUtils.FindActualValuesByInspection(oPIT.AssetType.AssetType,
                                oPIT.InspectionTypeKey,
                                oPIT.PlanKey.PlanKey,
                                dtStartDate,
                                dtEndDate,
                                out actualCost,
                                out actualUnits,
                                CurrentUser.GetProvider(),
                                CurrentUser);
                            alValue.Add(oPI.PlanInspectionDate.ToShortDateString());
                            alValue.Add(oPI.PlannedQuantity);
                            alValue.Add(actualUnits);
                            if (m_bCommitted)
                            {
                                alValue.Add(oPI.PlannedCost);
                            }
                            else
                            {
                                alValue.Add(oPI.PlannedQuantity * actualCostPerUnit);
                            }
                            alValue.Add(actualCost);
                            alValue.Add(unitOfWork);
                            alValues.Add(alValue);
                        }
                    }
                    res += CallChildApplet("Welririx.WorkManagement.ResourceGraphApplet",
                                null,
                                new object[] { alValues, true, strInspType });
                }
            }

            return res;
        }

        /// <summary>
        /// Opens the activity definition popup with the current text of the control that raised the
        /// event. The choice comes back to OnActvityDefnPopupClosed.
        /// </summary>
        public Result OnActivityDefnPopup()
        {
            Result res = Result.Success;
            string sActivity = (string)GetControlValue(VContext.SourceID);
            res = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet",
                                            new Welririx.UI.Web.Events.EventDelegate(OnActvityDefnPopupClosed),
                                            new object[] { sActivity });
            return res;
        }

        /// <summary>
        /// Writes the first returned value into the source control; an empty or null return leaves
        /// it unchanged.
        /// </summary>
        public Result OnActvityDefnPopupClosed(params object[] val)
        {
            Result res = Result.Success;
            if (val != null && val.Length > 0)
            {
                res += SetControlValueContaining(VContext.SourceID, val[0].ToString());
            }
            return res;
        }
    }
}
