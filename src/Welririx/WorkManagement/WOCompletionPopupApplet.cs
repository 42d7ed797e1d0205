using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Completes a set of work orders with the values typed once (WOCompletion.aspx): the work order
	/// lookup's selection and a group project's bulk update call it with the work orders (and a
	/// window title). Complete writes the values that were given over each work order, marks it
	/// completed and saves it; the caller gets the number saved. Cancel returns nothing.
	/// </summary>
	[Serializable]
	public class WOCompletionPopupApplet : ChildVisualApplet
	{
		#region Constants
		/// <summary>The work order that holds the typed values.</summary>
		protected const string bo_WorkOrder = "WorkOrder";
		/// <summary>The work orders to complete.</summary>
		protected const string bo_WorkOrderCol = "WorkOrderCol";
		#endregion

		#region Page and Applet Methods
		/// <summary>The completion page.</summary>
		protected override string PageUrl
		{
			get { return PagePath + "/WOCompletion.aspx"; }
		}

		/// <summary>Opens the completion page for the work orders.</summary>
		public Result InitView(IWorkOrderCollection workOrders)
		{
			return InitView(workOrders, LoadLocalString("CompleteWorkOrders"));
		}

		/// <summary>Opens the completion page for the work orders, with the window title given.</summary>
		public Result InitView(IWorkOrderCollection workOrders, string title)
		{
			CompList.Add(workOrders, bo_WorkOrderCol);
			return OpenModalWindow(PageUrl, 625, 336, title);
		}

		/// <summary>The work order that takes the typed values; it is never saved.</summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				IWorkOrder values = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
				values.AutoLoad = false;
				CompList.Add(values, bo_WorkOrder);
			}
			return result;
		}

		/// <summary>Completion defaults to the current user's employee and the server's time.</summary>
		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			if (result.IsSuccess)
			{
				IWorkOrder values = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
				if (values.CompletedDateTime == NullDefault.DateTimeDefault)
				{
					values.CompletedBy.EmployeeID = CurrentUser.Employee.EmployeeID;
					values.CompletedDateTime = ServerApplication.GetDateNow();
				}
			}
			return result;
		}
		#endregion

		#region Rules
		/// <summary>Closes the page without completing anything.</summary>
		public Result OnCompleteCancel()
		{
			return CloseModalView(false);
		}

		/// <summary>
		/// Writes the values given (a blank or zero value leaves the work order's own) over each work
		/// order, completes and saves it in its own transaction, and hands the caller the count saved.
		/// </summary>
		public Result OnCompleteConfirm()
		{
			Result result = Result.Success;
			if (!ValidatePageControls())
			{
				return result;
			}

			IWorkOrder values = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(bo_WorkOrderCol);
			int completed = 0;

			foreach (IWorkOrder wo in workOrders)
			{
				if (values.CompletedDateTime != NullDefault.DateTimeDefault)
				{
					wo.CompletedDateTime = values.CompletedDateTime;
				}
				if (values.CompletedBy.EmployeeID != "")
				{
					wo.CompletedBy.EmployeeID = values.CompletedBy.EmployeeID;
				}
				if (values.CompletionHours != 0.0)
				{
					wo.CompletionHours = values.CompletionHours;
				}
				if (values.HistResult.Code != "")
				{
					wo.HistResult.Code = values.HistResult.Code;
				}
				if (values.Condition.Code != "")
				{
					wo.Condition.Code = values.Condition.Code;
				}
				if (values.ActualQuantity != 0.0)
				{
					wo.ActualQuantity = values.ActualQuantity;
				}
				if (values.UnitOfMeasure.Code != "")
				{
					wo.UnitOfMeasure.Code = values.UnitOfMeasure.Code;
				}
				if (values.AssetDownTime != 0.0)
				{
					wo.AssetDownTime = values.AssetDownTime;
				}
				wo.IsCompleted = true;

				result = wo.GetProvider().BeginTransaction("UpdateWO");
				if (result.IsSuccess)
				{
					result = wo.ValidateAndUpdate();
					if (result.IsSuccess)
					{
						result = wo.GetProvider().Commit("UpdateWO");
						if (result.IsSuccess)
						{
							completed++;
						}
					}
					else
					{
						wo.GetProvider().Rollback("UpdateWO");
					}
				}
			}

			return CloseModalView(true, completed);
		}
		#endregion
	}
}
