/*
 * Handles the work order viewer's failure grid, its optional Warranty and Spot Inspections tabs,
 * and its Schedule tab. Add and update events on the gFailures grid check the entered failure code
 * against the work order's asset type and unit type, then save grid rows; deleting the last
 * failure clears the work order's asset-failure flag. Schedule methods load four schedule
 * collections (employee, fleet equipment, plant equipment, vehicle) filtered by work order number
 * and open the scheduling child applet. Its close handler, OnScheduledResourcesClosed, writes the
 * returned dates and assignee back to the work order. Almost every method fetches the same work
 * order from CompList under bo_WorkOrder and reads grid contents from control state, so changes
 * made by one handler are seen by the next.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Framework;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.AddressManagement;
using Welririx.AssetManagement;
using Welririx.CRM;
using Welririx.ResourcesManager.Scheduling;
using System.Collections;
using Welririx.Resources;
using Resources = Welririx.Resources;
using Welririx.Security.BusinessObjects;


namespace Welririx.WorkManagement
{
    public partial class WorkOrderViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
        #region Failure Code

	    /// <summary>
	    /// Invoke when failure code popup is closed.  Process the selected failure code.
	    /// </summary>
	    /// <param name="keys"></param>
	    /// <returns></returns>
	    public Result OnFailureCodePopupClosed(params object[] keys)
	    {
	        Result rs = Result.Success;
            // Work happens only when the popup returned a GridState and a PopupSession value was
            // saved; otherwise Success is returned and nothing changes.
            if (keys != null && keys.Length > 0 && keys[0] is GridState && GetStateValue("PopupSession") != null)
            {   
                // The PopupSession value is the first argument to SetControlValue below, so it
                // names the control that receives the chosen failure code.
                string failureDesc = (string) GetStateValue("PopupSession");
                GridState gridState = keys[0] as GridState;
                if (gridState != null && gridState.SelectedRows.Count > 0)
                {
                    // With several selected rows, each one writes to the same control and the same
                    // editor cell, so the last selected row wins.
                    foreach (GridState.GridRow row in gridState.SelectedRows)
                    {
                        SetControlValue(failureDesc, row.Cells["Failure"].Value.ToString());
                        string gridName = GetDecoratedName("gFailures");
                        GridState gs = GetControlValue(gridName) as GridState;
                        // The description goes into the gcDesc column of the gFailures row keyed
                        // _EDITOR_RECORD_. Using += keeps any failed Result from the cell update.
                        rs += gs.SetCellValue("_EDITOR_RECORD_", gs.Columns["gcDesc"], row.Cells["Description"].Value.ToString());
                    }
                }
            }
	        return rs;
	    }

        /// <summary>
         /// Add a new Failure, failure description does not exist
         /// </summary>
         /// <returns></returns>
         public Result OnAddFailures()
         {
             Result rs = Result.Success;
             bool bValid = false;
             // gb is only null-checked here; the row data itself is read through
             // GetFailuresCellData and the grid is fetched again as gd further down.
             GridState gb = (GridState)GetControlValueContaining("gFailures");
             IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
             if (work != null && gb != null)
             {
                // The failure code must suit these two values: the work order's asset type number
                // and its asset's unit type.
                int nWOAssetType = work.AssetType.AssetType;
                string sWOUnitType = work.Asset.UnitType;
                IFailure fail = (IFailure)NewComponent("Welririx.AssetManagement.Failure");
                if (fail != null)
                {
                   // The code comes from the single added row of gFailures, matched by column
                   // Bind; when there isn't exactly one added row, GetFailuresCellData's default
                   // is looked up instead.
                   fail.Failure = GetFailuresCellData("FailureDefinition.Failure", true).ToString();
                   rs = fail.LoadByID();
                   // A code is accepted only if it loads with data; a failed load or NoDataFound
                   // takes the InvalidFailCode branch below.
                   if (rs.IsSuccess && !rs.IsNoDataFound)
                   {
                       bValid = true;

                       // A failure with no asset-failure links is valid for every asset; once
                       // links exist, at least one of them must match the work order.
                       if (fail.AssetFailures.Count > 0)
                       {
                           bValid = false;
                           foreach (IAssetFailure assFail in fail.AssetFailures)
                           {
                               if (assFail.AssetType.AssetType == nWOAssetType)
                               {
                                   // A link with a blank or whitespace unit type matches every
                                   // unit type of its asset type. Example: work order asset type
                                   // 3, unit type "A"; link (3, "A") or (3, "") passes, (3, "B")
                                   // or (4, "A") does not.
                                   if (assFail.UnitType == sWOUnitType || assFail.UnitType.Trim().Equals(""))
                                   {
                                        bValid = true;
                                        break;
                                   }
                               }
                           }
                           if (!bValid)
                           {
                               string msg = "InvalidFailCodeForAsset";
                               LoadLocalString(ref msg, msg, new string[] { });
                               string name = GetDecoratedName("gFailures");
                               // The validation key is the decorated grid name, "!", then the
                               // column id, which ties the message to the gcFailure column of that
                               // grid.
                               SetValidationMessage(name + @"!" + "gcFailure", msg);
                           }
                       }
                   }
                   else
                   {
                       bValid = false;
                       string msg = "InvalidFailCode";
                       LoadLocalString(ref msg, msg, new string[] { });
                       string name = GetDecoratedName("gFailures");
                       SetValidationMessage(name + @"!" + "gcFailure", msg);
                   }
                }
                // When validation fails, nothing is written and only the validation message is
                // set.
                if (bValid)
                {
                    // The work order is flagged as having an asset failure before it is saved;
                    // OnDeleteFailures clears the flag again when no failures remain.
                    if (! work.IsAssetFailure)
                    {
                        work.IsAssetFailure = true;
                    }
                    GridState gd = (GridState) GetControlValueContaining("gFailures");
                    if (gd != null)
                    {
                        // rs is replaced here, so the LoadByID Result is dropped; the save and
                        // refresh results are then added to it.
                        rs = AddGridRows(gd);
                    }
                    // The work order is saved after the grid rows are added, so the flag change
                    // goes out with this step.
                    rs += work.ValidateAndUpdate();
                    if (gd != null)
                    {
                        // Refreshing the grid makes it show the saved rows instead of the pending
                        // ones.
                        rs += gd.Refresh(true);
                    }
                    // if failure wrote outside to  DB, have to RELOAD StatusCheck Collection
                    ReloadStatusCheckCollection();
                }
             }
            return rs;
        } 

        /// <summary>
        /// Updates failures on the grid. 
        /// </summary>
        /// <returns>Result.  </returns>
        public Result OnUpdateFailures()
        {
            Result rs = Result.Success;
            bool bValid = false;
            // Uses the same code check as OnAddFailures. The difference is that the code comes
            // from the single updated row, and on success only UpdateGridRows runs: the
            // asset-failure flag, the work order save, the refresh and the status-check reload are
            // all left out.
            GridState gs = (GridState)GetControlValueContaining("gFailures");
            IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (work != null && gs != null)
            {
                int nWOAssetType = work.AssetType.AssetType;
                string sWOUnitType = work.Asset.UnitType;
                IFailure fail = (IFailure)NewComponent("Welririx.AssetManagement.Failure");
                if (fail != null)
                {
                   // false makes GetFailuresCellData read UpdatedRows instead of AddedRows.
                   fail.Failure = GetFailuresCellData("FailureDefinition.Failure", false).ToString();
                   rs = fail.LoadByID();
                   if (rs.IsSuccess && !rs.IsNoDataFound)
                   {
                       bValid = true;

                       if (fail.AssetFailures.Count > 0)
                       {
                           bValid = false;
                           foreach (IAssetFailure assFail in fail.AssetFailures)
                           {
                               if (assFail.AssetType.AssetType == nWOAssetType)
                               {
                                   if (assFail.UnitType == sWOUnitType || assFail.UnitType.Trim().Equals(""))
                                   {
                                        bValid = true;
                                        break;
                                   }
                               }
                           }
                           if (!bValid)
                           {
                               string msg = "InvalidFailCodeForAsset";
                               LoadLocalString(ref msg, msg, new string[] { });
                               // Same message key and grid!column target as in OnAddFailures, so
                               // both handlers show the error in the same place.
                               string name = GetDecoratedName("gFailures");
                               SetValidationMessage(name + @"!" + "gcFailure", msg);
                           }
                       }
                   }
                   else
                   {
                       bValid = false;
                       string msg = "InvalidFailCode";
                       LoadLocalString(ref msg, msg, new string[] { });
                       string name = GetDecoratedName("gFailures");
                       SetValidationMessage(name + @"!" + "gcFailure", msg);
                   }
                }
                if (bValid)
                {
                    GridState gd = (GridState)GetControlValueContaining("gFailures");
                    if (gd != null)
                    {
                        // rs is replaced by the row update Result, dropping the LoadByID Result.
                        rs = UpdateGridRows(gd);
                    }
                }
            }
            return rs;
        } 

        /// <summary>
        /// Returns the value of the cell whose column Bind equals sBind. The cell is taken from the
        /// only added row (IsAdd true) or the only updated row (IsAdd false) of gFailures. If the
        /// decorated name is empty, the grid state is null, the row count isn't one, or no column
        /// matches, the initial default comes back instead.
        /// </summary>
        private object GetFailuresCellData(string sBind, bool IsAdd)
        {
           object oValue = "";  
           string defName = GetDecoratedName("gFailures");
           if (defName.Length > 0)
           {
               GridState gs = (GridState)GetControlValue(defName);
               if (gs != null)
               {
                   GridState.GridRowCollection ManHourRows = null;
                   if (IsAdd)
                   {
                       ManHourRows = gs.AddedRows;
                   }
                   else
                   {
                       ManHourRows = gs.UpdatedRows;
                   }
                   // Exactly one pending row is required. With two added rows the method cannot
                   // tell which to read, so it keeps the default.
                   if (ManHourRows.Count == 1)
                   {
                       foreach (GridState.GridCell cell in ManHourRows[0].Cells)
                       {
                           // CompareTo returning 0 means the column's Bind string equals sBind,
                           // for example "FailureDefinition.Failure".
                           if (cell.Column.Bind.CompareTo(sBind) == 0)
                           {
                               oValue = cell.Value;
                               break;
                           }
                       }
                   }
               }
           }
           return oValue;
        }

        
        /// <summary>
        /// Deletes selected failure associated with the work order.  Called from grid invoke.
        /// </summary>
        /// <returns>Result code</returns>
        public Result OnDeleteFailures()
        {
            Result rs = Result.Success;
            GridState gs = (GridState)GetControlValueContaining("gFailures");
            if (gs != null)
            {
                // Only the first deleted key is handled; any further keys in DeletedKeys are
                // ignored.
                if (gs.DeletedKeys.Count > 0)
                {
                    // The deleted grid key is used as the work-order failure's history key for the
                    // lookup.
                    int nWorkOrderFailureKey = Converter.CastToInt(gs.DeletedKeys[0]);
                    IWorkOrderFailure wf = (IWorkOrderFailure)NewComponent("Welririx.WorkManagement.WorkOrderFailure");
                    wf.HistoryFailureKey = nWorkOrderFailureKey;
                    rs += wf.LoadByKey();
                    // If the record can't be loaded or no longer exists, nothing is deleted and
                    // the work order isn't touched.
                    if (rs.IsSuccess && !rs.IsNoDataFound)
                    {
                        rs += wf.Delete();
                        IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                        // The failure list is reloaded from storage so its count reflects the
                        // delete just made.
                        rs += work.Failures.Load();
                        // When the last failure is gone, IsAssetFailure is cleared and the work
                        // order saved, undoing what OnAddFailures set.
                        if (work.Failures.Count == 0)
                        {
                            work.IsAssetFailure = false;
                            rs += work.ValidateAndUpdate();
                        }
                    }
                }
            }
            return rs;
        }
        #endregion
		#region research
       
     
        /// <summary>
        /// Validate if the given service request is the last open work order of the request, if it is, show popup 
        /// </summary>
        /// <returns></returns>
        private Result ValidateServiceRequestWorkOrder()
        {
            Result rs = Result.Success;
            bool lastOpenWO = true;
            IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // This check runs only for a linked service request whose number is above 1 and which
            // is not yet resolved.
            if (work != null && work.ServiceRequest != null && work.ServiceRequest.ServiceRequestNumber > 1 && !work.ServiceRequest.IsResolved)
            {
                IWorkOrderCollection workOrderCol = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection", CurrentUser);
                if (workOrderCol != null)
                {
                    workOrderCol.ServiceRequest = work.ServiceRequest.ServiceRequestNumber;
                    rs = workOrderCol.Load();
                    // lastOpenWO stays true when the load fails or finds nothing, so in those
                    // cases the resolve popup is still opened.
                    if (rs.IsSuccess && !rs.IsNoDataFound)
                    {
                        foreach (IWorkOrder _work in workOrderCol)
                        {
                            // The first work order in the request that isn't completed means the
                            // request still has open work, so the loop stops there.
                            if (! _work.IsCompleted)
                            {
                                lastOpenWO = false;
                                break;
                            }
                        }
                    }
                    if (lastOpenWO)
                    {
                        // The resolve applet receives a single argument: a list holding the
                        // request number followed by true.
                        ArrayList ar = new ArrayList();
                        ar.Add(work.ServiceRequest.ServiceRequestNumber);
                        ar.Add(true);
                        // rs is replaced by the child applet's Result, dropping the collection
                        // load Result.
                        rs = CallChildApplet(@"Welririx.CRM.ResolveRequestApplet", null, new object[] { ar });  
                    }  
                }				
            }
            return rs;
        }

        
        #endregion research

		/// <summary>
		/// This method will be invoked when the Warranty tab is selected.  It will
		///		fill the _Warranty tab content area with the Viewer page.  It will
		///		also call the onfillcontrol method.
		/// </summary>
		public Result Swap_Warranty(params object[] keys)
		{
			Result rs = Result.Success;
			// keys[0] must be a string; FillTab receives it with the warranty user control path
			// under PagePath.
			rs = base.FillTab(VContext.SourceID, (string)keys[0], PagePath + 
                "/WorkOrderViewerWarranty.ascx"); 
			return rs;
		}

		/// <summary>
        /// This method load the Warranty tab, only if there are warranties for the asset
		/// </summary>
        private Result AddWarrantyTab()
        {
            Result result = Result.Success;
            // m_AssetWarranty names a shared collection in CompList. It is cleared on every call
            // so that repeated calls don't pile up duplicate warranties.
            IAssetWarrantyCollection warranties = (IAssetWarrantyCollection)CompList.GetByID(m_AssetWarranty);
            IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (warranties != null && work != null)
            {
                warranties.Clear();
                // Need to only load the active warranties
                if (work.Asset.AssetKey > 1)
                {
                    foreach (IAssetWarranty asswarrant in work.Asset.Warranties)
                    {
                        // A warranty expiring today still counts as active because the comparison
                        // is >=.
                        if (asswarrant.ExpireDate >= ServerApplication.GetDateToday())
                        {
                            result += warranties.Add(asswarrant);
                        }
                    }
                }
                //Add warranty tab only if the collection contains at least 1 active warranty	
                if (warranties.Count > 0)
                {
                    TabPane tpn = (TabPane)FindControl(GetDecoratedName(@"tpnWorkOrderInfo"));
                    if (tpn != null)
                    {
                        // Method and OnSelectRule name Swap_Warranty and OnSelectWarrantyTab as
                        // strings, so renaming either method stops the tab from working.
                        TabPage tbPg = new TabPage(m_WarrantyTabId);
                        string sName = "Warranty";
                        LoadLocalString(ref sName, sName, new string[] { });
                        tbPg.Title = sName;
                        tbPg.Icon = "WorkOrder/15x13_Warranty.gif";
                        tbPg.Method = "Swap_Warranty";
                        tbPg.OnSelectRule = "OnSelectWarrantyTab";
                        tbPg.TabId = m_WarrantyTabId;
                        tpn.Pages.Add(tbPg);
                        // Marks the warranty tab as built in m_TabLoaded, indexed by the Tabs
                        // enum.
                        m_TabLoaded[(int)Tabs.Warranty] = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Public entry point that passes straight through to AddSpotInspectiontoWorkOrder and
        /// returns its Result.
        /// </summary>
        public Result AddSpotInspections()
        {
            Result result = Result.Success;
            result = AddSpotInspectiontoWorkOrder();
            return result;
        }

        /// <summary>
        /// Adds the Spot Inspections tab to tpnWorkOrderInfo in the same way AddWarrantyTab adds
        /// its tab, but the decision rests on a historical inspection query for this work order.
        /// </summary>
        private Result AddSpotInspectionsTab()
        {
            Result result = Result.Success;

            TabPane tpPane = (TabPane)FindControl(GetDecoratedName(@"tpnWorkOrderInfo"));
            if (tpPane != null)
            {
                IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                IHistoricalSpotInspectionDetailCollection histSpotCol = (IHistoricalSpotInspectionDetailCollection)CompList.GetByID(bo_HistSpotColl);
                // The historical collection is filtered by this work order's number before
                // loading; neither it nor work is null-checked.
                histSpotCol.WorkOrder = work.WorkOrderNumber;

                result = histSpotCol.Load();
                //Add spot inspections tab only if there are inspections or the classic layout is used
                if (result.IsSuccess)
                {
                    // With the classic layout preference the tab is added even when there are no
                    // inspections; otherwise it needs at least one.
                    if (histSpotCol.Count > 0 || m_SummaryPreferences.m_UseClassicLayout)
                    {
                        TabPage tbPg = new TabPage(m_SpotInspectionsTabId);
                        string sName = "SpotInspections";
                        LoadLocalString(ref sName, sName, new string[] { });
                        tbPg.Title = sName;
                        // These string names must match Swap_SpotInspections and
                        // OnSelectSpotInspectionsTab below.
                        tbPg.Method = "Swap_SpotInspections";
                        tbPg.OnSelectRule = "OnSelectSpotInspectionsTab";
                        tbPg.TabId = m_SpotInspectionsTabId;
                        tpPane.Pages.Add(tbPg);
                        m_TabLoaded[(int)Tabs.SpotInspections] = true;
                    }
                }
            }
            return result;
        }

        public Result Swap_SpotInspections(params object[] keys)
        {
            Result result = Result.Success;
            // The tab area is filled with the historical spot grid control first, and then the
            // collection it displays is loaded; both Results are combined.
            result = base.FillTab(VContext.SourceID, (string)keys[0], PagePath
                + @"/SpotInspections/HistoricalSpotGrid.ascx");
            result += LoadHistSpotInspectionCollection();
            return result;
        }
        
        public Result OnSelectSpotInspectionsTab()
        {
            // Records this tab as current. OnScheduledResourcesClosed compares m_CurrentTabId with
            // m_SummaryTabId to decide how to refresh.
            m_CurrentTabId = m_SpotInspectionsTabId;
            return Result.Success;
        }

        #region Schedule

        public Result Swap_Schedules(params object[] keys)
        {
            Result rs = Result.Success;
            // The four schedule collections are loaded before the view is built so that the grids
            // have data to show.
            rs = LoadSchedulesGrids();
            // Two keys with "UCC" first swap the view identified by keys[1]; any other call fills
            // the tab named by keys[0].
            if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                rs += SwapView(keys[1].ToString(), PagePath + @"/WorkOrderViewerSchedules.ascx");
            }
            else
            {
                // rs is replaced here, dropping the LoadSchedulesGrids Result; the SwapView branch
                // adds to it instead.
                rs = base.FillTab(VContext.SourceID, (string)keys[0], PagePath +
                                                                      "/WorkOrderViewerSchedules.ascx");
            }

            // The grids are looked up by their plain ids, not through GetDecoratedName.
            Grid gridEmp = (Grid)FindControl("gEmpSchedule");
            Grid gridFeq = (Grid)FindControl("gFeqSchedule");
            Grid gridPeq = (Grid)FindControl("gPeqSchedule");
            Grid gridVeh = (Grid)FindControl("gVehSchedule");

            String modeOfWorkflowCreateScheduling;
            // The workflow default for "Scheduling" decides whether the schedule grids can be
            // edited.
            rs += GetWorkFlowDefaultString("Scheduling", out modeOfWorkflowCreateScheduling);

            // Grid settings change only if all four grids were found; if any one is missing, none
            // of them are changed.
            if (gridEmp != null && gridFeq != null && gridPeq != null && gridVeh != null)
            {
                // Make the grids read-only if the Factory Workflow mode for scheduling
                // is 'CreateSchedulingDisplayOnly'
                if (modeOfWorkflowCreateScheduling == "CreateSchedulingDisplayOnly")
                {
                    gridEmp.CanAdd = false;
                    gridEmp.CanDelete = false;
                    gridEmp.CanEdit = false;
                    gridFeq.CanAdd = false;
                    gridFeq.CanDelete = false;
                    gridFeq.CanEdit = false;
                    gridPeq.CanAdd = false;
                    gridPeq.CanDelete = false;
                    gridPeq.CanEdit = false;
                    gridVeh.CanAdd = false;
                    gridVeh.CanDelete = false;
                    gridVeh.CanEdit = false;
                }

                // In the UCC view the after-delete rule is cleared on all four grids, along with
                // the zoom on column 0 of the employee grid and column 1 of the other three.
                if (keys.Length == 2 && keys[0].ToString() == "UCC")
                {
                    gridEmp.OnAfterRowDeleteRuleId="";
                    gridFeq.OnAfterRowDeleteRuleId="";
                    gridPeq.OnAfterRowDeleteRuleId="";
                    gridVeh.OnAfterRowDeleteRuleId="";
                    gridEmp.Columns[0].Zoom = "";
                    gridFeq.Columns[1].Zoom = "";
                    gridPeq.Columns[1].Zoom = "";
                    gridVeh.Columns[1].Zoom = "";
                }

            }
            return rs;
        }

        /// <summary>
        /// LoadEmployeeScheduleGrid: This function is used for legacy employee schedule. It has to be divided into an employee schedule collection
        /// </summary>
        /// <returns></returns>
        private Result LoadEmployeeScheduleGrid()
        {
            Result rs = Result.Success;
            IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            // Builds an in-memory table for gEmpSchedule with six typed columns named gcEmp…
            DataSet dsWO = new DataSet();
            dsWO.Tables.Add();
            dsWO.Tables[0].Columns.Add("gcEmpID", System.Type.GetType("System.String"));
            dsWO.Tables[0].Columns.Add("gcEmpDesc", System.Type.GetType("System.String"));
            dsWO.Tables[0].Columns.Add("gcEmpStart", System.Type.GetType("System.DateTime"));
            dsWO.Tables[0].Columns.Add("gcEmpEndDate", System.Type.GetType("System.DateTime"));
            dsWO.Tables[0].Columns.Add("gcEmpKey", System.Type.GetType("System.Int32"));
            dsWO.Tables[0].Columns.Add("gcEmpAssignedTo", System.Type.GetType("System.String"));
            IEmployeeScheduleCollection empSchedules = (IEmployeeScheduleCollection) NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
            // Only the schedules of this work order are loaded.
            empSchedules.WorkOrder = work.WorkOrderNumber;
            rs += empSchedules.Load();
            foreach (IEmployeeSchedule empSch in empSchedules)
            {
                DataRow empScheduleRow = dsWO.Tables[0].NewRow();
                empScheduleRow["gcEmpID"] = empSch.Employee.EmployeeID;
                empScheduleRow["gcEmpDesc"] = empSch.WorkDescription;
                empScheduleRow["gcEmpStart"] = empSch.ScheduledStartDateTime;
                empScheduleRow["gcEmpEndDate"] = empSch.ScheduledCompletionDateTime;
                empScheduleRow["gcEmpKey"] = empSch.ScheduleKey;

                // Only rows whose employee is the work order's assignee get "Assigned"; other rows
                // leave that column DBNull.
                if (work.AssignedTo.EmployeeID == empSch.Employee.EmployeeID)
                {
                    empScheduleRow["gcEmpAssignedTo"] = "Assigned";
                }
                dsWO.Tables[0].Rows.Add(empScheduleRow);
            }
            // tpgSchedule and the grid inside it are looked up by their plain ids. If either is
            // missing, the built table is discarded.
            TabPage tpSchedule = (TabPage)FindControl(@"tpgSchedule");
            if (tpSchedule != null)
            {
                Grid gridEmpSchedule = (Grid)tpSchedule.Content.FindControl("gEmpSchedule");
                if (gridEmpSchedule != null)
                {
                    // Grid data that is already present is reset to its defaults before the table
                    // rows are added.
                    if (gridEmpSchedule.CollectionData != null && gridEmpSchedule.CollectionData.Count > 0)
                    {
                        gridEmpSchedule.CollectionData.SetDefaultValues();
                    }
                    gridEmpSchedule.AddData(dsWO.Tables[0], false);
                }
            }
            return rs;
        }

        /// <summary>
        /// Loads the employee, fleet-equipment, plant-equipment and vehicle schedule collections
        /// held in CompList, each filtered by the work order number. Any collection not found in
        /// CompList is skipped without error.
        /// </summary>
        private Result LoadSchedulesGrids()
        {
            Result rs = Result.Success;

            IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (work != null)
            {
                IEmployeeScheduleCollection empSchedules = (IEmployeeScheduleCollection)CompList.GetByID(m_EmpSchedule);
                if (empSchedules != null)
                {
                    empSchedules.WorkOrder = work.WorkOrderNumber;
                    rs += empSchedules.Load();
                }
                // Each later load runs only while rs is still successful, so one failed load stops
                // the ones after it.
                if (rs.IsSuccess)
                {
                    IFleetEquipmentScheduleCollection fleetEquipSchedules = (IFleetEquipmentScheduleCollection)CompList.GetByID(m_FeqSchedule);
                    if (fleetEquipSchedules != null)
                    {
                        fleetEquipSchedules.WorkOrder = work.WorkOrderNumber;
                        rs += fleetEquipSchedules.Load();
                    }
                }
                if (rs.IsSuccess)
                {
                    IPlantEquipmentScheduleCollection plantEquipSchedules = (IPlantEquipmentScheduleCollection)CompList.GetByID(m_PeqSchedule);
                    if (plantEquipSchedules != null)
                    {
                        plantEquipSchedules.WorkOrder = work.WorkOrderNumber;
                        rs += plantEquipSchedules.Load();
                    }
                }
                if (rs.IsSuccess)
                {
                    IVehicleScheduleCollection vehicleSchedules = (IVehicleScheduleCollection)CompList.GetByID(m_VehSchedule);
                    if (vehicleSchedules != null)
                    {
                        vehicleSchedules.WorkOrder = work.WorkOrderNumber;
                        rs += vehicleSchedules.Load();
                    }
                }
            }
		    return rs;
        }

        #endregion

        #region Schedule resources

        /// <summary>
        /// OnAddSchedules called when the add button is clicked for any grid in the Schedule tab.
        /// </summary>
        /// <returns></returns>
        public Result OnAddSchedules()
        {
            Result rs = Result.Success;
            IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (work != null)
            {
                // The whole work order is passed to the scheduling applet; when it closes,
                // OnScheduledResourcesClosed receives its result keys.
                CallChildApplet(@"Welririx.ResourcesManager.Scheduling.ScheduleWorkOrderApplet", new EventDelegate(OnScheduledResourcesClosed), new object[] { work });
            }
            // Success is returned whatever CallChildApplet reports.
            return rs;
        }

        /// <summary>
        /// OnDeleteSchedules called when the delete button is clicked for the employee schedule grid.<p/>
        /// NOTE:  Fleet, Plant and Vehicles are not deleted in this grid.
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteSchedules()
        {
            Result rs = Result.Success;
            // Only the employee schedule grid is read here, through its decorated name.
            GridState gs = (GridState)GetControlValue(GetDecoratedName("gEmpSchedule"));  // grid name is gEmpSchedule
            if (gs != null)
            {
                if (gs.DeletedKeys.Count > 0)
                {
                    // Only the first deleted key is used.
                    int nEmpScheduleKey = (int)gs.DeletedKeys[0];
                    IEmployeeSchedule employeeSchedule = (IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");
                    employeeSchedule.ScheduleKey = nEmpScheduleKey;
                    rs = employeeSchedule.LoadByKey();
                    // If the schedule can't be loaded, rs carries that Result and no delete is
                    // attempted.
                    if (rs.IsSuccess)
                    {
                        // The same transaction name is used for begin, commit and rollback so that
                        // they all refer to one transaction.
                        rs = employeeSchedule.BeginTransaction("DeleteScheduleEmp");
                        if (rs.IsSuccess)
                        {
                            rs = employeeSchedule.Delete();
                            if (rs.IsSuccess)
                            {
                                rs = employeeSchedule.CommitTransaction("DeleteScheduleEmp");
                            }
                            else
                            {
                                // After a rollback, rs holds the rollback's Result rather than the
                                // Delete error.
                                rs = employeeSchedule.RollBackTransaction("DeleteScheduleEmp");
                            }
                        }
                    }
                }
            }
            return rs;
        }

        /// <summary>
        /// OnAddAssignSchedules called when the add button is clicked on the popup applet.
        /// </summary>
        /// <returns></returns>
        public Result OnAddAssignSchedules()
        {
            Result rs = Result.Success;
            IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (work != null)
            {
                // Opens the same scheduling applet as OnAddSchedules with the same close handler.
                // The whole work order is passed only when the first two checks pass and an
                // assignee is set; otherwise just the work order number is passed.
                DateTime schedulestartDate = work.ScheduledDateTime;
                if (schedulestartDate.ToString() != string.Empty)
                {
                    if (work.ScheduledFinish.ToString() != string.Empty && work.AssignedTo.EmployeeID != string.Empty)
                    {
                        CallChildApplet(@"Welririx.ResourcesManager.Scheduling.ScheduleWorkOrderApplet", new EventDelegate(OnScheduledResourcesClosed), new object[] { work });
                    }
                    else
                    {
                        CallChildApplet(@"Welririx.ResourcesManager.Scheduling.ScheduleWorkOrderApplet", new EventDelegate(OnScheduledResourcesClosed), new object[] { work.WorkOrderNumber });
                    }
                }
                else
                {
                    CallChildApplet(@"Welririx.ResourcesManager.Scheduling.ScheduleWorkOrderApplet", new EventDelegate(OnScheduledResourcesClosed), new object[] { work.WorkOrderNumber});
                }
            }
            return rs;
        }

        /// <summary>
        /// Close handler of the scheduling applet. It expects keys[0] to be the start, keys[1] the
        /// finish and an optional keys[2] employee ID. Unset work order values are filled and
        /// saved; already-set values lead to the schedule popup or an assignee-only save. The view
        /// is reloaded in every case.
        /// </summary>
        public Result OnScheduledResourcesClosed(params object[] keys)
        {
            Result rs = Result.Success;
            // With fewer than two keys no work order change is made, but the reload at the end
            // still runs.
            if (keys.Length >= 2)
            {
                IWorkOrder work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                if (work != null)
                {
                    bool updateWO = false;
                    bool showScheduledResetMsg = false;
                    if (keys[0] is DateTime)
                    {
                        // An unset date, marked by NullDefault.DateTimeDefault, is filled
                        // directly. An already-set date is left alone and routes to the
                        // reset-message path below.
                        if (work.ScheduledDateTime == NullDefault.DateTimeDefault)
                        {
                            work.ScheduledDateTime = (DateTime)keys[0];
                            updateWO = true;
                        }
                        else
                        {
                            showScheduledResetMsg = true;
                        }
                    }
                    if (keys[1] is DateTime)
                    {
                        if (work.ScheduledFinish == NullDefault.DateTimeDefault)
                        {
                            work.ScheduledFinish = (DateTime)keys[1];
                            updateWO = true;
                        }
                        else
                        {
                            showScheduledResetMsg = true;
                        }
                    }
                    if (keys.Length > 2)
                    {
                        // A different employee ID replaces the assignee in memory right away. If
                        // an assignee was already set, the reset-message path is taken; if none
                        // was, a plain save follows.
                        if (keys[2] is string && work.AssignedTo.EmployeeID != (string)keys[2])
                        {
                            if (work.AssignedTo.EmployeeID == NullDefault.StringDefault)
                            {
                                updateWO = true;
                            }
                            else
                            {
                                showScheduledResetMsg = true;
                            }
                            work.AssignedTo.EmployeeID = (string)keys[2];
                        }
                    }
                    // The reset path takes priority over updateWO: if any value was already set,
                    // the plain save in the else-if branch is skipped even when other values were
                    // filled in this call.
                    if (showScheduledResetMsg)
                    {
                        DateTime nodedSchStartDateTime = System.Convert.ToDateTime(keys[0]);
                        DateTime nodedSchFinishDateTime = System.Convert.ToDateTime(keys[1]);
                        // The popup opens only when the returned range starts earlier or ends
                        // later than the current one. Example: current 09:00–17:00; returned
                        // 08:00–16:00 starts earlier, so the popup opens; returned 10:00–16:00
                        // lies inside, so it doesn't.
                        if (nodedSchStartDateTime < work.ScheduledDateTime || nodedSchFinishDateTime > work.ScheduledFinish)
                        {
                            // The returned dates are kept in state under _ScheduleStart and
                            // _ScheduleFinish before the popup opens with UpdateScheduleDates as
                            // its close handler.
                            SaveStateValue(@"_ScheduleStart", (DateTime)keys[0]);
                            SaveStateValue(@"_ScheduleFinish", (DateTime)keys[1]);

                            CallChildApplet(@"Welririx.WorkManagement.WorkOrderSchedulePopApplet",
                                            new EventDelegate(UpdateScheduleDates),
                                            new object[] { work.WorkOrderNumber, nodedSchStartDateTime, nodedSchFinishDateTime });
                        }
                        else
                        {
                            // Inside the current range, only the assignee is written, using an
                            // update inside its own WorkOrderUpdate transaction on the same
                            // CompList work order.
                            IWorkOrder _work = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                            if (work != null && keys.Length > 2)
                            {
                                if (keys[2] is string)
                                {
                                    _work.AssignedTo.EmployeeID = (string)keys[2];
                                    rs += _work.BeginTransaction(@"WorkOrderUpdate");
                                    if (rs.IsSuccess)
                                    {
                                        rs += _work.Update();
                                        if (rs.IsSuccess)
                                        {
                                            rs += _work.CommitTransaction(@"WorkOrderUpdate");
                                        }
                                        else
                                        {
                                            rs += _work.RollBackTransaction(@"WorkOrderUpdate");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (updateWO)
                    {
                        // Plain save path: at least one empty value was filled and none was
                        // already set. Validation and update run inside the UpdateWO transaction,
                        // which is rolled back on failure.
                        int oldMilestoneKey = work.Milestone.MilestoneKey;

                        rs = work.BeginTransaction("UpdateWO");
                        if (rs.IsSuccess)
                        {
                            rs += work.ValidateAndUpdate();
                            if (rs.IsSuccess)
                            {
                                rs += work.CommitTransaction("UpdateWO");
                            }
                            else
                            {
                                rs += work.RollBackTransaction("UpdateWO");
                            }
                        }
                    }
                }
            }

            // After a successful close while a summary tab is current, the schedule collections
            // and grid states are reloaded in place. In every other case, including a failed
            // Result, the whole work order is reloaded.
            if (rs.IsSuccess && m_SummaryTabId.Contains(m_CurrentTabId))
            {
                rs += LoadSchedulesGrids();
                UpdateGridStates();
            }
            else
            {
                rs += ReloadWorkOrder(false);
            }
            return rs;
        }

        #endregion
    }
}
