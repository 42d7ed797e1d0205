/*
 * Lets the user change a work order's activity code in a small modal window. InitView registers
 * the work order in CompList under "WorkOrder". The activity lookup popup and OnChangeActivityCode
 * write the chosen code onto that work order and show its description. OnSaveActivityCodeChange
 * validates and updates the work order before closing, and OnCancelActivityCodeChange closes
 * without saving.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using static Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{		
	public class ChangeWorkOrderActivityCodeApplet : ChildVisualApplet
	{
		#region Private Members

		protected static string PAGEURL = "/ChangeWorkOrderActivityCode.aspx";
		#endregion

		protected string SessionPopupSource
		{
			get
			{
				return VContext.InstanceId + "_SOURCE";
			}
		}

		#region Public Methods

		/// <summary>
		/// Accepts either a work order, which is loaded by key if it is not yet loaded, or an int
		/// work order number, e.g. 1042, which is loaded into a new WorkOrder component. Any other
		/// argument adds nothing, but the window still opens.
		/// </summary>
		public override Result InitView(object wo)
		{
			Result loResult = Result.Success;
			
			if (wo is IWorkOrder) 
			{
				if (!((IWorkOrder)wo).IsLoaded)
				{
					((IWorkOrder)wo).LoadByKey();
				}
				CompList.Add((IWorkOrder)wo, "WorkOrder");
			}
			else if	(wo is int) 
			{
				IWorkOrder loWorkOrder = (IWorkOrder) NewComponent("Welririx.WorkManagement.WorkOrder");					
				loWorkOrder.WorkOrderNumber = (int) wo;
				loWorkOrder.LoadByKey();
				CompList.Add(loWorkOrder, "WorkOrder");
			}

			loResult = OpenModalWindow(PagePath + PAGEURL, 600, 100, "Change Activity Code");

			return loResult;
		}

		public override Result InitView()
		{
			Result loResult = Result.Success;

			loResult = SetViewPage(PagePath + PAGEURL);
			return loResult;
		}

		#endregion

		#region Applet Framework Methods

		/// <summary>
		/// After the base defaults succeed, CompList is emptied; an exception becomes a
		/// debug-severity result with code 1026 instead of being thrown.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result loResult = Result.Success;

			try
			{
				loResult = base.SetDefaultValues();
				if (loResult.IsSuccess)
				{
					loResult = CompList.Clear();
					if (!loResult.IsSuccess)
						return loResult;
				}		
			}
			catch (Exception Ex)
			{
				loResult = new Result(this, 1026, ResultSeverity.Debug, "There was an error while setting the Default Values on this page", Ex);
			}

			return loResult;
		}

		protected override Result InitialLoad()
		{
			Result loResult = Result.Success;

			loResult = base.InitialLoad();

			return loResult;
		}

		protected override Result RetrieveStateSettings()
		{
			return base.RetrieveStateSettings();
		}

		protected override void SaveStateSettings()
		{
			base.SaveStateSettings();
		}

		protected override void  CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
		}
		
		#endregion

		#region Event Methods

		#region Lookups

		public Result ActivityDefnPopupSearch() 
		{
			Result loResult = Result.Success;

			object[] arrParameters = new object[1];
			string itemToSearch = null;
			// The popup's search text is the current value of the control that raised the event.
			itemToSearch = GetControlValue(VContext.SourceID).ToString();
			arrParameters[0] = itemToSearch;

			loResult = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet",
				new EventDelegate(ActvityDefnPopupClosed), arrParameters);

			return loResult;
		}

		public Result ActvityDefnPopupClosed(params object[] val)
		{
			Result loResult = Result.Success;

			// An empty return changes nothing. Otherwise the first item is the chosen code, which
			// is written to the code box and then resolved to a description.
			if(val.Length > 0)
			{
				string sReturnedActvityCode = (string) (val[0]);
				loResult += SetControlValueContaining("ebActivityCode", sReturnedActvityCode);
				if (loResult.IsSuccess)
				{
					loResult += OnChangeActivityCode();
				}
			}

			return loResult;
		} 
		#endregion

		#region Button Events

		public Result OnSaveActivityCodeChange()
		{
			Result loResult = Result.Success;

			if (ValidatePageControls())
			{
				IWorkOrder oWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");

				if (oWorkOrder != null)
				{
					loResult += oWorkOrder.ValidateAndUpdate();
					if (loResult.IsSuccess)
					{	
						loResult += CloseModalView(true, true);
					}
				}
			}
			return loResult;
		}

		public Result OnCancelActivityCodeChange()
		{
			Result loResult = Result.Success;

			// Same call as the save path, but with false as its second argument and no update of
			// the work order.
			loResult += CloseModalView(true, false);
			return loResult;
		}

		#endregion

		/// <summary>
		/// Copies the code box text onto the work order's activity and loads that activity. An
		/// empty code returns before the description is touched, and a code with no matching
		/// activity sets the description to an empty string.
		/// </summary>
		public Result OnChangeActivityCode()
		{
			Result loResult = Result.Success;

			IWorkOrder loWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
			
			loWorkOrder.Activity.ActivityCode = GetControlValContaining<string>("ebActivityCode");

			if (loWorkOrder.Activity.ActivityCode.Length <= 0) return loResult;
			
			string sActivityDescription = "";

			loResult += loWorkOrder.Activity.LoadByID();
			if (loResult.IsSuccess && !loResult.IsNoDataFound)
			{
				sActivityDescription = loWorkOrder.Activity.Description;
			}

			loResult += SetControlValueContaining("ebActivityDesc", sActivityDescription);
			
			return loResult;
		}

		#endregion
	}
}
