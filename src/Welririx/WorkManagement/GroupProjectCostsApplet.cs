/*
 * Shows a group project's summarized costs in one grid and lets the user add or delete cost rows.
 * The group project is registered in CompList under "GroupProject" by the three-argument
 * InitViewEx, and each loading path looks it up there. InitialLoad reads the ResourceUsage
 * configuration to choose a costing method and to decide whether the grid may add rows. It saves
 * the method as the "CostingMethod" state value, which LoadPrimaryComponent, DelegateCostsAdded
 * and the materials delete path read back and CleanUpStateSettings clears. Adding opens the add
 * applet with DelegateCostsAdded as its callback. Deleting reads prefixed keys from the selected
 * rows, checks per-type delete rights for each key, and reports every denied type in one message
 * box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ServerControls;
using Welririx.License;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Rdl;
using Welririx.UI.Web.Search;
using Welririx.UI.Web.Security;
using Welririx.UI.Web.Collections;

using Welririx.UI.Web.Actions;
using Welririx.Utility.Documents;
using Welririx.Web.Definitions;

using Welririx.Inventory;
using Welririx.Inventory.Transactions;
using Welririx.Documentation;
using Welririx.Contract;
using Welririx.AssetManagement.Plant;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement;
using Welririx.UI.Web.AppCache;

using static Welririx.Core.ServerApplication;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;

namespace Welririx.WorkManagement
{
    public class GroupProjectCostsApplet : ContainedVisualApplet
    {
        #region AccessPermissionIDs
        /// <summary>
        /// Access ID a user needs before the Materials menu item counts as accessible under the
        /// "Auto Record" costing method.
        /// </summary>
        protected const int CreateIssTranAccessID = 6971;

        #endregion //AccessPermissionIDs


		#region Properties

		/// <summary>
		/// Path to ascx representing view for this applet
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				// The control's path is built on the base PagePath.
				return base.PagePath + @"/GroupProject/GroupProjectCosts.ascx";
			}
		}

        /// <summary>
        /// Defines menu config file
        /// </summary>
        protected string MenuConfigFile
        {
            get
            {
                // File name only; no directory is added here.
                return "GroupCosting.config";
            }
        }



		#endregion // Properties

		#region Load Methods

        /// <summary>
        /// Load the Project after Key has been set.
        /// </summary>
        /// <returns></returns>
        protected override Result LoadPrimaryComponent()
        {
            // Starts as NoDataFound, so when no grid state or no group project is found the caller
            // sees NoDataFound rather than Success.
            Result result = Result.NoDataFound;

            // When the costs grid's own state is available, only that grid is refilled; otherwise
            // every grid state in the control values is visited.
            object oGrid = GetControlValue(@"gdCostsGrid");
            if (oGrid is GridState)
            {
                IGroupProject myGroupProject = (IGroupProject)CompList.GetByID(@"GroupProject");
                if (myGroupProject != null)
                {
                    DataSet myDS;
                    // Uses the method InitialLoad saved, so summaries match the configured costing
                    // method.
                    string costingMethod = GetStateValue(@"CostingMethod").ToString();
                    result = result + myGroupProject.SummarizeCosts(out myDS, costingMethod);

                    if (oGrid != null)
                    {
                        ((GridState)oGrid).AddData(myDS.Tables[0], false);
                    }
                }
            }
            else
            {
                //Default behaviour
                //Get costs for all grids on the form...
                IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();


                if (enumerator != null)
                {
                    while (enumerator.MoveNext())
                    {

                        if (enumerator.Value is GridState)
                        {
                            GridState oGDState = enumerator.Value as GridState;

                            IGroupProject myGroupProject
                                = (IGroupProject)CompList.GetByID("GroupProject");
                            
                            if (myGroupProject != null)
                            {
                                DataSet myDS;
                                string costingMethod
                                    = GetStateValue("CostingMethod").ToString();
                                result = result + myGroupProject.SummarizeCosts(out myDS,
                                     costingMethod);

                                // The ID includes the control decorator, so the comparison uses
                                // the decorated name, not the bare "gdCostsGrid".
                                if ((oGDState != null) &&
                                    (oGDState.ID == ControlDecorator + @"gdCostsGrid"))
                                {
                                    oGDState.AddData(myDS.Tables[0], false);
                                }

                            }
                            oGDState.Refresh(true);
                        }
                    }
                }
            }

            return result;
        }

		
		#endregion // Load Methods

        #region InitView related methods

        /// <summary>
        /// Passes straight through to the base class.
        /// </summary>
        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            return base.InitViewEx(key, ucc);
        }

        /// <summary>
        /// Passes straight through to the base class.
        /// </summary>
        public override Result InitViewEx(object key, string id)
        {
            return base.InitViewEx(key, id);
        }

        /// <summary>
        /// Passes straight through to the base class.
        /// </summary>
        public override Result InitView()
        {
            return  base.InitView();
        }


        /// <summary>
        /// Use this overload to supply the group project: it is registered under "GroupProject"
        /// before the base InitViewEx runs, and every load and delete method here looks it up by
        /// that ID. If o is not an IGroupProject, nothing is registered and later loads skip
        /// summarizing.
        /// </summary>
        public Result InitViewEx(object key, string id, object o)
        {
            Result result = Result.Success;

            //We will pass in the IGroupProject as an object and add it to the component list.
            if (o is IGroupProject)
            {
                CompList.Add((IGroupProject)o, "GroupProject");
            }

            result = base.InitViewEx(key, id);
            return result;
        }

        /// <summary>
        /// Fills grids with Costs.
        /// </summary>
        /// <returns></returns>
        protected override Result  InitialLoad()
        {
            // Sets the costing method and the grid's add permission from configuration, stores the
            // method in state, then fills the costs grid.
            Result result = Result.Success;

            //This is the only grid we know of that gets intially filled.
            Grid myGrid = (Grid)FindControl(@"gdCostsGrid");            
            DataSet myDS;
            // "No Checks" is the fallback when no ResourceUsage config or group project section
            // exists. In that case the fallback is saved to state.
            string costingMethod = "No Checks";
            bool hasAccessToAtLeastOneTabItem = false;
                        
            // Looks up the same grid as myGrid, using the generic lookup.
            Grid oGD = FindControl<Grid>(@"gdCostsGrid");
            if (oGD != null)
            {
                // The configuration is fetched by name and cast, so a "ResourceUsage" entry of
                // another type would fail the cast.
                ResourceUsageConfig rUsageConfig = 
                    (ResourceUsageConfig)Welririx.Core.ServerApplication.ConfigContext.GetConfig("ResourceUsage");
                
                if (rUsageConfig != null)
                {
                    SectionConfigElement sectionGroupProject = rUsageConfig.Config.GetSectionGroupProject();
                    
                    if (sectionGroupProject != null)
                    {
                        // A null or empty configured type also falls back to "No Checks".
                        costingMethod = sectionGroupProject.CostingMethod.Type;
                        if (costingMethod == null || costingMethod == "") costingMethod = "No Checks";
                        SaveStateValue("CostingMethod", costingMethod);
                    }
                    //iterate over menu items to look for one that has access rights
                    if (sectionGroupProject != null)
                    {
                        // Stops at the first menu item the user may access, so a single accessible
                        // item is enough to allow adding.
                        foreach (ItemConfigElement menuItemElt in sectionGroupProject.Menu.Items)
                        {
                            string name = menuItemElt.Name;
                            int accessID = menuItemElt.AccessId;
                            // Under "Auto Record", Materials counts only if the user also has
                            // access 6971; for example, a user with the Materials item's access
                            // but not 6971 falls through to the next item.
                            if ((name == "Materials") && (costingMethod == "Auto Record") && (!CurrentUser.HasAccess(CreateIssTranAccessID)))
                                continue;
                            if (CurrentUser.HasAccess(accessID))
                            {
                                //user has access right to view at least one item in the tab, exit
                                hasAccessToAtLeastOneTabItem = true;
                                break;
                            }
                        }
                    }
                    // Set only when the ResourceUsage config exists; without it CanAdd keeps
                    // whatever value the grid already had.
                    oGD.CanAdd = hasAccessToAtLeastOneTabItem;
                }
            }
            // Saved on every path, so later reads of "CostingMethod" find a value even when no
            // configuration exists.
            SaveStateValue("CostingMethod", costingMethod);

            // Without a registered group project the grid stays empty and Success is returned.
            IGroupProject myGroupProject = (IGroupProject)CompList.GetByID(@"GroupProject");
            
            if (myGroupProject != null)
            {
                result = result + myGroupProject.SummarizeCosts(out myDS, costingMethod);

                if (myGrid != null)
                {
                    myGrid.AddData(myDS.Tables[0], false);
                }
            }

            return result;
        }

        #endregion // InitView related methods
        #region Event implementations

        /// <summary>
        /// Calls the costs tab applet...
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result EventAddCost(params object[] keys)
        {
            Result result = Result.Success;

    
            IGroupProject myGroupProject = (IGroupProject)CompList.GetByID(@"GroupProject");

            result = CallChildApplet("Welririx.WorkManagement.GroupProjectCostsAddApplet", 
                                     new EventDelegate(DelegateCostsAdded),
                                                        true, myGroupProject);

            return result;
        }

        /// <summary>
        /// Callback from the add applet: summarizes costs again with the stored costing method and
        /// reloads the grid. Nothing is done when the group project or the grid state is missing.
        /// </summary>
        public Result DelegateCostsAdded(params object[] keys)
        {
            Result result = Result.Success;

            IGroupProject myGroupProject = (IGroupProject)CompList.GetByID(@"GroupProject");

            // The state is fetched by decorated name, unlike the undecorated lookup in
            // LoadPrimaryComponent.
            GridState resourceUsageGrid = (GridState)GetControlValue(GetDecoratedName(@"gdCostsGrid"));

            if ((myGroupProject != null) && (resourceUsageGrid != null))
            {
                DataSet myDS = null;
                string costingMethod = GetStateValue("CostingMethod").ToString();
                result = result + myGroupProject.SummarizeCosts(out myDS, 
                                                                costingMethod);

                resourceUsageGrid.AddData(myDS.Tables[0], false);
            }
            return result;
        }
        #endregion // Event implementations

		#region Menu Items Object Model Migration & Parsing

        /// <summary>
        /// Resolves a virtual path through Server.MapPath and parses the file into OutDoc, which is
        /// set to null first. The outcome is reported by error code: 46002 when the file does not
        /// exist, 46000 when the XML does not parse, and 46001 for other failures opening or
        /// reading it.
        /// </summary>
        private Result LoadXMLDomFromFile(string FileName, ref XmlDocument OutDoc)
        {
            Result result = Result.Success;
            OutDoc = null;

            string sFile = Page.Server.MapPath(FileName);

            if (System.IO.File.Exists(sFile))
            {
                try
                {
                    System.IO.FileStream myFile = null;
                    // ReadWrite sharing lets the file be read while another process has it open
                    // for writing.
                    myFile = new System.IO.FileStream(sFile, System.IO.FileMode.Open,
                                                System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);

                    try
                    {
                        OutDoc = new XmlDocument();
                        // With no resolver, external DTDs and entities referenced by the file are
                        // not fetched.
                        OutDoc.XmlResolver = null;
                        OutDoc.Load(myFile);
                    }
                    catch (XmlException xe)
                    {
                        result = new Result((long)46000, ResultSeverity.Error,
                            @"Menu configuration error: Failed to parse xml from " + @sFile + @" ." + xe.Message, xe);
                    }

                    myFile.Close();
                }
                catch (Exception ex)
                {
                    result = new Result((long)46001, ResultSeverity.Error,
                        @"Menu configuration error: Failed to open " + @sFile + @" ." + ex.Message, ex);
                }
            }
            else
            {
                result = new Result((long)46002, ResultSeverity.Error,
                        @"Menu configuration error: File " + @sFile + @" not found.");
            }
            return result;
        }


		#endregion // Menu Items Object Model Migration & Parsing

        #region State Management
        /// <summary>
        /// Removes the stored costing method, then lets the base class clean up its own state.
        /// </summary>
        protected override void  CleanUpStateSettings()
        {
            // clean up any state variables created by this applet
            ClearStateValue("CostingMethod");
            //force base.CleanUpStateSettings() to be called
            base.CleanUpStateSettings();
        }
        #endregion State Management

        #region Delete selected resource usages

        public void ClearResourceUsageGridSelections()
        {
            // Found by a partial match on the decorated grid name; selections are cleared and the
            // grid redrawn so deleted rows no longer appear selected.
            GridState resourceUsageGrid = (GridState)GetControlValContaining(GetDecoratedName(@"gdCostsGrid"));
            if (resourceUsageGrid != null)
            {
                resourceUsageGrid.ClearSelections();
                resourceUsageGrid.Refresh(true);
            }
        }

        /// <summary>
        /// Returns a string array of keys only for selected rows of the data grid.
        /// </summary>
        /// <returns></returns>
        private string[] GetSelectedKeys()
        {
            // create array to store IDs only
            string[] keys = null;
            // Index into keys, advanced once per selected row.
            int row = 0;
            
            
            // The decorated grid name is used as the key for the control value lookup.
            string appletName = GetDecoratedName(@"gdCostsGrid");
            if (null != appletName)
            {
                GridState grid = GetControlValue(appletName) as GridState;
                // With nothing selected, the method returns null rather than an empty array.
                if ((null != grid) && (0 < grid.SelectedRows.Count))
                {
                    keys = new string[grid.SelectedRows.Count];
                    
                    foreach (GridState.GridRow gridrow in grid.SelectedRows)
                    {
                        foreach (GridState.GridCell gridcell in gridrow.Cells)
                        {
                            // The key comes from the cell bound to "gcSummaryOrdinal". A row
                            // without such a cell leaves a null at its position, because row still
                            // advances.
                            if (null != gridcell.Column.ID && 0 == gridcell.Column.Bind.CompareTo(@"gcSummaryOrdinal"))
                            {
                                //this is a Key for the selected row
                                keys[row] = gridcell.Value.ToString();
                                break;
                            }
                        }
                        row++;
                    }
                }
            }
            return keys;
        }

        /// <summary>
        /// Each key is a type letter followed by a cost key; for example, "P17" loads plant
        /// equipment cost 17. A key that fails to load is skipped. Loaded rows are deleted when the
        /// user has the matching delete right, and denied types go into errorList, whose set
        /// semantics report each type once. Letters other than C, L, F, P, M, X and T are ignored.
        /// Both flags start false and become true on any deletion or any denial.
        /// </summary>
        public Result DeleteSelectedUsageRowsIfAccessAllows(ref string[] selectedRowsKeys, ref HashSet<string> errorList, out bool atLeastOneRowWasDeleted, out bool atLeastOneDeleteWasNotAllowed)
        {
            Result result = Result.Success;
            atLeastOneRowWasDeleted = atLeastOneDeleteWasNotAllowed = false;

            #region Delete
            if (selectedRowsKeys != null && selectedRowsKeys.Length > 0)
            {
                for (int i = 0; i < selectedRowsKeys.Length; i++)
                {
                    //element constraint: key should be of length two 
                    //key is of the form e.g. C1,  L2, F1 etc..for Equip  cost, labor cost, fleet equip cost etc
                    //1 from C1 is the chunk  identifier e.g. C stands for ContractorCost, and should be enough to determine whether we should delete update cost for contractor or service contractor or something else
                    string chunkIdentifier = string.Copy(selectedRowsKeys[i].Substring(0, 1));
                    // Everything after the first character must be an integer, or Int32.Parse
                    // throws.
                    int Id = Int32.Parse(selectedRowsKeys[i].Substring(1));
                    IComponent delComponent = null;
                    bool bDel = false;
                    switch (chunkIdentifier)
                    {
                        case "C":// Contractor/ Service Contractor
                            bool delCCPermsCont = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Contractor", @"Delete" });
                            bool delCCPermsSC = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Service Contract", @"Delete" });
                            delComponent = NewComponent<IGroupProjectContractorCost>();
                            ((IGroupProjectContractorCostBase)(IGroupProjectContractorCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            // Inside a switch, continue moves on to the next key in the for loop.
                            if (!result.IsSuccess) continue;
                            // A contract key above 1 selects the Service Contract delete right; 1
                            // or less selects the Contractor right, and the error text follows the
                            // same choice.
                            bDel = ((IGroupProjectContractorCostBase)(IGroupProjectContractorCost)delComponent).Contract.ContractKey > 1 ? delCCPermsSC : delCCPermsCont;

                            if (bDel)
                            {
                                result += delComponent.Delete();
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " +
                                    (((IGroupProjectContractorCostBase)(IGroupProjectContractorCost)delComponent).Contract.ContractKey <= 1 ? LoadLocalString(@"ResourceUsageTypeContractor", typeof(GroupProjectCostsApplet)) : LoadLocalString(@"ResourceUsageTypeServiceContract", typeof(GroupProjectCostsApplet))));
                                atLeastOneDeleteWasNotAllowed = true;
                            }

                            break;
                        case "L":// Labor
                            bool delLCPermsLab = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Labor", @"Delete" });
                            bool delLCPermsJC = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Job Class", @"Delete" });
                            delComponent = NewComponent<IGroupProjectLaborCost>();
                            ((IGroupProjectLaborCostBase)(IGroupProjectLaborCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            if (!result.IsSuccess) continue;
                            // A non-empty employee name selects the Labor right; an empty one
                            // selects Job Class.
                            bDel = ((IGroupProjectLaborCostBase)(IGroupProjectLaborCost)delComponent).Employee.Name != "" ? delLCPermsLab : delLCPermsJC;

                            if (bDel)
                            {
                                result += delComponent.Delete();
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " +
                                    (((IGroupProjectLaborCostBase)(IGroupProjectLaborCost)delComponent).Employee.Name !="" ? LoadLocalString(@"ResourceUsageTypeLabor", typeof(GroupProjectCostsApplet)) : LoadLocalString(@"ResourceUsageTypeJobClass", typeof(GroupProjectCostsApplet))));
                                atLeastOneDeleteWasNotAllowed = true;
                            }
                            break;

                        case "F":// Fleet Equipment
                            bool delFCPermsEquip = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Fleet Equipment", @"Delete" });
                            bool delFCPermsEquipType = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Fleet Equipment Type", @"Delete" });
                            delComponent = NewComponent<IGroupProjectFleetEquipmentCost>();
                            ((IGroupProjectFleetEquipmentCostBase)(IGroupProjectFleetEquipmentCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            if (!result.IsSuccess) continue;
                            // An asset key above 1 selects the Fleet Equipment right; otherwise
                            // the Fleet Equipment Type right is used.
                            bDel = ((IGroupProjectFleetEquipmentCostBase)(IGroupProjectFleetEquipmentCost)delComponent).EquipmentUnit.AssetKey > 1 ? delFCPermsEquip : delFCPermsEquipType;

                            if (bDel)
                            {
                                result += delComponent.Delete();
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " +
                                    (((IGroupProjectFleetEquipmentCostBase)(IGroupProjectFleetEquipmentCost)delComponent).EquipmentUnit.AssetKey > 1 ? LoadLocalString(@"ResourceUsageTypeFleetEquipment", typeof(GroupProjectCostsApplet)) : LoadLocalString(@"ResourceUsageTypeFleetEquipmentType", typeof(GroupProjectCostsApplet))));
                                atLeastOneDeleteWasNotAllowed = true;
                            }
                            break;

                        case "P":// Plant Equipment
                            bool delPCPermsEquip = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Plant Equipment", @"Delete" });
                            bool delPCPermsEquipType = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Plant Equipment Type", @"Delete" });
                            delComponent = NewComponent<IGroupProjectPlantEquipmentCost>();
                            ((IGroupProjectPlantEquipmentCostBase)(IGroupProjectPlantEquipmentCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            if (!result.IsSuccess) continue;
                            // An asset key above 1 selects the Plant Equipment right; otherwise
                            // the Plant Equipment Type right is used.
                            bDel = ((IGroupProjectPlantEquipmentCostBase)(IGroupProjectPlantEquipmentCost)delComponent).EquipmentUnit.AssetKey > 1 ? delPCPermsEquip : delPCPermsEquipType;

                            if (bDel)
                            {
                                result += delComponent.Delete();
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " +
                                    (((IGroupProjectPlantEquipmentCostBase)(IGroupProjectPlantEquipmentCost)delComponent).EquipmentUnit.AssetKey > 1 ? LoadLocalString(@"ResourceUsageTypePlantEquipment", typeof(GroupProjectCostsApplet)) : LoadLocalString(@"ResourceUsageTypePlantEquipmentType", typeof(GroupProjectCostsApplet))));
                                atLeastOneDeleteWasNotAllowed = true;
                            }

                            break;

                        case "M":// Part
                            bool delMCPerms = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Materials", @"Delete" });
                            delComponent = NewComponent<IGroupProjectPartCost>();
                            ((IGroupProjectPartCostBase)(IGroupProjectPartCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            if (!result.IsSuccess) continue;
                            bDel = delMCPerms;

                            if (bDel)
                            {
                                string costingMethod = GetStateValue("CostingMethod").ToString();
                                // Unless the method is "No Checks", the part cost is not deleted
                                // here. The inventory transactions applet is opened with the cost
                                // component, and OnSaveReturnFromIssueForm reloads the grid when
                                // it returns.
                                if (costingMethod != "No Checks")
                                {
                                    //current IT which creates the resource usage inv issue
                                    result += CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet", new EventDelegate(OnSaveReturnFromIssueForm), delComponent, VContext.InstanceId);
                                }
                                else
                                {
                                    result += delComponent.Delete();
                                }
                                // Set in both branches, so the grid is reloaded even when the
                                // transaction form is still open.
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " + LoadLocalString(@"ResourceUsageTypeMaterials", typeof(GroupProjectCostsApplet)));
                                atLeastOneDeleteWasNotAllowed = true;
                            }
                            break;

                        case "X":// ExtraItem
                            bool delXCPerms = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Extra Item", @"Delete" });
                            delComponent = NewComponent<IGroupProjectExtraItemCost>();
                            ((IGroupProjectExtraItemCostBase)(IGroupProjectExtraItemCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            if (!result.IsSuccess) continue;
                            bDel = delXCPerms;

                            if (bDel)
                            {
                                result += delComponent.Delete();
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " + LoadLocalString(@"ResourceUsageTypeExtraItem", typeof(GroupProjectCostsApplet)));
                                atLeastOneDeleteWasNotAllowed = true;
                            }
                            break;

                        case "T":// Tool
                            bool delTCPerms = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Tool", @"Delete" });
                            delComponent = NewComponent<IGroupProjectToolCost>();
                            ((IGroupProjectToolCostBase)(IGroupProjectToolCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            if (!result.IsSuccess) continue;
                            bDel = delTCPerms;

                            if (bDel)
                            {
                                result += delComponent.Delete();
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " + LoadLocalString(@"ResourceUsageTypeTool", typeof(GroupProjectCostsApplet)));
                                atLeastOneDeleteWasNotAllowed = true;
                            }
                            break;

                        case "V":// Vehicle
                            bool delVCPermsVeh = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Vehicle", @"Delete" });
                            bool delVCPermsVehType = CurrentUser.HasAccess(new string[] { @"Work Management", @"Group Project", @"Resource Usage", @"Vehicle Type", @"Delete" });
                            delComponent = NewComponent<IGroupProjectVehicleCost>();
                            ((IGroupProjectVehicleCostBase)(IGroupProjectVehicleCost)delComponent).CostKey = Id;
                            result += delComponent.LoadByKey();
                            if (!result.IsSuccess) continue;
                            // A vehicle asset key above 1 selects the Vehicle right; otherwise
                            // Vehicle Type.
                            bDel = ((IGroupProjectVehicleCostBase)(IGroupProjectVehicleCost)delComponent).Vehicle.AssetKey > 1 ? delVCPermsVeh : delVCPermsVehType;

                            if (bDel)
                            {
                                result += delComponent.Delete();
                                atLeastOneRowWasDeleted = true;
                            }
                            else
                            {
                                errorList.Add(@"Resource Usage Type: " +
                                    (((IGroupProjectVehicleCostBase)(IGroupProjectVehicleCost)delComponent).Vehicle.AssetKey > 1 ? LoadLocalString(@"ResourceUsageTypeVehicle", typeof(GroupProjectCostsApplet)) : LoadLocalString(@"ResourceUsageTypeVehicleType", typeof(GroupProjectCostsApplet))));
                                atLeastOneDeleteWasNotAllowed = true;

                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            #endregion // Delete
            
            return result;
        }

        /// <summary>
        /// Runs the delete over the selected keys. On success, it reloads and clears selections if
        /// anything was deleted, and it shows one message naming every denied type. A failed result
        /// skips both steps.
        /// </summary>
        public Result OnDeleteSelectedUsage()
        {
            Result result = Result.Success;
            bool atLeastOneRowWasDeleted, atLeastOneDeleteWasNotAllowed = false;
            HashSet<string> errorList = new HashSet<string>();
            string[] selectedRowsKeys = GetSelectedKeys();

            result = DeleteSelectedUsageRowsIfAccessAllows(ref selectedRowsKeys, ref errorList, out atLeastOneRowWasDeleted, out atLeastOneDeleteWasNotAllowed);

            if (result.IsSuccess)
            {
                if (atLeastOneRowWasDeleted)
                {
                    LoadPrimaryComponent();
                    ClearResourceUsageGridSelections();
                }
                if (atLeastOneDeleteWasNotAllowed)
                {
                    string[] errorListMsg = new string[errorList.Count];
                    errorList.CopyTo(errorListMsg);

                    // The denied type names are joined with ", " into a single argument of the
                    // localized message.
                    OpenMessageBox(LoadLocalString(@"ResourceUsageTypeInsufficientAccessRights", typeof(GroupProjectCostsApplet), new string[] {string.Join(@", ", errorListMsg) }));
                }
            }
            return result;
        }
        #endregion //Delete selected resource usages

        #region callback methods
        /// <summary>
        /// Callback from the inventory transaction form opened for part costs; it reloads the costs
        /// so the grid reflects the change.
        /// </summary>
        public Result OnSaveReturnFromIssueForm(params object[] objs)
        {
            Result result = Result.Success;
            result = LoadPrimaryComponent();
            return result;
        }
        #endregion //callback methods
    }
}
