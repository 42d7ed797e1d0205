/*
 * Drives a modal popup for adjusting a work order's scheduled date range and checking it against
 * resource schedules. SetDefaultValues must run first, because it puts a new work order component
 * in CompList under bo_WorkOrder, which every other method fetches back. The three-argument
 * InitView loads that work order, widens its scheduled range to cover the requested bounds, saves
 * the bounds as state values and opens the popup. UpdateWOSchedule reads them back through
 * CheckSchedule, then either shows a yes/no box or closes the popup returning the work order.
 * CleanUpStateSettings clears the stored values.
 */
using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	public class WorkOrderSchedulePopApplet : ChildVisualApplet
	{
		/// <summary>
		/// Key under which the work order is added to CompList and cleared from state; both uses
		/// must share it.
		/// </summary>
		protected const string bo_WorkOrder = "WorkOrder";

		/// <summary>
		/// These stay at MinValue until the three-argument InitView or CheckSchedule assigns them.
		/// CheckSchedule reloads them from state rather than relying on the fields.
		/// </summary>
		private DateTime m_Start = DateTime.MinValue;
		private DateTime m_End = DateTime.MinValue;

		protected override string PageUrl
		{
			get { return PagePath + "/WorkOrderSchedulePopup.aspx"; }
		}
		
		/// <summary>
		/// Initializes the view.
		/// </summary>
    public override Result InitView()
    {
      Result res = Result.Success;
      // res starts as Success, so this check always passes and the window always opens.
      if(res.IsSuccess)
        res = OpenModalWindow(PageUrl, 400, 336, "Add Service Request to List");
			return res;
    }

		/// <summary>
		/// Initializes the view.
		/// </summary>
		public  Result InitView(int iWorkOrder, DateTime dtStart, DateTime dtEnd)
		{
      Result res = Result.Success;
			// Relies on SetDefaultValues having added the work order under bo_WorkOrder. The
			// number is set on that instance and the record is loaded over it.
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			oWorkOrder.WorkOrderNumber = iWorkOrder;
			res = oWorkOrder.LoadByKey();
			if(res.IsSuccess)
			{
				// Keeps the earlier start and the later finish, so the range only grows. Example:
				// stored 08:00 to 12:00 and requested 09:00 to 14:00 give 08:00 to 14:00, and only
				// ScheduledFinish changes on the object.
				if(dtStart < oWorkOrder.ScheduledDateTime)
				{
					oWorkOrder.ScheduledDateTime = dtStart;
					m_Start = dtStart;
				}
				else
					m_Start = oWorkOrder.ScheduledDateTime;

				if(dtEnd > oWorkOrder.ScheduledFinish)
				{
					oWorkOrder.ScheduledFinish = dtEnd;
					m_End = dtEnd;
				}
				else
					m_End = oWorkOrder.ScheduledFinish;
			}
			// This runs even if LoadByKey failed. In that case the saved values are whatever
			// m_Start and m_End already held, and no window opens below.
			SaveStateValue("StartDateTime", m_Start);
			SaveStateValue("EndDateTime", m_End);

      if(res.IsSuccess)
        res = OpenModalWindow(PageUrl, 400, 336, "Work Order Schedule Date Range");
			return res;
		}

    protected override Result SetDefaultValues()
    {
      Result res = Result.Success;
      // The base result is returned as is; the work order is added below whether or not the base
      // call succeeded.
      res = base.SetDefaultValues();  

			IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
      CompList.Add(oWorkOrder, bo_WorkOrder);  
       
      return res;
    }
		
		protected override  void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(bo_WorkOrder);
			ClearStateValue("StartDateTime");
			ClearStateValue("EndDateTime");
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			string strScheduleDateChg = "ScheduleDateChange";
			// Replaces the key with its localized text before showing it in lblMsg; a missing
			// label is skipped.
			LoadLocalString(ref strScheduleDateChg, strScheduleDateChg);
			Label lbl = (Label)FindControl("lblMsg");
			if(lbl != null)
				lbl.Text = strScheduleDateChg;

			res = base.InitialLoad();

			return res;
		}

		public  Result CloseWOSchedule()
		{
			Result res = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			res = CloseModalView(new Object[] { oWorkOrder.WorkOrderNumber});
			return res;
		}

    public Result UpdateWOSchedule()
    {
      Result res = Result.Success;
			bool fRet = false;
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			// When validation fails, nothing is checked or closed and Success is returned, so the
			// popup stays open.
			if(ValidatePageControls())
			{
				fRet = CheckSchedule();
				// True means one of the resource checks reported a hit; the user gets a yes/no box
				// and the popup stays open.
				if(fRet)
				{
					string strSchedDateOutOfRange = "ScheduleDatesOutOfRange";
					LoadLocalString(ref strSchedDateOutOfRange, strSchedDateOutOfRange);
					OpenMessageBox(strSchedDateOutOfRange, CmdShowMessageBox.MessageBoxType.YesNo);
				}
				else
				  res += CloseModalView(new Object[] {oWorkOrder});
			}
			return res;
    }

		private bool CheckSchedule()
		{
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			// Unboxes the bounds saved by the three-argument InitView; if they were never saved or
			// have been cleared, the cast throws.
			m_Start = (DateTime)GetStateValue("StartDateTime");
			m_End = (DateTime)GetStateValue("EndDateTime");

			// These call the work order's own check methods with the stored bounds. They stop at
			// the first one that returns true, in the order employee, fleet, plant equipment,
			// vehicle.
			if(oWorkOrder.CheckEmpSchedule(m_Start, m_End)) return true;
			if(oWorkOrder.CheckFleetSchedule(m_Start, m_End)) return true;
			if(oWorkOrder.CheckPlantEquipSchedule(m_Start, m_End)) return true;
			if(oWorkOrder.CheckVehicleSchedule(m_Start, m_End)) return true;

			return false;
		}

		private bool CheckEmpSchedule()
		{
			Result res = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			IEmployeeScheduleCollection oEmpCol = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
  		
			DBOperativeCollection oCol1 = new DBOperativeCollection();
			DBOperativeCollection oCol2 = new DBOperativeCollection();
			DBOperativeCollection oCol4 = new DBOperativeCollection();
			
			string strProdName = "ResourcesManager.Scheduling";

			// Filter: rows for this work order number, combined with a nested group for start at
			// or after ScheduledDateTime. That group holds a further nested group for completion
			// at or before ScheduledFinish. The Concatinator pairs set how each nested group
			// joins.
			oCol1.Add(new IDOperativeByCommonID(strProdName, "EmployeeSchedule.WorkOrder.WorkOrderNumber", ComparisonOperator.Equal, oWorkOrder.WorkOrderNumber));
			oCol2.Clear();
			oCol2.Add(new IDOperativeByCommonID(strProdName, "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanOrEqual, oWorkOrder.ScheduledDateTime));
			oCol4.Add(new IDOperativeByCommonID(strProdName, "EmployeeSchedule.ScheduledCompletionDateTime", ComparisonOperator.LessThanOrEqual, oWorkOrder.ScheduledFinish));
			oCol2.Add(new IDOpNestCollection(oCol4, Concatinator.And, Concatinator.Or));
			oCol1.Add(new IDOpNestCollection(oCol2, Concatinator.And, Concatinator.And));

			// Returns true only when the load succeeds and finds at least one row; a failed load
			// reads as false.
			res = oEmpCol.Load(oCol1);
			if(res.IsSuccess)
				if(oEmpCol.Count > 0)
					return true;
			return false;
		}

		private bool CheckFleetSchedule()
		{
			Result res = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			IFleetEquipmentScheduleCollection oCol = (IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
  		
			DBOperativeCollection oCol1 = new DBOperativeCollection();
			DBOperativeCollection oCol2 = new DBOperativeCollection();
			DBOperativeCollection oCol4 = new DBOperativeCollection();
			
			string strProdName = "ResourcesManager.Scheduling";

			// Same filter as CheckEmpSchedule, built on FleetEquipmentSchedule fields.
			oCol1.Add(new IDOperativeByCommonID(strProdName, "FleetEquipmentSchedule.WorkOrder.WorkOrderNumber", ComparisonOperator.Equal, oWorkOrder.WorkOrderNumber));
			oCol2.Clear();
			oCol2.Add(new IDOperativeByCommonID(strProdName, "FleetEquipmentSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanOrEqual, oWorkOrder.ScheduledDateTime));
			oCol4.Add(new IDOperativeByCommonID(strProdName, "FleetEquipmentSchedule.ScheduledCompletionDateTime", ComparisonOperator.LessThanOrEqual, oWorkOrder.ScheduledFinish));
			oCol2.Add(new IDOpNestCollection(oCol4, Concatinator.And, Concatinator.Or));
			oCol1.Add(new IDOpNestCollection(oCol2, Concatinator.And, Concatinator.And));

			res = oCol.Load(oCol1);
			if(res.IsSuccess)
				if(oCol.Count > 0)
					return true;
			return false;
		}

		private bool CheckPlantEquipSchedule()
		{
			Result res = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			IPlantEquipmentScheduleCollection oCol = (IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
  		
			DBOperativeCollection oCol1 = new DBOperativeCollection();
			DBOperativeCollection oCol2 = new DBOperativeCollection();
			DBOperativeCollection oCol4 = new DBOperativeCollection();
			
			string strProdName = "ResourcesManager.Scheduling";

			// Same filter as CheckEmpSchedule, built on PlantEquipmentSchedule fields.
			oCol1.Add(new IDOperativeByCommonID(strProdName, "PlantEquipmentSchedule.WorkOrder.WorkOrderNumber", ComparisonOperator.Equal, oWorkOrder.WorkOrderNumber));
			oCol2.Clear();
			oCol2.Add(new IDOperativeByCommonID(strProdName, "PlantEquipmentSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanOrEqual, oWorkOrder.ScheduledDateTime));
			oCol4.Add(new IDOperativeByCommonID(strProdName, "PlantEquipmentSchedule.ScheduledCompletionDateTime", ComparisonOperator.LessThanOrEqual, oWorkOrder.ScheduledFinish));
			oCol2.Add(new IDOpNestCollection(oCol4, Concatinator.And, Concatinator.Or));
			oCol1.Add(new IDOpNestCollection(oCol2, Concatinator.And, Concatinator.And));

			res = oCol.Load(oCol1);
			if(res.IsSuccess)
				if(oCol.Count > 0)
					return true;
			return false;
		}

		private bool CheckVehicleSchedule()
		{
			Result res = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			IVehicleScheduleCollection oCol = (IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
  		
			DBOperativeCollection oCol1 = new DBOperativeCollection();
			DBOperativeCollection oCol2 = new DBOperativeCollection();
			DBOperativeCollection oCol4 = new DBOperativeCollection();
			
			string strProdName = "ResourcesManager.Scheduling";

			// Same filter as CheckEmpSchedule, built on VehicleSchedule fields.
			oCol1.Add(new IDOperativeByCommonID(strProdName, "VehicleSchedule.WorkOrder.WorkOrderNumber", ComparisonOperator.Equal, oWorkOrder.WorkOrderNumber));
			oCol2.Clear();
			oCol2.Add(new IDOperativeByCommonID(strProdName, "VehicleSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanOrEqual, oWorkOrder.ScheduledDateTime));
			oCol4.Add(new IDOperativeByCommonID(strProdName, "VehicleSchedule.ScheduledCompletionDateTime", ComparisonOperator.LessThanOrEqual, oWorkOrder.ScheduledFinish));
			oCol2.Add(new IDOpNestCollection(oCol4, Concatinator.And, Concatinator.Or));
			oCol1.Add(new IDOpNestCollection(oCol2, Concatinator.And, Concatinator.And));

			res = oCol.Load(oCol1);
			if(res.IsSuccess)
				if(oCol.Count > 0)
					return true;
			return false;
		}
	}
}
