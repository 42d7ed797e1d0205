using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Popup that lists open work orders linked to the same parent as a completed one and closes
	/// them, all or a chosen few, inside one transaction.
	/// </summary>
	public class UpdateLinkedWOPopupApplet : ChildVisualApplet
	{
		private const string bo_WorkOrderCol = "WorkOrders";
		
		protected int m_WorkOrderNumber;

		protected override string PageUrl
		{
			get { return this.PagePath + "/UpdateLinkedWO.aspx"; }
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			result += base.SetDefaultValues();

			result += this.CompList.Clear();

			// The collection is registered under bo_WorkOrderCol so InitView and the update
			// handlers fetch the same instance by ID.
			this.CompList.Add("Welririx.WorkManagement.WorkOrderCollection", bo_WorkOrderCol);
			
			return result;
		}

		protected override void SaveStateSettings()
		{
			// The number survives postbacks only through state; without it the update handlers
			// would load work order 0.
			this.SaveStateValue("SV_WorkOrderNumber", this.m_WorkOrderNumber);

			base.SaveStateSettings();
		}

		protected override Result RetrieveStateSettings()
		{
			// The cast assumes SaveStateSettings stored an int under this key before any postback.
			this.m_WorkOrderNumber = (int)this.GetStateValue("SV_WorkOrderNumber");

			return base.RetrieveStateSettings();
		}

		protected override void CleanUpStateSettings()
		{
			this.ClearStateValue("SV_WorkOrderNumber");

			base.CleanUpStateSettings();
		}

		public override Result InitView(object key)
		{
			Result result = Result.Success;
			
			IWorkOrderCollection woColl = (IWorkOrderCollection)this.CompList.GetByID(bo_WorkOrderCol);

			// A non-int key leaves the collection as previously loaded, so the count check below
			// then works on that prior content.
			if (key is int)
			{
                m_WorkOrderNumber = Converter.CastToInt(key);
				//Load the current work order
				IWorkOrder currentWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                currentWorkOrder.WorkOrderNumber = m_WorkOrderNumber;
				result += currentWorkOrder.Load();

				// A link number of 1 or less is treated as no link, so nothing is queried and the
				// collection is emptied.
				if (currentWorkOrder.WorkOrderLink.WorkOrderNumber > 1)
				{
					//Load any work orders that are not the current and that are linked to the current and are Open
					DBOperativeCollection DBoc = new DBOperativeCollection();
					string ComponentName = "WorkManagement";
					string CommonIDName = "WorkOrder.WorkOrderLink.WorkOrderNumber";
					// Three filters together: same link, not the current order, and no completed
					// date (still open).
					DBoc.Add(new IDOperativeByCommonID(ComponentName, CommonIDName, ComparisonOperator.Equal, currentWorkOrder.WorkOrderLink.WorkOrderNumber));
					CommonIDName = "WorkOrder.WorkOrderNumber";
					DBoc.Add(new IDOperativeByCommonID(ComponentName, CommonIDName, ComparisonOperator.NotEqual, currentWorkOrder.WorkOrderNumber));
					CommonIDName = "WorkOrder.CompletedDateTime";
					DBoc.Add(new IDOperativeByCommonID(ComponentName, CommonIDName, ComparisonOperator.IsNull, 1));

					result += woColl.Load(DBoc);
				}
				else
				{
					//Clear the collection
					result += woColl.Clear();
				}
			}

			if (result.IsSuccess)
			{
				// No Work Orders
				if (woColl.Count == 0)
				{
					result += CloseApplet(true);
				}
				else
				{
					string WindowTitle = LoadLocalString("UpdateLinkedWO");
					result += this.OpenModalWindow(PageUrl, 600, 486, WindowTitle);
				}
			}

			return result;
		}

		/// <summary>
		/// Reloads the linked open orders rather than trusting the list shown, so orders closed
		/// since the popup opened are skipped.
		/// </summary>
		public Result OnUpdateWorkOrders_All(object parameter)
		{
			Result result = Result.Success;

			IWorkOrder currentWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
			currentWorkOrder.WorkOrderNumber = m_WorkOrderNumber;
			result += currentWorkOrder.Load();

			//Load any work orders that are not the current and that are linked to the current and are Open
			DBOperativeCollection DBoc = new DBOperativeCollection();
			string ComponentName = "WorkManagement";
			string CommonIDName = "WorkOrder.WorkOrderLink.WorkOrderNumber";
			DBoc.Add(new IDOperativeByCommonID(ComponentName, CommonIDName, ComparisonOperator.Equal, currentWorkOrder.WorkOrderLink.WorkOrderNumber));
			CommonIDName = "WorkOrder.WorkOrderNumber";
			DBoc.Add(new IDOperativeByCommonID(ComponentName, CommonIDName, ComparisonOperator.NotEqual, currentWorkOrder.WorkOrderNumber));
			CommonIDName = "WorkOrder.CompletedDateTime";
			DBoc.Add(new IDOperativeByCommonID(ComponentName, CommonIDName, ComparisonOperator.IsNull, 1));

			IWorkOrderCollection woColl = (IWorkOrderCollection)this.CompList.GetByID(bo_WorkOrderCol);
			result += woColl.Load(DBoc);

			//Beginning a transaction so that all of the updates will fail if one happens to fail
			result += woColl.BeginTransaction(bo_WorkOrderCol);
			foreach (IWorkOrder workOrder in woColl)
			{
				// Every linked order gets the completed date and employee of the current order.
				result += CloseSingleWorkOrder(workOrder.WorkOrderNumber, currentWorkOrder.CompletedDateTime, 
					currentWorkOrder.CompletedBy.EmployeeID);
				// The first failure stops the loop; the message box result is added to the failed
				// one, so rollback below depends on that result still failing.
				if (!result.IsSuccess)
				{
					//Displays a message to the user if a work order could not be updated
					String message = LoadLocalString("WOUpdateError", workOrder.WorkOrderNumber.ToString(), result.Description);
					result += OpenMessageBox(message);
					break;
				}
			}
			// Commit happens only when every close succeeded; otherwise all updates are rolled
			// back together.
			if(result.IsSuccess)
			{
				result += woColl.CommitTransaction(bo_WorkOrderCol);
				
				result += this.CloseModalView();
			}
			else
			{
				result += woColl.RollBackTransaction(bo_WorkOrderCol);
			}
			
			return result;
		}

		/// <summary>
		/// Loads one work order, stamps it as completed with the given date and employee, and saves
		/// it.
		/// </summary>
		public Result CloseSingleWorkOrder(int WorkOrderNumber, DateTime woCompDate, string compByEmp)
		{
			Result result = Result.Success;

			//Load the work order
			IWorkOrder testWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
			testWO.WorkOrderNumber = WorkOrderNumber;
			result += testWO.Load();

			// update the completed date and completed by employee
			testWO.CompletedDateTime = woCompDate;
			testWO.CompletedBy.EmployeeID = compByEmp;
			result += testWO.Update();

			return result;
		}

		public Result OnUpdateWorkOrders_Selected(params object[] parameters)
		{
			Result result = Result.Success;

			//Create System level Work Order Component
			IWorkOrder WO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
			WO.WorkOrderNumber = m_WorkOrderNumber;
			result += WO.Load();

			// The transaction is begun on WO, not on the collection, so the selected closes share
			// the "UpdateLinkedWO" transaction name.
			result += WO.BeginTransaction("UpdateLinkedWO");

			GridState selectedWO = (GridState)this.GetControlValueContaining("gWorkOrders");
			IWorkOrder testWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
			// With no grid state or no selection the loop is skipped and the empty transaction is
			// committed and the popup closed.
			if (selectedWO != null && selectedWO.SelectedRows.Count > 0)
			{
				foreach (GridState.GridRow row in selectedWO.SelectedRows)
				{
					// The grid cell holds the work order number; it is converted with
					// Converter.CastToInt before loading.
					result += CloseSingleWorkOrder(Converter.CastToInt(row.Cells["gcWorkOrderNumber"].Value),
						WO.CompletedDateTime, WO.CompletedBy.EmployeeID);
					
					if (!result.IsSuccess)
					{
						//Displays a message to the user if a work order could not be updated
						String message = LoadLocalString("WOUpdateError", Converter.CastToInt(row.Cells["gcWorkOrderNumber"].Value).ToString(), result.Description);
						result += OpenMessageBox(message);
						break;
					}
				}
			}

			if(result.IsSuccess)
			{
				result += WO.CommitTransaction("UpdateLinkedWO");
				result += this.CloseModalView();
			}
			else
			{
				result += WO.RollBackTransaction("UpdateLinkedWO");
			}

			return result;
		}

	}
}
