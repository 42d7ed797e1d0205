/*
 * Drives a work order's costs tab. It summarizes the work order's resource usage into a costs
 * grid, decides whether the grid may add rows, and deletes selected usage rows under per-type
 * delete permissions. InitViewEx places the work order in CompList under "WorkOrder", and
 * InitialLoad saves the costing method to state as "CostingMethod". LoadPrimaryComponent,
 * DelegateCostsAdded and the delete path read both back and call ToString on the state value, so
 * InitialLoad must run first. Adding goes through a child applet whose return reloads the grid and
 * notifies the parent. Deleting reads each selected row's summary ordinal, removes the matching
 * cost records, reloads the grid and reports denied types in one message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Web;
using Welririx.AssetManagement;
using Welririx.WorkManagement;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Applet behind the costs tab control. It uses base-class services for control lookup
    /// (FindControl, GetControlValue), state (SaveStateValue, GetStateValue, ClearStateValue),
    /// child applets and permission checks through CurrentUser.
    /// </summary>
    public class WorkOrderCostsApplet : Welririx.UI.Web.ContainedVisualApplet
    {
        /// <summary>
        /// Access ID the user must also hold before a "Materials" menu item can enable adding rows
        /// when the costing method is "Auto Record"; InitialLoad checks it.
        /// </summary>
        protected const int CreateIssTranAccessID = 6971;
        /// <summary>
        /// Control loaded for this applet, resolved under PagePath; for example, a PagePath of
        /// "/Work" gives "/Work/CostsTab.ascx".
        /// </summary>
        protected override string PageUrl
        {
            get { return this.PagePath + "/CostsTab.ascx"; }
        }

        protected string MenuConfigFile
        {
            get { return "Costing.config"; }
        }

        public WorkOrderCostsApplet()
        {
        }

        /// <summary>
        /// Rebuilds the cost rows from the work order and pushes them into the grid's state, by one
        /// of two routes depending on whether the plain "gdCostsGrid" control value holds a
        /// GridState. The result variable is never reassigned, so callers such as
        /// OnSaveReturnFromIssueForm receive Result.NoDataFound.
        /// </summary>
        protected override Welririx.Core.Result LoadPrimaryComponent()
        {
            Result result = Result.NoDataFound;

            // This is called from the FormSave, getting a grid wants to refresh itself, since its population is dependent
            // on the Main Panel.
            object gdCostsGrid = GetControlValue("gdCostsGrid");
            // A GridState under the undecorated name means the grid's state is directly at hand;
            // otherwise the decorated entry has to be found by scanning all control values.
            if (gdCostsGrid is GridState)
            {
                IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
                if (wo != null)
                {
                    DataSet dataSet;
                    // CostingMethod is read from the state that InitialLoad saved, so the grid is
                    // summarized with the same method it was first filled with.
                    string costingMethod = GetStateValue("CostingMethod").ToString();
                    wo.SummarizeWorkManagementCosts(out dataSet, costingMethod);
                    if (gdCostsGrid != null)
                    {
                        ((GridState)gdCostsGrid).AddData(dataSet.Tables[0], false);
                    }
                }
            }
            else
            {
                // this is called from the parent applet, an update to regain control values are needed, loop through
                // control values and locate our grid.
                System.Collections.IDictionaryEnumerator enCVal = VContext.ControlValues.GetEnumerator();
                if (enCVal != null)
                {
                    while (enCVal.MoveNext())
                    {
                        // Each GridState in the control values is visited, but only the one whose
                        // ID equals ControlDecorator + "gdCostsGrid" receives the new rows; with a
                        // decorator of "wo1_", the match is "wo1_gdCostsGrid".
                        if (enCVal.Value is GridState)
                        {
                            GridState gs = enCVal.Value as GridState;
                            IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
                            if (wo != null)
                            {
                                DataSet ds;
                                string costingMethod = GetStateValue("CostingMethod").ToString();
                                // The summary is recomputed for every GridState visited, before
                                // the ID check decides whether this one is the costs grid.
                                wo.SummarizeWorkManagementCosts(out ds, costingMethod);
                                if (gs != null && gs.ID == ControlDecorator + "gdCostsGrid")
                                {
                                    gs.AddData(ds.Tables[0], false);
                                }
                            }
                            // Refresh runs for each GridState in the loop, whether or not the work
                            // order was found or the ID matched.
                            gs.Refresh(true);
                        }
                    }
                }
            }
            return result;
        }

        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            return base.InitViewEx(key, ucc);
        }

        public override Result InitViewEx(object key, string id)
        {
            return base.InitViewEx(key, id);
        }

        public override Result InitView()
        {
            return base.InitView();
        }

        /// <summary>
        /// Overload that takes the work order to show. When o is an IWorkOrder, it is registered in
        /// CompList as "WorkOrder" before base initialization, so later GetByID("WorkOrder") calls
        /// in this class can find it. Any other o is ignored, and the result of base.InitViewEx is
        /// returned.
        /// </summary>
        public Result InitViewEx(object key, string id, object o)
        {
            Result result = Result.Success;
            if (o is IWorkOrder)
            {
                CompList.Add((IWorkOrder)o, "WorkOrder");
            }
            result = base.InitViewEx(key, id);

            return result;
        }

        /// <summary>
        /// Sets up the grid on first load. It picks the costing method from the work order section
        /// of the "ResourceUsage" configuration and enables adding when the user can access a menu
        /// item of that section. It then fills the grid from the work order summary and lets the
        /// work order's usage workflow setting turn adding off again. Results of the workflow loads
        /// are added into the returned result.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            Grid gdCostsGrid = (Grid)FindControl("gdCostsGrid");
            DataSet dataSet;
            // "No Checks" stays in use when the grid, config or section is missing; it is saved
            // to state in every case, so later reads of CostingMethod always find a value.
            string costingMethod = "No Checks";
            // Stays false unless a menu item grants access, so a section with no items, or none
            // the user can reach, leaves adding disabled.
            bool createEnabled = false;
            Grid grid = this.FindControl<Grid>("gdCostsGrid");
            if (grid != null)
            {
                ResourceUsageConfig config = (ResourceUsageConfig)ServerApplication.ConfigContext.GetConfig("ResourceUsage");
                if (config != null)
                {
                    SectionConfigElement section = config.Config.GetSectionWorkOrder();
                    if (section != null)
                    {
                        //Use the configured costing method, defaulting to no checks
                        costingMethod = section.CostingMethod.Type;
                        // A null or empty configured type falls back to "No Checks", the only
                        // method under which material rows are deleted directly rather than
                        // through the inventory transactions applet.
                        if (costingMethod == null || costingMethod == "")
                        {
                            costingMethod = "No Checks";
                        }
                        this.SaveStateValue("CostingMethod", costingMethod);
                    }
                    //Loop through the menu config from the section
                    if (section != null)
                    {
                        // The first item the user has access to enables adding and ends the loop.
                        // Under "Auto Record" costing, a "Materials" item is passed over unless
                        // the user also holds CreateIssTranAccessID. For example, items Materials
                        // (accessible, but no CreateIssTranAccessID) then Labor (no access) leave
                        // createEnabled false.
                        foreach (ItemConfigElement item in section.Menu.Items)
                        {
                            string itemName = item.Name;
                            int itemAccess = item.AccessId;

                            if (itemName == "Materials" && costingMethod == "Auto Record" && CurrentUser.HasAccess(CreateIssTranAccessID) == false)
                            {
                                //skip
                            }
                            else if (CurrentUser.HasAccess(itemAccess))
                            {
                                createEnabled = true;
                                break;
                            }
                        }
                    }
                    // CanAdd is set only when the configuration exists; without it the grid keeps
                    // whatever CanAdd value it already had.
                    grid.CanAdd = createEnabled;
                }
            }
            this.SaveStateValue("CostingMethod", costingMethod);

            IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
            if (wo != null)
            {
                // The grid is filled using the costing method just saved to state, so it matches
                // the later refresh paths that read that state value.
                wo.SummarizeWorkManagementCosts(out dataSet, costingMethod);
                if (gdCostsGrid != null)
                {
                    gdCostsGrid.AddData(dataSet.Tables[0], false);
                }
            }

            // check to see if the usage tab should be shown from activity or activity definition work flow, when the opened
            // from a work order
            IActivityWorkFlowCollection waFillColl;
            waFillColl = (IActivityWorkFlowCollection)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
            waFillColl.Milestone = wo.Milestone.MilestoneKey;

            // The milestone key decides where the usage setting comes from: above 1, the activity
            // workflow for that milestone; otherwise, the constraint on the work order's activity
            // definition.
            if (wo.Milestone.MilestoneKey > 1)
            {
                waFillColl.WorkFlowItem = "Usage";
                result += waFillColl.Load();

                // Only the first loaded workflow entry is consulted. A CreateOption of
                // "CreateUsageDisplayOnly" turns adding off even if a menu item enabled it.
                if (result.IsSuccess && waFillColl.Count > 0)
                {
                    IActivityWorkFlow wf = (IActivityWorkFlow)waFillColl[0];
                    if (wf.CreateOption == "CreateUsageDisplayOnly")
                    {
                        gdCostsGrid.CanAdd = false;
                    }
                }
            }
            else
            {
                IActivityConstraint wfConstraint;
                wfConstraint = (IActivityConstraint)this.NewComponent("Welririx.WorkManagement.ActivityConstraint");
                wfConstraint.Activity.ActivityDefinitionKey = wo.Activity.ActivityDefinitionKey;
                wfConstraint.WorkFlowItem = "Usage";
                result += wfConstraint.LoadByID();

                // Adding is turned off only when the constraint loaded with data and is marked
                // display-only; a constraint with no data leaves CanAdd as the menu loop set it.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    if (wfConstraint.CreateOption == "CreateUsageDisplayOnly")
                    {
                        gdCostsGrid.CanAdd = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Opens the add-cost child applet with the work order and registers DelegateCostsAdded as
        /// the callback run when it returns; the keys argument is not read.
        /// </summary>
        public Result EventAddCost(params object[] keys)
        {
            Result result = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
            result = this.CallChildApplet("Welririx.WorkManagement.WorkOrderCostsAddApplet", new EventDelegate(DelegateCostsAdded), true, wo);

            return result;
        }

        /// <summary>
        /// Callback after costs are added. It rebuilds the summary into the grid state found under
        /// the decorated grid name, then notifies the parent through its "ResourceUsageUpdate"
        /// delegate. The parent is notified even when the work order or grid state is missing, and
        /// its result is added to the returned one.
        /// </summary>
        public Result DelegateCostsAdded(params object[] keys)
        {
            Result result = Result.Success;
            IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
            // The grid state is looked up under the decorated name here, whereas
            // LoadPrimaryComponent first tries the plain name.
            GridState gs = (GridState)GetControlValue(GetDecoratedName("gdCostsGrid"));
            if (wo != null && gs != null)
            {
                DataSet dataSet = null;
                string costingMethod = GetStateValue("CostingMethod").ToString();
                wo.SummarizeWorkManagementCosts(out dataSet, costingMethod);
                gs.AddData(dataSet.Tables[0], false);
            }

            result += this.CallParentDelegate("ResourceUsageUpdate");
            return result;
        }

        #region XML Config File
        // File IO
        private Result LoadXMLDomFromFile(string FileName, ref System.Xml.XmlDocument OutDoc)
        {
            // Loads an XML document from a site-relative file name mapped through Server.MapPath.
            // Outcomes carry distinct codes: 46000 when the content fails to parse, 46001 when
            // opening or reading fails in another way, and 46002 when the file does not exist.
            Result result = Result.Success;
            // OutDoc is reset first, so a missing file leaves it null. On a parse failure it holds
            // the document created before Load rather than null, so callers should check the
            // result, not OutDoc.
            OutDoc = null;
            string FullPath = this.Page.Server.MapPath(FileName);
            if (System.IO.File.Exists(FullPath))
            {
                try
                {
                    System.IO.FileStream FileStr = null;
                    // Opened read-only with FileShare.ReadWrite, so the read does not block, and
                    // is not blocked by, others who have the file open for reading or writing.
                    FileStr = new System.IO.FileStream(FullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    try
                    {
                        OutDoc = new System.Xml.XmlDocument();
                        // A null XmlResolver stops Load from fetching external resources, such as
                        // a DTD or external entities referenced by the file.
                        OutDoc.XmlResolver = null;
                        OutDoc.Load(FileStr);
                    }
                    catch (System.Xml.XmlException Xe)
                    {
                        result = new Result(46000, ResultSeverity.Severe, "Menu configuration error: Failed to parse xml from " + FullPath + " ." + Xe.Message, Xe);
                    }
                    FileStr.Close();
                }
                catch (Exception E)
                {
                    result = new Result(46001, ResultSeverity.Severe, "Menu configuration error: Failed to open " + FullPath + " ." + E.Message, E);
                }
            }
            else
            {
                result = new Result(46002, ResultSeverity.Severe, "Menu configuration error: File " + FullPath + " not found.");
            }
            return result;
        }

        /// <summary>
        /// Drops the CostingMethod state value saved by InitialLoad; any later read of it needs
        /// InitialLoad to run again.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            this.ClearStateValue("CostingMethod");
            base.CleanUpStateSettings();
        }
        #endregion

        #region Grid Specific functions
        /// <summary>
        /// Clears every selection in the costs grid state and redraws the grid;
        /// OnDeleteSelectedUsage calls it after deleting so the removed rows are not left selected.
        /// </summary>
        public void ClearResourceUsageGridSelections()
        {
            GridState gs = (GridState)GetControlValContaining(GetDecoratedName("gdCostsGrid"));
            if (gs != null)
            {
                gs.ClearSelections();
                gs.Refresh(true);
            }
        }

        /// <summary>
        /// Returns the summary ordinal of each selected row. Its first character
        /// is the usage type, the rest is the cost key:
        /// C (contractor)
        /// L (labor)
        /// F (fleet)
        /// P (plant)
        /// M (material)
        /// X (extra item)
        /// T (tool)
        /// V (vehicle)
        /// </summary>
        private string[] GetSelectedKeys()
        {
            // Returns null when the grid name, its state or any selection is missing. Otherwise it
            // returns one entry per selected row, in SelectedRows order. An entry stays null for a
            // row with no cell bound to "gcSummaryOrdinal". rrow advances for every row, so
            // entries stay aligned with SelectedRows.
            string[] retValue = null;
            int rrow = 0;
            string gridID = GetDecoratedName("gdCostsGrid");
            if (gridID != null)
            {
                GridState gs = GetControlValue(gridID) as GridState;
                if (gs != null && gs.SelectedRows.Count > 0)
                {
                    retValue = new string[gs.SelectedRows.Count];
                    foreach (GridState.GridRow gsr in gs.SelectedRows)
                    {
                        foreach (GridState.GridCell gc in gsr.Cells)
                        {
                            // The cell is matched by its column's Bind name; the column ID only
                            // has to be non-null.
                            if (gc.Column.ID != null && gc.Column.Bind.CompareTo("gcSummaryOrdinal") == 0)
                            {
                                retValue[rrow] = gc.Value.ToString();
                                break;
                            }
                        }
                        rrow++;
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Access error won't show label and
        /// so keep track of values and return an errorList for later use.
        /// </summary>
        /// <param name="errorList">the label that should be displayed since
        /// when errors occur, function stops early</param>
        /// <param name="atLeastOneRowWasDeleted">used to track of some functions
        /// worked</param>
        /// <param name="atLeastOneDeleteWasNotAllowed">used to keep track of delete options</param>
        public Result DeleteSelectedUsageRowsIfAccessAllows(ref string[] selectedRowsKeys, ref HashSet<string> errorList, out bool atLeastOneRowWasDeleted, out bool atLeastOneDeleteWasNotAllowed)
        {

            // Each key starts with a one-letter usage type followed by the numeric cost key; for
            // example, "L42" loads the labor cost with CostKey 42. Null or empty input returns
            // Result.Success with both flags false. Each load, delete and lookup result is added
            // into x, later IsSuccess checks read that combined value, and x is returned.
            Result x = Result.Success;
            atLeastOneRowWasDeleted = false;
            atLeastOneDeleteWasNotAllowed = false;
            IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
            if (selectedRowsKeys != null && selectedRowsKeys.Length > 0)
            {
                for (int i = 0; i < selectedRowsKeys.Length; i++)
                {
                    string type = String.Copy(selectedRowsKeys[i].Substring(0, 1));
                    // int.Parse throws FormatException when the rest of the key is not a whole
                    // number; for example, a key of just "L" leaves an empty string.
                    int costKey = int.Parse(selectedRowsKeys[i].Substring(1));
                    IComponent comp = null;
                    bool hasAccess = false;
                    string errorMsg;
                    // A letter with no case here is skipped without touching the flags or
                    // errorList.
                    switch (type)
                    {
                        //===================Contractor=====================
                        case "C":
                            // Both permissions are read before loading, because the loaded cost
                            // decides which one applies.
                            bool deleteContractorAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Contractor", "Delete" });
                            bool deleteContractAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Service Contract", "Delete" });
                            comp = NewComponent<IContractorCost>();
                            ((IContractorCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                // A ContractKey above 1 selects the Service Contract permission
                                // and label; otherwise the Contractor ones apply. For example,
                                // ContractKey 7 needs Service Contract Delete, and ContractKey 1
                                // needs Contractor Delete.
                                hasAccess = (((IContractorCost)comp).Contract.ContractKey > 1) ? deleteContractAccess : deleteContractorAccess;
                                errorMsg = (((IContractorCost)comp).Contract.ContractKey > 1) ? this.LoadLocalString("ResourceUsageTypeServiceContract", typeof(WorkOrderCostsApplet)) : this.LoadLocalString("ResourceUsageTypeContractor", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    x += comp.Delete();
                                    if (x.IsSuccess)
                                    {
                                        // After the stored record is deleted, its copy in the work
                                        // order's ContractorCosts is found by primary key and
                                        // removed, so the work order in memory matches the summary
                                        // rebuilt afterwards; comp is reassigned to that
                                        // collection item.
                                        x += wo.ContractorCosts.FindByKey(comp.PrimaryKey, out comp);
                                        if (x.IsSuccess)
                                        {
                                            wo.ContractorCosts.Remove(comp);
                                        }
                                    }
                                    // Set as soon as access allows; OnDeleteSelectedUsage uses it
                                    // to decide whether to reload the grid.
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    // errorList is a set, so several denied rows of one type add a
                                    // single label; two denied contractor rows yield one
                                    // contractor label.
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #region===========resourceUsageTypeLabor=============
                        case "L":
                            bool deleteLaborAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Labor", "Delete" });
                            bool deleteJobClassAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Job Class", "Delete" });
                            comp = NewComponent<ILaborCost>();
                            ((ILaborCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                // A labor row with a non-empty employee name needs the Labor
                                // permission; one with an empty name needs Job Class.
                                hasAccess = (((ILaborCost)comp).Employee.Name != "") ? deleteLaborAccess : deleteJobClassAccess;
                                errorMsg = (((ILaborCost)comp).Employee.Name != "") ? this.LoadLocalString("ResourceUsageTypeLabor", typeof(WorkOrderCostsApplet)) : this.LoadLocalString("ResourceUsageTypeJobClass", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    x += comp.Delete();
                                    if (x.IsSuccess)
                                    {
                                        x += wo.LaborCosts.FindByKey(comp.PrimaryKey, out comp);
                                        if (x.IsSuccess)
                                        {
                                            wo.LaborCosts.Remove(comp);
                                        }
                                    }
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #endregion
                        #region==============FleetEquipment====================
                        case "F":
                            bool deleteFleetEquipmentAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Fleet Equipment", "Delete" });
                            bool deleteFleetEquipmentTypeAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Fleet Equipment Type", "Delete" });
                            comp = NewComponent<IFleetEquipmentCost>();
                            ((IFleetEquipmentCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                // An EquipmentUnit AssetKey above 1 selects the Fleet Equipment
                                // permission and label; otherwise the Fleet Equipment Type ones
                                // apply.
                                hasAccess = (((IFleetEquipmentCost)comp).EquipmentUnit.AssetKey > 1) ? deleteFleetEquipmentAccess : deleteFleetEquipmentTypeAccess;
                                errorMsg = (((IFleetEquipmentCost)comp).EquipmentUnit.AssetKey > 1) ? this.LoadLocalString("ResourceUsageTypeFleetEquipment", typeof(WorkOrderCostsApplet)) : this.LoadLocalString("ResourceUsageTypeFleetEquipmentType", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    x += comp.Delete();
                                    if (x.IsSuccess)
                                    {
                                        x += wo.FleetEquipmentCosts.FindByKey(comp.PrimaryKey, out comp);
                                        if (x.IsSuccess)
                                        {
                                            wo.FleetEquipmentCosts.Remove(comp);
                                        }
                                    }
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #endregion
                        #region===============PlantEquipment====================
                        case "P":
                            bool deletePlantEquipmentAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Plant Equipment", "Delete" });
                            bool deletePlantEquipmentTypeAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Plant Equipment Type", "Delete" });
                            comp = NewComponent<IPlantEquipmentCost>();
                            ((IPlantEquipmentCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                // An EquipmentUnit AssetKey above 1 selects the Plant Equipment
                                // permission and label; otherwise the Plant Equipment Type ones
                                // apply.
                                hasAccess = (((IPlantEquipmentCost)comp).EquipmentUnit.AssetKey > 1) ? deletePlantEquipmentAccess : deletePlantEquipmentTypeAccess;
                                errorMsg = (((IPlantEquipmentCost)comp).EquipmentUnit.AssetKey > 1) ? this.LoadLocalString("ResourceUsageTypePlantEquipment", typeof(WorkOrderCostsApplet)) : this.LoadLocalString("ResourceUsageTypePlantEquipmentType", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    x += comp.Delete();
                                    if (x.IsSuccess)
                                    {
                                        x += wo.PlantEquipmentCosts.FindByKey(comp.PrimaryKey, out comp);
                                        if (x.IsSuccess)
                                        {
                                            wo.PlantEquipmentCosts.Remove(comp);
                                        }
                                    }
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #endregion
                        #region======Material======
                        case "M":
                            bool deleteMaterialAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Materials", "Delete" });
                            comp = NewComponent<IMaterialCost>();
                            ((IMaterialCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                // Materials have a single delete permission, but how the delete is
                                // carried out depends on the saved costing method.
                                hasAccess = deleteMaterialAccess;
                                errorMsg = this.LoadLocalString("ResourceUsageTypeMaterials", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    string costingMethod = GetStateValue("CostingMethod").ToString();
                                    switch (costingMethod)
                                    {
                                        // Only under "No Checks" is the record deleted here and
                                        // removed from the work order's MaterialCosts.
                                        case ("No Checks"):
                                            x += comp.Delete();
                                            if (x.IsSuccess)
                                            {
                                                x += wo.MaterialCosts.FindByKey(comp.PrimaryKey, out comp);
                                                if (x.IsSuccess)
                                                {
                                                    wo.MaterialCosts.Remove(comp);
                                                }
                                            }
                                            break;
                                            
                                        default:
                                            // Any other costing method hands the cost and this
                                            // applet's instance ID to the inventory
                                            // TransactionsApplet; the record is not deleted here.
                                            // OnSaveReturnFromIssueForm reloads the grid when that
                                            // applet returns. The row still sets
                                            // atLeastOneRowWasDeleted.
                                            x += this.CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet", new EventDelegate(OnSaveReturnFromIssueForm), comp, base.VContext.InstanceId);
                                            break;
                                    }
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #endregion
                        #region=========ExtraItem========
                        case "X":
                            bool deleteExtraItemAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Extra Item", "Delete" });
                            comp = NewComponent<IExtraItemCost>();
                            ((IExtraItemCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                hasAccess = deleteExtraItemAccess;
                                errorMsg = this.LoadLocalString("ResourceUsageTypeExtraItem", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    x += comp.Delete();
                                    if (x.IsSuccess)
                                    {
                                        x += wo.ExtraItemCosts.FindByKey(comp.PrimaryKey, out comp);
                                        if (x.IsSuccess)
                                        {
                                            wo.ExtraItemCosts.Remove(comp);
                                        }
                                    }
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #endregion
                        #region===========tool==============
                        case "T":
                            bool deleteToolAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Tool", "Delete" });
                            comp = NewComponent<IToolCost>();
                            ((IToolCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                hasAccess = deleteToolAccess;
                                errorMsg = this.LoadLocalString("ResourceUsageTypeTool", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    x += comp.Delete();
                                    if (x.IsSuccess)
                                    {
                                        x += wo.ToolCosts.FindByKey(comp.PrimaryKey, out comp);
                                        if (x.IsSuccess)
                                        {
                                            wo.ToolCosts.Remove(comp);
                                        }
                                    }
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #endregion
                        #region======Vehicle===========
                        case "V":
                            bool deleteVehicleAccess = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Vehicle", "Delete" });
                            bool deleteVehicleType = CurrentUser.HasAccess(new string[] { "Work Management", "Work Order", "Resource Usage", "Vehicle Type", "Delete" });
                            comp = NewComponent<IVehicleCost>();
                            ((IVehicleCost)comp).CostKey = costKey;
                            x += comp.LoadByKey();
                            if (x.IsSuccess)
                            {
                                // A Vehicle AssetKey above 1 selects the Vehicle permission and
                                // label; otherwise the Vehicle Type ones apply.
                                hasAccess = (((IVehicleCost)comp).Vehicle.AssetKey > 1) ? deleteVehicleAccess : deleteVehicleType;
                                errorMsg = (((IVehicleCost)comp).Vehicle.AssetKey > 1) ? this.LoadLocalString("ResourceUsageTypeVehicle", typeof(WorkOrderCostsApplet)) : this.LoadLocalString("ResourceUsageTypeVehicleType", typeof(WorkOrderCostsApplet));
                                if (hasAccess)
                                {
                                    x += comp.Delete();
                                    if (x.IsSuccess)
                                    {
                                        x += wo.VehicleCosts.FindByKey(comp.PrimaryKey, out comp);
                                        if (x.IsSuccess)
                                        {
                                            wo.VehicleCosts.Remove(comp);
                                        }
                                    }
                                    atLeastOneRowWasDeleted = true;
                                }
                                else
                                {
                                    errorList.Add(errorMsg);
                                    atLeastOneDeleteWasNotAllowed = true;
                                }
                            }
                            break;
                        #endregion
                    }
                }
            }
            return x;
        }

        /// <summary>
        /// Deletes the selected rows. If any were deleted, it reloads the grid and clears the
        /// selection. It shows one message listing the denied type labels joined by ", ". Both
        /// follow-ups run only when the combined result succeeds; for example, an allowed labor row
        /// plus a denied tool row reloads the grid and names the tool type.
        /// </summary>
        public Result OnDeleteSelectedUsage()
        {
            Result x = Result.Success;
            bool atLeastOneRowWasDeleted;
            bool atLeastOneDeleteWasNotAllowed;
            HashSet<string> errorList = new HashSet<string>();
            // With no selection this is null; the delete method then returns success with both
            // flags false, so neither follow-up runs.
            string[] selectedRowsKeys = GetSelectedKeys();
            x = DeleteSelectedUsageRowsIfAccessAllows(ref selectedRowsKeys, ref errorList, out atLeastOneRowWasDeleted, out atLeastOneDeleteWasNotAllowed);
            if (x.IsSuccess)
            {
                if (atLeastOneRowWasDeleted)
                {
                    // The result of this reload is not added to x.
                    this.LoadPrimaryComponent();
                    ClearResourceUsageGridSelections();
                }
                if (atLeastOneDeleteWasNotAllowed)
                {
                    string[] errorMessages = new string[errorList.Count];
                    errorList.CopyTo(errorMessages);
                    this.OpenMessageBox(this.LoadLocalString("ResourceUsageTypeInsufficientAccessRights", typeof(WorkOrderCostsApplet), string.Join(", ", errorMessages)));
                }
            }
            return x;
        }
        /// <summary>
        /// Callback from the inventory TransactionsApplet opened by the material delete path; it
        /// reloads the grid and returns LoadPrimaryComponent's result.
        /// </summary>
        public Result OnSaveReturnFromIssueForm(params object[] objs)
        {
            Result result = Result.Success;
            result = LoadPrimaryComponent();
            return result;
        }
        #endregion
    }
}
