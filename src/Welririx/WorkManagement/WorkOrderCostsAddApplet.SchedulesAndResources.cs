/*
 * Adds resource usage charges to a work order from two on-screen sources: groups of usage rows and
 * the work order's resource schedules. RuleAddResource and RuleAddAll read the cost type chosen in
 * DropDownBoxCostType and send the request to the matching add routine. Those routines read rows
 * from the gridUsageGroups or gridSchedules grid state. Each row's first Ordinal character picks
 * the labor, vehicle, fleet or plant add call, and the current usages grid is reloaded only if
 * every row succeeds. Schedule rows are also marked as costed, each in its own transaction. The
 * job class popups share the session key SessionPopupSource with ReturnFromJobClass, which writes
 * the chosen job class back to the control that opened the popup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

using Welririx.AddressApplet;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Derived.CustomKeyManager;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;
using static Welririx.Core.ServerApplication;
using Welririx.Labor;
using Welririx.Resources;
using Welririx.ResourcesManager;
using Welririx.ResourcesManager.ResourceEstimate;
using Welririx.ResourcesManager.Scheduling;
using Welririx.ServiceRequestManager;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Web.Util.WorkMgmt;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderCostsAddApplet : Welririx.UI.Web.VisualApplet
	{
        /// <summary>
        /// Adds a single usage row of one resource kind. The first character of Ordinal picks the
        /// handler: E for labor, V for vehicle, F for fleet and P for plant. Any other letter
        /// leaves r as Success and adds nothing. Ordinal must be non-empty, because Substring(0, 1)
        /// throws on an empty string. The chargeDate/chargeTime pairs and the task key are passed
        /// on unchanged, so the caller decides the charge window.
        /// </summary>
        private Result GroupUsage_AddResource(string Ordinal, string UnitType, string ID, double Usage, string JobClass, double TotalUsage, DateTime chargeDate, DateTime chargeDateEnd, DateTime chargeTime, DateTime chargeTimeEnd, int taskDefnKey, int WorkOrderNumber)
        {
            Result r = Result.Success;

            switch (Ordinal.Substring(0, 1))
            {
                case "E": //Labor
                    // += merges the handler's result into r instead of replacing it. That only
                    // matters if r already holds a result when the switch runs.
                    r += AddNewLaborUsageAndRefresh(ID, JobClass, Usage, "", taskDefnKey, chargeDate, chargeDateEnd, chargeTime, chargeTimeEnd, WorkOrderNumber);
                    break;
                case "V": //Vehicle
                    r += AddNewVehicleUsageAndRefresh(ID, UnitType, "", Usage, "", taskDefnKey, chargeDate, chargeDateEnd, chargeTime, chargeTimeEnd, WorkOrderNumber, TotalUsage);
                    break;
                case "F": //Fleet
                    r += AddNewFleetEquipmentUsage(ID, UnitType, "", Usage, "", taskDefnKey, chargeDate, chargeDateEnd, chargeTime, chargeTimeEnd, WorkOrderNumber, TotalUsage);
                    break;
                case "P": //Plant
                    r += AddNewPlantEquipmentUsageAndRefresh(ID, UnitType, "", Usage, "", taskDefnKey, chargeDate, chargeDateEnd, chargeTime, chargeTimeEnd, WorkOrderNumber, TotalUsage);
                    break;
            }
            return r;
        }

	    /// <summary>
	    /// Adds one usage for each row selected in the usage groups grid. The same ebUsage amount
	    /// is applied to every row. The first failure stops the loop, and rows already added stay
	    /// added.
	    /// </summary>
	    public Result RuleAddSelectedGroupUsages()
        {
            Result r = Result.Success;

            // GetControlValue can return something other than GridState, for example when the grid
            // is not on the current details page. The type test then skips all the work and
            // returns Success.
            object gridControlObj = GetControlValue(GetDecoratedName("gridUsageGroups"));

            if (gridControlObj is GridState)
            {
                GridState gridControl = (GridState)gridControlObj;

                // The usage amount is read once, outside the loop, so every selected row is
                // charged the same ebUsage value.
                double Usage = Converter.CastToDouble(GetControlValueContaining("ebUsage"));
                string Ordinal, UnitType, ID, JobClass;
                double TotalUsage;

                foreach (GridState.GridRow o in gridControl.SelectedRows)
                {
                    Ordinal = (string)o.Cells["gcOrdinal"].Value;
                    UnitType = (string)o.Cells["gcUnitType"].Value;
                    ID = (string)o.Cells["gcID"].Value;
                    JobClass = (string)o.Cells["gcJobClass"].Value;
                    TotalUsage = Converter.CastToDouble(o.Cells["gcTotalUsage"].Value);
                    
                    // The first letter of gcOrdinal picks the resource kind, as in
                    // GroupUsage_AddResource. Here each call's result overwrites r, so r always
                    // holds the current row's outcome.
                    switch (Ordinal.Substring(0, 1))
                    {
                        case "E": //Labor
                            r = AddNewLaborUsage(ID, JobClass, Usage, "", GetCurrentTaskKey());
                            break;
                        case "V": //Vehicle
                            r = AddNewVehicleUsage(ID, UnitType, "", Usage, TotalUsage, "", GetCurrentTaskKey());
                            break;
                        case "F": //Fleet
                            r = AddNewFleetEquipmentUsage(ID, UnitType, "", Usage, TotalUsage, "", GetCurrentTaskKey());
                            break;
                        case "P": //Plant
                            r = AddNewPlantEquipmentUsage(ID, UnitType, "", Usage, TotalUsage, "", GetCurrentTaskKey());
                            break;
                    }

                    // The break inside the switch only leaves the switch, so this separate test is
                    // what stops the loop on the first failed row.
                    if (!r.IsSuccess)
                    {
                        break;
                    }
                    
                }

                // Reloading the current usages grid only on full success leaves the screen
                // unchanged after a partial failure, even though the earlier rows were already
                // added.
                if (r.IsSuccess)
                {
                    LoadCurrentUsagesGrid();
                }
            }

            return r;
        }

        /// <summary>
        /// Runs when a usage group row is edited. It syncs the grid state's data view so that later
        /// reads of the rows see the edited values, and it returns the sync result.
        /// </summary>
        public Result RuleChangeUsage(params object[] info)
        {
            Result r = Result.Success;

            object gridControlObj = GetControlValue(GetDecoratedName("gridUsageGroups"));

            if (gridControlObj is GridState)
            {
                GridState gridControl = (GridState)gridControlObj;

                r = gridControl.SynchronizeDataView();
            }

            return r;
        }
        /// <summary>
        /// Opens the job class popup for the usage groups grid row being edited. EditorKey carries
        /// the cost type letter followed by the resource ID; for example, "E1234" gives type "E"
        /// and ID "1234". Only labor rows open a popup. Any other letter returns Success without
        /// doing anything.
        /// </summary>
        public Result PopupJobClassFromUsg()
        {
            Result r = Result.Success;

            object gridControlObj = GetControlValue(GetDecoratedName("gridUsageGroups"));

            if (gridControlObj is GridState)
            {
                GridState gridControl = (GridState)gridControlObj;

                string EditorKey = (string)gridControl.EditorKey;
                // EditorKey must be at least one character long, or Substring(0, 1) throws.
                string costTypeMask = EditorKey.Substring(0, 1);
                string idMask;

                switch (costTypeMask)
                {
                    case "E": // labor
                        // The calling control's source ID is stored in the session before the
                        // child applet opens. ReturnFromJobClass reads it to know which control
                        // receives the chosen job class.
                        VContext.Session[SessionPopupSource] = VContext.SourceID;
                        idMask = EditorKey.Substring(1);
                        // ReturnFromJobClass is the callback the child applet raises. The ID after
                        // the type letter is passed in so the popup can list job classes for that
                        // employee.
                        CallChildApplet("Welririx.Resources.JobClassForEmployeePopupApplet",
                                        new EventDelegate(ReturnFromJobClass), idMask);
                        break;
                    default:
                        // not supported yet
                        break;
                }
            }

            return r;
        }

        /// <summary>
        /// Callback from the job class popup, shared by both grids. It writes the popup grid's
        /// selected key into the control recorded in SessionPopupSource. If no source was recorded,
        /// nothing is written.
        /// </summary>
        public Result ReturnFromJobClass(params object[] obj)
        {
            Result r = Result.Success;

            if (VContext.Session[SessionPopupSource] != null)
            {
                string targetControl = (string)VContext.Session[SessionPopupSource];
                // The session entry is removed before the control is set, so a later callback with
                // no popup open can't write into the previous target.
                VContext.Session.Remove(SessionPopupSource);

                // The popup returns its grid state as the first argument. If there is no argument,
                // or it is of another type, the source entry is still cleared but no value is set.
                if (obj != null && obj.Length > 0 && obj[0] is GridState)
                {
                    GridState gridControl = obj[0] as GridState;
                    string jobClassKey = gridControl.SelectedKey.ToString();
                    SetControlValue(targetControl, jobClassKey);
                }
            }

            return r;
        }

        /// <summary>
        /// Builds the schedules grid for the current work order. The employee, plant, fleet and
        /// vehicle schedule collections are loaded in that order, and each one appends its costing
        /// rows to a single shared table.
        /// </summary>
        public Result RuleSelectSchedules()
        {
            Result r = Result.Success;

            DataSet ResultSet = new DataSet();

            // The single table and its twelve columns must match the names that the add-schedule
            // rules read back: gcOrdinal, gcUnitType, gcID, gcJobClass, gcTotalUsage, gcFromTime,
            // gcToTime and gcScheduleKey.
            ResultSet.Tables.Add();
            ResultSet.Tables[0].Columns.Add("gcOrdinal", Type.GetType("System.String"));
            ResultSet.Tables[0].Columns.Add("gcTaskKey", Type.GetType("System.String"));
            ResultSet.Tables[0].Columns.Add("gcUsageType", Type.GetType("System.String"));
            ResultSet.Tables[0].Columns.Add("gcID", Type.GetType("System.String"));
            ResultSet.Tables[0].Columns.Add("gcDescription", Type.GetType("System.String"));
            ResultSet.Tables[0].Columns.Add("gcUnitType", Type.GetType("System.String"));
            ResultSet.Tables[0].Columns.Add("gcJobClass", Type.GetType("System.String"));
            ResultSet.Tables[0].Columns.Add("gcTotalUsage", Type.GetType("System.Double"));
            ResultSet.Tables[0].Columns.Add("gcFromTime", Type.GetType("System.DateTime"));
            ResultSet.Tables[0].Columns.Add("gcToTime", Type.GetType("System.DateTime"));
            ResultSet.Tables[0].Columns.Add("gcIsCosted", Type.GetType("System.Boolean"));
            ResultSet.Tables[0].Columns.Add("gcScheduleKey", Type.GetType("System.Int32"));

            
            // With no WorkOrder component in CompList, no collection is loaded. The grid then
            // receives the empty table built above.
            IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");

            IEmployeeScheduleCollection employeeSchedules;
            IPlantEquipmentScheduleCollection plantSchedules;
            IFleetEquipmentScheduleCollection fleetSchedules;
            IVehicleScheduleCollection vehicleSchedules;

            if (wo != null)
            {   
                // EMPLOYEES
                employeeSchedules = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");

                if (employeeSchedules != null)
                {
                    employeeSchedules.WorkOrder = wo.WorkOrderNumber;
                    // r is reassigned at each Load and GetCostingData call. The returned result is
                    // therefore that of the last step that ran, not a combination of all four
                    // kinds.
                    r = employeeSchedules.Load();

                    // A load that finds no data skips GetCostingData, so a resource kind with no
                    // schedules adds no rows.
                    if (r.IsSuccess && !r.IsNoDataFound)
                    {
                        // The DataSet is passed by ref, so each collection appends to the same
                        // table. The rows of all four resource kinds end up together.
                        r = employeeSchedules.GetCostingData(ref ResultSet);
                    }

                }

                // PLANT
                plantSchedules = (IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");

                if (plantSchedules != null)
                {
                    plantSchedules.WorkOrder = wo.WorkOrderNumber;
                    r = plantSchedules.Load();

                    if (r.IsSuccess && !r.IsNoDataFound)
                    {
                        r = plantSchedules.GetCostingData(ref ResultSet);
                    }
                }

                // FLEET
                fleetSchedules = (IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");

                if (fleetSchedules != null)
                {
                    fleetSchedules.WorkOrder = wo.WorkOrderNumber;
                    r = fleetSchedules.Load();

                    if (r.IsSuccess && !r.IsNoDataFound)
                    {
                        r = fleetSchedules.GetCostingData(ref ResultSet);
                    }
                }

                // VEHICLE
                vehicleSchedules = (IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");

                if (vehicleSchedules != null)
                {
                    vehicleSchedules.WorkOrder = wo.WorkOrderNumber;
                    r = vehicleSchedules.Load();

                    if (r.IsSuccess && !r.IsNoDataFound)
                    {
                        r = vehicleSchedules.GetCostingData(ref ResultSet);
                    }
                }


            }


            // The grid state is looked up by its decorated name first. If that lookup finds
            // nothing, the Grid control is searched by its plain ID.
            GridState gridSchedules = (GridState)GetControlValue(GetDecoratedName("gridSchedules"));
            
            if (gridSchedules != null)
            {
                if (ResultSet != null && ResultSet.Tables.Count > 0)
                {
                    // The false argument is passed on to AddData unchanged in both branches.
                    gridSchedules.AddData(ResultSet.Tables[0], false);
                }
                else
                {
                    gridSchedules.ClearData();
                }
            }
            else // alternative
            {
                Grid gridSchedules_A = (Grid)FindControl("gridSchedules");

                if (gridSchedules_A != null)
                {
                    if (ResultSet != null && ResultSet.Tables.Count > 0)
                    {
                        gridSchedules_A.AddData(ResultSet.Tables[0], false);
                    }
                    else
                    {
                        gridSchedules_A.State.ClearData();
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Opens the job class popup for the schedules grid row being edited. It follows the same
        /// EditorKey rules as PopupJobClassFromUsg: the first letter is the cost type, the rest is
        /// the ID, and only "E" opens a popup.
        /// </summary>
        public Result PopupJobClassFromSched()
        {
            Result r = Result.Success;

            object gridControlObj = GetControlValue(GetDecoratedName("gridSchedules"));

            if (gridControlObj is GridState)
            {
                GridState gridControl = (GridState)gridControlObj;

                string EditorKey = (string)gridControl.EditorKey;
                string costTypeMask = EditorKey.Substring(0, 1);
                string idMask;

                switch (costTypeMask)
                {
                    case "E": // labor
                        VContext.Session[SessionPopupSource] = VContext.SourceID;
                        idMask = EditorKey.Substring(1);
                        CallChildApplet("Welririx.Resources.JobClassForEmployeePopupApplet",
                                        new EventDelegate(ReturnFromJobClass), idMask);
                        break;
                    default:
                        // not supported yet
                        break;
                }
            }

            return r;
        }

        /// <summary>
        /// Runs when a schedule row is edited. It syncs the schedules grid's data view so that
        /// later reads of the rows pick up the edit.
        /// </summary>
        public Result RuleChangeSchedule(params object[] info)
        {
            Result r = Result.Success;

            object gridControlObj = GetControlValue(GetDecoratedName("gridSchedules"));

            if (gridControlObj is GridState)
            {
                GridState gridControl = (GridState)gridControlObj;

                r = gridControl.SynchronizeDataView();
            }

            return r;
        }

        /// <summary>
        /// Adds usages for every schedule row, not only selected ones, and marks each schedule as
        /// costed. The first failure stops the loop. Earlier rows stay added and costed, and the
        /// usages grid is not reloaded.
        /// </summary>
        public Result RuleAddAllSchedules()
        {
            Result r = Result.Success;

            object gridControlObj = GetControlValue(GetDecoratedName("gridSchedules"));

            if (gridControlObj is GridState)
            {
                GridState gridControl = (GridState)gridControlObj;

                // The loop walks ddv.Table.Rows, the underlying table. Rows hidden by the view's
                // filter or sort are still included.
                DataView ddv = gridControl.Data;

                IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");


                foreach (DataRow row in ddv.Table.Rows)
                {
                    // Each field is found by column name through IndexOf, so the column order set
                    // in RuleSelectSchedules does not matter. The names, however, must match
                    // exactly.
                    string Ordinal = (string)row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcOrdinal"));
                    string UnitType = (string)row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcUnitType"));
                    string ID = (string)row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcID"));
                    // ebUsage is read again for each row, but it stays the same within one call,
                    // so every schedule gets the same usage amount.
                    double Usage = Converter.CastToDouble(GetControlValueContaining("ebUsage"));
                    string JobClass = (string)row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcJobClass"));
                    double TotalUsage = Converter.CastToDouble(row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcTotalUsage")));
                    // The direct DateTime casts need non-null gcFromTime and gcToTime values. A
                    // DBNull value in either column makes the cast throw.
                    DateTime FromTime = (DateTime)row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcFromTime"));
                    DateTime ToTime = (DateTime)row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcToTime"));
                    int ScheduleKey = Converter.CastToInt(row.ItemArray.GetValue(ddv.Table.Columns.IndexOf("gcScheduleKey")));

                    switch (Ordinal.Substring(0, 1))
                    {
                        case "E": //Labor
                            // From and to times are passed both as the date pair and as the time
                            // pair. The schedule's own window therefore becomes the usage's charge
                            // window.
                            r = AddNewLaborUsage(ID, JobClass, Usage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime);
                            
                            // This break leaves the switch before the schedule is marked as
                            // costed. A usage that fails to add therefore never flags its
                            // schedule.
                            if (!r.IsSuccess)
                            {
                                break;
                            }

                            r += UpdateEmpScheduleCosted(ScheduleKey);

                            break;
                        case "V": //Vehicle
                            r = AddNewVehicleUsage(ID, UnitType, "", Usage, TotalUsage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime);

                            if (!r.IsSuccess)
                            {
                                break;
                            }

                            r += UpdateVehScheduleCosted(ScheduleKey);

                            break;
                        case "F": //Fleet
                            // The fleet call takes an argument order different from the labor,
                            // vehicle and plant calls. It also needs the work order number, which
                            // comes from the WorkOrder component read above.
                            r = AddNewFleetEquipmentUsage(ID, UnitType, "", Usage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime, wo.WorkOrderNumber, TotalUsage);

                            if (!r.IsSuccess)
                            {
                                break;
                            }

                            r += UpdateFeqScheduleCosted(ScheduleKey);

                            break;
                        case "P": //Plant
                            r = AddNewPlantEquipmentUsage(ID, UnitType, "", Usage, TotalUsage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime);

                            // This if block has the same effect as the early breaks in the other
                            // cases. The schedule is marked as costed only after its usage was
                            // added.
                            if (r.IsSuccess)
                            {
                                r += UpdatePeqScheduleCosted(ScheduleKey);
                            }

                            break;
                    }

                    // The outer test stops the loop when either the add or the costed update
                    // failed.
                    if (!r.IsSuccess)
                    {
                        break;
                    }
                }

                if (r.IsSuccess)
                {
                    LoadCurrentUsagesGrid();
                }

            }

            return r;
        }
        /// <summary>
        /// Adds usages only for the rows selected in the schedules grid, using the same per-type
        /// calls and costed updates as RuleAddAllSchedules. RuleAddResource calls it for the
        /// Schedules cost type.
        /// </summary>
        public Result RuleAddSelectedSchedules()
        {
            Result r = Result.Success;

            object gridControlObj = GetControlValue(GetDecoratedName("gridSchedules"));

            if (gridControlObj is GridState)
            {
                GridState gridControl = (GridState)gridControlObj;

                // Unlike in RuleAddAllSchedules, the usage amount is read once before the loop.
                // The result is the same, one amount for all rows.
                double Usage = Converter.CastToDouble(GetControlValueContaining("ebUsage"));

                IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");


                string Ordinal, UnitType, ID, JobClass;
                double TotalUsage;
                DateTime FromTime, ToTime;
                int ScheduleKey;

                foreach (GridState.GridRow row in gridControl.SelectedRows)
                {
                    // Selected rows are read through their grid cells by column name. The cell
                    // values come from the table that RuleSelectSchedules built.
                    Ordinal = (string)row.Cells["gcOrdinal"].Value;
                    UnitType = (string)row.Cells["gcUnitType"].Value;
                    ID = (string)row.Cells["gcID"].Value;
                    JobClass = (string)row.Cells["gcJobClass"].Value;
                    
                    TotalUsage = Converter.CastToDouble(row.Cells["gcTotalUsage"].Value);
                    FromTime = (DateTime)row.Cells["gcFromTime"].Value;
                    ToTime = (DateTime)row.Cells["gcToTime"].Value;
                    ScheduleKey = Converter.CastToInt(row.Cells["gcScheduleKey"].Value);

                    switch (Ordinal.Substring(0, 1))
                    {
                        case "E": //Labor
                            r = AddNewLaborUsage(ID, JobClass, Usage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime);

                            if (!r.IsSuccess)
                            {
                                break;
                            }

                            r += UpdateEmpScheduleCosted(ScheduleKey);

                            break;
                        case "V": //Vehicle
                            r = AddNewVehicleUsage(ID, UnitType, "", Usage, TotalUsage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime);

                            if (!r.IsSuccess)
                            {
                                break;
                            }

                            r += UpdateVehScheduleCosted(ScheduleKey);

                            break;
                        case "F": //Fleet
                            r = AddNewFleetEquipmentUsage(ID, UnitType, "", Usage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime, wo.WorkOrderNumber, TotalUsage);

                            if (!r.IsSuccess)
                            {
                                break;
                            }

                            r += UpdateFeqScheduleCosted(ScheduleKey);

                            break;
                        case "P": //Plant
                            r = AddNewPlantEquipmentUsage(ID, UnitType, "", Usage, TotalUsage, "", GetCurrentTaskKey(), FromTime, ToTime, FromTime, ToTime);

                            if (r.IsSuccess)
                            {
                                r += UpdatePeqScheduleCosted(ScheduleKey);
                            }

                            break;
                    }

                    // A failure in either the add or the costed update ends the loop. Rows
                    // processed earlier keep their usages and costed flags.
                    if (!r.IsSuccess)
                    {
                        break;
                    }
                }

                if (r.IsSuccess)
                {
                    LoadCurrentUsagesGrid();
                }
            }

            return r;
        }

        /// <summary>
        /// Marks one employee schedule as costed. If loading by key finds no schedule, the load
        /// result is returned and nothing is changed.
        /// </summary>
        private Result UpdateEmpScheduleCosted(int ScheduleKey)
        {
            Result r = Result.Success;

            IEmployeeSchedule es = (IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");

            if (es != null)
            {
                es.ScheduleKey = ScheduleKey;
                r = es.LoadByKey();

                if (r.IsSuccess && !r.IsNoDataFound)
                {
                    // The flag is set and saved inside a named transaction. It is committed only
                    // if the begin and the update both succeeded, and rolled back otherwise.
                    r = es.BeginTransaction("UpdSchedule");

                    if (r.IsSuccess)
                    {
                        es.IsCosted = true;
                        r += es.Update();
                    }

                    if (r.IsSuccess)
                    {
                        r += es.CommitTransaction("UpdSchedule");
                    }
                    else
                    {
                        // The rollback result is merged into r, so the returned result carries
                        // both the update failure and the rollback outcome.
                        r += es.RollBackTransaction("UpdSchedule");
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Marks one fleet equipment schedule as costed. It uses the same load, transaction and
        /// commit or rollback steps as UpdateEmpScheduleCosted.
        /// </summary>
        private Result UpdateFeqScheduleCosted(int ScheduleKey)
        {
            Result r = Result.Success;

            IFleetEquipmentSchedule es = (IFleetEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentSchedule");

            if (es != null)
            {
                es.ScheduleKey = ScheduleKey;

                r = es.LoadByKey();

                if (r.IsSuccess && !r.IsNoDataFound)
                {
                    r = es.BeginTransaction("UpdSchedule");

                    if (r.IsSuccess)
                    {
                        es.IsCosted = true;
                        r += es.Update();
                    }

                    if (r.IsSuccess)
                    {
                        r += es.CommitTransaction("UpdSchedule");
                    }
                    else
                    {
                        r += es.RollBackTransaction("UpdSchedule");
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Marks one plant equipment schedule as costed. It uses the same load, transaction and
        /// commit or rollback steps as UpdateEmpScheduleCosted.
        /// </summary>
        private Result UpdatePeqScheduleCosted(int ScheduleKey)
        {
            Result r = Result.Success;

            IPlantEquipmentSchedule es = (IPlantEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentSchedule");

            if (es != null)
            {
                es.ScheduleKey = ScheduleKey;
                r = es.LoadByKey();

                if (r.IsSuccess && !r.IsNoDataFound)
                {
                    r = es.BeginTransaction("UpdSchedule");

                    if (r.IsSuccess)
                    {
                        es.IsCosted = true;
                        r += es.Update();
                    }

                    if (r.IsSuccess)
                    {
                        r += es.CommitTransaction("UpdSchedule");
                    }
                    else
                    {
                        r += es.RollBackTransaction("UpdSchedule");
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Marks one vehicle schedule as costed. It uses the same load, transaction and commit or
        /// rollback steps as UpdateEmpScheduleCosted.
        /// </summary>
        private Result UpdateVehScheduleCosted(int ScheduleKey)
        {
            Result r = Result.Success;

            IVehicleSchedule es = (IVehicleSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleSchedule");

            if (es != null)
            {
                es.ScheduleKey = ScheduleKey;
                r = es.LoadByKey();

                if (r.IsSuccess && !r.IsNoDataFound)
                {
                    r = es.BeginTransaction("UpdSchedule");

                    if (r.IsSuccess)
                    {
                        es.IsCosted = true;
                        r += es.Update();
                    }

                    if (r.IsSuccess)
                    {
                        r += es.CommitTransaction("UpdSchedule");
                    }
                    else
                    {
                        r += es.RollBackTransaction("UpdSchedule");
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Adds usage for the chosen cost type. It first checks the charge window, then calls the
        /// add routine that matches the DropDownBoxCostType value. A value that matches no case,
        /// and the Crew case, add nothing and return Success.
        /// </summary>
        public Result RuleAddResource()
		{
            Result r = Result.Success;

			// Clears the flag that RuleAddAll sets to true, so the called add routines see that
			// this is a selected-rows add.
			m_bUseAllRecords = false;

			string costType = GetControlValue("DropDownBoxCostType").ToString();

			IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
			ILaborCost laborCost = (ILaborCost)CompList.GetByID("persist");

			if (laborCost != null)
			{
				// A charge end without a charge start is rejected. For example, an empty start
				// (equal to DateTimeDefault) with a set end adds error 1045999 with the
				// ChargeFromCantBeEmpty text. A set start with an empty end passes.
				if (laborCost.ChargeDateTime.CompareTo(NullDefault.DateTimeDefault) == 0)
				{
					if (laborCost.ChargeDateTimeEnd.CompareTo(NullDefault.DateTimeDefault) != 0)
					{
						string message = "";
						// The LoadLocalString result is overwritten on the next line. Only the
						// added error result is kept in r.
						r = LoadLocalString(ref message, "ChargeFromCantBeEmpty");
						r = r.Add(new Result(1045999L, ResultSeverity.Error, message));
					}
				}
			}

			if (r.IsSuccess)
			{
				switch (costType)
				{
					case "Estimates":
						r += RuleAddSelectedStandardUsages();
						break;
					case "Crew":
						break;
					case "ServiceContract":
						r += RuleAddContractedServicesUsage();
						break;
					case "DirectDelivery":
						r += RuleAddDirectDeliveryUsage();
						break;
					case "Labor":
						r += RuleAddLaborUsage();
						break;
					case "ExtraItem":
						r += RuleAddExtraItemUsage();
						break;
					case "FleetEquipment":
						r += RuleAddFleetEquipmentUsage();
						break;
					case "FleetEquipmentType":
						r += RuleAddFleetEquipmentTypeUsage();
						break;
					case "LaborJobClass":
						r += RuleAddJobClassUsage();
						break;
					case "Materials":
						// For Materials, the CostingMethod saved by AddDropdownItems picks the
						// routine. An unknown value falls through all three tests and adds
						// nothing.
						string costingMethod = GetStateValue("CostingMethod").ToString();
						if (costingMethod.Equals("No Checks"))
						{
							r += RuleAddMaterialsUsage();
						}
						else if (costingMethod.Equals("Auto Record"))
						{
							r += PreAddMaterialsUsageAutoRecord();
						}
						else if (costingMethod.Equals("Check Issues"))
						{
							r += RuleAddMaterialsUsageCheckIssues();
						}
						break;
					case "PlantEquipment":
						r += RuleAddPlantEquipmentUsage();
						break;
					case "PlantEquipmentType":
						r += RuleAddPlantEquipmentTypeUsage();
						break;
					case "Professional":
						r += RuleAddProfessionalUsage();
						break;
					case "Schedules":
						r += RuleAddSelectedSchedules();
						break;
					case "Tool":
						r += RuleAddToolUsage();
						break;
					case "UsageGroup":
						r += RuleAddGroupUsages(true);
						break;
					case "Vehicle":
						r += RuleAddVehicleUsage();
						break;
					case "VehicleType":
						r += RuleAddVehicleTypeUsage();
						break;
				}

				if (r.IsSuccess)
				{
					// DateChargeTo is cleared only after a successful add. After a failure the
					// entered end date stays for the retry.
					ClearStateValue("DateChargeTo");
				}
			}

			return r;
		}

        /// <summary>
        /// Adds every row rather than only the selected ones, and it supports only the Estimates,
        /// Schedules and UsageGroup cost types. Any other type returns Success without adding
        /// anything.
        /// </summary>
        public Result RuleAddAll()
        {
            Result r = Result.Success;

            
            // Sets the flag that RuleAddResource clears, so the shared add routines can tell an
            // add-all request from a selected-rows add.
            m_bUseAllRecords = true;

            string mainDDBValue = GetControlValue("DropDownBoxCostType").ToString();

            switch (mainDDBValue)
            {
                case "Estimates":
                    r += RuleAddAllStandardUsages();
                    break;
                case "Schedules":
                    r += RuleAddAllSchedules();
                    break;
                case "UsageGroup":
                    // RuleAddGroupUsages receives false here and true from RuleAddResource, which
                    // separates the add-all request from the selected-rows request.
                    r += RuleAddGroupUsages(false);
                    break;
            }

            return r;
        }

		/// <summary>
		/// Fills the cost type drop-down from the work order section of the ResourceUsage
		/// configuration and saves the costing method in state for RuleAddResource. It then shows
		/// the details page for the first item.
		/// </summary>
		private Result AddDropdownItems( DropDownBox ddb )
		{
			Result result = Result.Success;
			ResourceUsageConfig config = (ResourceUsageConfig) ConfigContext.GetConfig( "ResourceUsage");
			if (config != null)
			{
				
				SectionConfigElement menu = config.Config.GetSectionWorkOrder();
				if (menu != null)
				{
					string sCostingMethod = menu.CostingMethod.Type;
					// A missing or empty costing method defaults to "No Checks", which is also the
					// method RuleAddResource uses for plain materials adds.
					if (sCostingMethod == null || sCostingMethod == "")
					{
						sCostingMethod = "No Checks";
					}
					SaveStateValue("CostingMethod", sCostingMethod );
					foreach( ItemConfigElement Item in menu.Menu.Items)
					{
						string Name = Item.Name;
						string Id = Item.Id;
						int AccessId = Item.AccessId;
						DropDownItem ddi = new DropDownItem(Name, Id);
						// Materials is hidden only under "Auto Record" when the user lacks
						// CreateIssTranAccessID. For example, a Materials item under "Check
						// Issues" passes this test, but it is still shown only if the user has the
						// item's own AccessId.
						if (( Name != "Materials" ) || ( sCostingMethod != "Auto Record" ) || CurrentUser.HasAccess(CreateIssTranAccessID) )
						{
							if  ( CurrentUser.HasAccess(AccessId) )
							{
								ddb.AddItem( ddi );
							}
						}
					}
				}
			}
			// result is still Success at this point, so the swap always runs. It needs at least
			// one item in the drop-down for Items[0] to exist.
			if (result.IsSuccess)
			{
				result = SwapDetailsPage(ddb.Items[0].Value);
			}
			return result;
		}

		/// <summary>
		/// Loads an XML file, given by a path relative to the application, into OutDoc. It returns
		/// code 46002 when the file is missing, 46001 when it can't be opened and 46000 when the
		/// XML can't be parsed.
		/// </summary>
		private Result LoadXMLDomFromFile(string FileName, ref System.Xml.XmlDocument OutDoc)
		{
			Result result = Result.Success;
			// OutDoc is set to null first, so a missing file leaves the caller with a null
			// document. A parse failure, however, leaves a new, empty XmlDocument.
			OutDoc = null;
			string path = Page.Server.MapPath(FileName);
			if (System.IO.File.Exists(path))
			{
				try
				{
					System.IO.FileStream fileStream = null;
					// FileShare.ReadWrite lets the file be opened even while another process has
					// it open for writing.
					fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
					try
					{
						OutDoc = new System.Xml.XmlDocument();
						// A null XmlResolver keeps Load from fetching external entities or DTDs
						// named inside the file.
						OutDoc.XmlResolver = null;
						OutDoc.Load(fileStream);
					}
					catch (System.Xml.XmlException ex)
					{
						result = new Result(46000L, ResultSeverity.Failed, "Menu configuration error: Failed to parse xml from " + path + " ." + ex.Message, ex);
					}
					fileStream.Close();
				}
				catch (Exception ex2)
				{
					result = new Result(46001L, ResultSeverity.Failed, "Menu configuration error: Failed to open " + path + " ." + ex2.Message, ex2);
				}
			}
			else
			{
				result = new Result(46002L, ResultSeverity.Failed, "Menu configuration error: File " + path + " not found.");
			}
			return result;
		}
	}
}
