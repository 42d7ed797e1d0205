using System;
using System.Collections;
using System.Collections.Specialized;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using static Welririx.UI.Web.Controls.EditBox;
using Welririx.UI.Web.Events;
using Welririx.CRM;
using Welririx.Property;
using Welririx.Resources;
using System.Linq;
using System.Linq.Expressions;

namespace Welririx.WorkManagement
{
	/// <summary>This applet retrieves and displays the open work orders assigned to the employees of the current supervisor.</summary>
	/// <seealso cref="Welririx.UI.Web.VisualApplet" />
	public class MyWelririxOpenWOSupervisorApplet : VisualApplet, IToDoList
	{
		#region Membership Variables
		/// <summary>
		/// Also used as the component ID under which the service request is stored in the component
		/// list, so the popups and UpdateServiceRequest find the same instance.
		/// </summary>
		const string m_WorkOrderCompID = "WorkOrder";
		#endregion

		#region Overriden Methods
		/// <summary>
		/// Concrete implementation to clean up all state settings used on this applet.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// The supervisor ID drives the search filter; leaving it would scope a later grid load
			// to the previous user.
			ClearStateValue("SupervisorID");
		}

		/// <summary>
		/// Called when the applet loads only when there is no parent page.
		/// </summary>
		/// <returns>Success</returns>
		public override Result InitView()
		{
			return Result.Success;
		}

		/// <summary>
		/// Retrieves the remaining items to be reviewed and updates the provided grid control.
		/// </summary>
		/// <param name="sGridId">The control ID of the grid to update.</param>
		/// <param name="oGridState">The current grid state of the supplied grid.</param>
		/// <param name="oUser">The current user.</param>
		/// <param name="oParameters">The set of parameters to be used to perform the query operation</param>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters)
		{
			Result res = Result.Success;

			DataSetPager ds = null;

			// Relies on the SupervisorID state value saved during InitializeToDoListGrid; if it is
			// missing, the search runs without the supervisor filter.
			res = SearchCheckToDoRequests(out ds);
			if (res.IsSuccess && ds != null)
			{
				// Rows are added only when the search succeeded and returned a pager; a failed
				// search leaves the grid state untouched and returns the failure.
				res = oGridState.AddData(ds.Tables[0], false);
			}

			return res;
		}

		/// <summary>
		/// Used when populating the grid control in the TO DO List on initial page load.
		/// </summary>
		/// <param name="grid">Grid to populate.</param>
		/// <param name="user">User object.</param>
		/// <param name="parameters">List of paramters</param>
		/// <returns>Returns results of the operation as a Result object.</returns>
		public Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters)
		{
			Result res = Result.Success;

			// The supervisor is the current user's own employee, stored before the search because
			// SearchCheckToDoRequests reads it back from state.
			string sRespID = ((IEmployee)user.Employee).EmployeeID;
			this.SaveStateValue("SupervisorID", sRespID);

			DataSetPager ds = null;

			res = SearchCheckToDoRequests(out ds);

			if (res.IsSuccess)
			{
				// Binds rows by the key column below, so SelectedKey yields the work order number.
				grid.UseBindForId = true;

				GridColumn gcWONumber = new GridColumn("WorkOrder.WorkOrderNumber", "Work Order #", "WorkOrder.WorkOrderNumber");
				gcWONumber.DataType = DataType.String;
				gcWONumber.ZoomColumn = "WorkOrder.WorkOrderNumber";
				gcWONumber.DecimalPlaces = 0;
				gcWONumber.Moniker = "Welririx.WorkManagement.WorkOrder";
				gcWONumber.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";

				grid.KeyColumn = "WorkOrder.WorkOrderNumber";

				GridColumn gcWoActivity = new GridColumn("WorkOrder.Activity.ActivityCode", "Activity", "WorkOrder.Activity.ActivityCode");
				GridColumn gcPriority = new GridColumn("WorkOrder.Priority.Code", "Priority", "WorkOrder.Priority.Code");

				GridColumn gcScheduledDate = new GridColumn("WorkOrder.ScheduledDateTime", "Scheduled Date", "WorkOrder.ScheduledDateTime");
				gcScheduledDate.Format = TextFormats.DateCompleteConsistentWithTime;
				gcScheduledDate.DataType = DataType.DateTime;

				GridColumn gcDueDate = new GridColumn("WorkOrder.DueDateTime", "Due Date", "WorkOrder.DueDateTime");
				gcDueDate.Format = TextFormats.DateCompleteConsistentWithTime;
				gcDueDate.DataType = DataType.DateTime;

				GridColumn gcWoAssignedTo = new GridColumn("WorkOrder.AssignedTo.EmployeeId", "Assigned To", "WorkOrder.AssignedTo.EmployeeId");

				GridColumn gcMilestone = new GridColumn("WorkOrder.Milestone.Code", "Milestone", "WorkOrder.Milestone.Code");
				GridColumn gcAssetType = new GridColumn("WorkOrder.AssetType.Description", "Asset Type", "WorkOrder.AssetType.Description");
				GridColumn gcAsset = new GridColumn("WorkOrder.Asset.ID", "Asset", "WorkOrder.Asset.ID");

				GridColumn gcAddress = new GridColumn("WorkOrder.Address", "Address", "WorkOrder.Address");

				gcAddress.SourceMoniker = "Welririx.Property.AddressColumnsApplet";
				gcAddress.SourceMode = "Compact";
				gcAddress.Moniker = "Welririx.WorkManagement.WorkOrder";

				Grid grd = grid;

				// Only grid can be null here; the columns were all just constructed.
				if (grd != null && gcWONumber != null && gcAddress != null && gcAssetType != null && gcPriority != null && gcWoActivity != null
					&& gcScheduledDate != null && gcDueDate != null && gcWoAssignedTo != null && gcMilestone != null && gcAsset != null)
				{

					// Cleared first so repeated initialization does not duplicate columns.
					grd.Columns.Clear();
					grd.Columns.Add(gcWONumber);
					grd.Columns.Add(gcWoActivity);
					grd.Columns.Add(gcPriority);

					grd.Columns.Add(gcScheduledDate);
					grd.Columns.Add(gcDueDate);
					grd.Columns.Add(gcWoAssignedTo);
					grd.Columns.Add(gcMilestone);
					grd.Columns.Add(gcAssetType);
					grd.Columns.Add(gcAsset);
					grd.Columns.Add(gcAddress);

					if (ds != null)
					{
						res = grd.AddData(ds.Tables[0]);
					}
				}
			}

			return res;
		}
		#endregion Overriden Methods

		#region Public Methods

		/// <summary>
		/// Populate command list on grid with menu options specific to this Work Order grid.
		/// </summary>
		/// <param name="commands">Collection of menu commands.</param>
		/// <returns>Resulting state of the operation.</returns>
		public Result PopulateToDoListActionCommands(MenuCommandCollection commands)
		{
			return Result.Success;
		}

		/// <summary>
		/// Implement to validate page.
		/// </summary>
		/// <returns>Success</returns>
		public Result OnValidate()
		{
			return Result.Success;
		}

		/// <summary>
		/// Called from the client, will open the Change Responsibility popup.
		/// </summary>
		/// <param name="sGridID">The id of the grid.</param>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result OpenChangeRespWindow(string sGridID)
		{
			Result res = Result.Success;
			GridState grd = GetControlValueContaining(sGridID) as GridState;
			if (grd != null && grd.SelectedRows != null && grd.SelectedRows.Count > 0)
			{
				this.SaveStateValue("CRMTODOListGridID", sGridID);
				IServiceRequest _serviceRequest = this.NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
				// The selected key is converted to int, so the key column must hold an integer
				// value.
				_serviceRequest.ServiceRequestNumber = Converter.CastToInt(grd.SelectedKey);
				// Registered under the shared component ID so UpdateServiceRequest can retrieve it
				// after the popup closes.
				this.AddComponent(_serviceRequest, m_WorkOrderCompID);

				res = OpenModalWindow(PagePath + "/ChangeRespPopup.aspx", 350, 306, "Change Service Request Responsibility");
			}

			return res;
		}

		/// <summary>
		/// Called from the client, will open the Link Service Request popup.
		/// </summary>
		/// <param name="sGridID">The id of the grid.</param>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result OpenLinkWindow(string sGridID)
		{
			Result res = Result.Success;
			GridState grd = GetControlValueContaining(sGridID) as GridState;
			if (grd != null && grd.SelectedRows != null && grd.SelectedRows.Count > 0)
			{
				// The service request of the selected row is loaded by key and registered under the
				// shared component ID, so UpdateServiceRequest finds it after the popup closes.
				IServiceRequest _serviceRequest = this.NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
				_serviceRequest.ServiceRequestNumber = Converter.CastToInt(grd.SelectedKey);
				_serviceRequest.LoadByKey();
				this.AddComponent(_serviceRequest, m_WorkOrderCompID);
				if (_serviceRequest != null)
				{
					int iLinkedSRNumber = _serviceRequest.LinkedServiceRequest.ServiceRequestNumber;
					string sLinkedSRNumber = "";
					// Numbers of 1 or less are treated as no link, and the popup gets an empty
					// link parameter; 1 is the value UnlinkServiceRequest sends to unlink.
					if (iLinkedSRNumber > 1)
					{
						sLinkedSRNumber = iLinkedSRNumber.ToString();
					}

					this.SaveStateValue("CRMTODOListGridID", sGridID);
					this.SaveStateValue("CurrentPage", "LinkSRPopup.aspx");

					res = OpenModalWindow(PagePath + "/LinkSRPopup.aspx?link=" + sLinkedSRNumber, 350, 306, "Link Service Requests");

				}
			}

			return res;
		}

		/// <summary>
		/// Called from the client, will unlink the specified service request.
		/// </summary>
		/// <param name="sGridID">The id of the grid.</param>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result UnlinkServiceRequest(string sGridID)
		{
			Result res = Result.Success;
			GridState grd = GetControlValueContaining(sGridID) as GridState;
			if (grd != null && grd.SelectedRows != null && grd.SelectedRows.Count > 0)
			{
				this.SaveStateValue("CRMTODOListGridID", sGridID);

				// Linking to number 1 means unlinking, matching the check in OpenLinkWindow.
				int iSRNumberToLink = 1; //unlink

				IServiceRequest _serviceRequest = this.NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
				_serviceRequest.ServiceRequestNumber = Converter.CastToInt(grd.SelectedKey);
				this.AddComponent(_serviceRequest, m_WorkOrderCompID);

				// Runs the update directly instead of through a popup, so it relies on the grid ID
				// saved just above.
				res = UpdateServiceRequest("Link", iSRNumberToLink);
			}

			return res;
		}
		/// <summary>
		/// Called from the client, will open the Schedule Inspection popup.
		/// </summary>
		/// <param name="sGridID">The id of the grid.</param>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result OpenSchdInspWindow(string sGridID)
		{
			Result res = Result.Success;
			GridState grd = GetControlValueContaining(sGridID) as GridState;
			if (grd != null && grd.SelectedRows != null && grd.SelectedRows.Count > 0)
			{
				this.SaveStateValue("CRMTODOListGridID", sGridID);
				IServiceRequest _serviceRequest = this.NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
				_serviceRequest.ServiceRequestNumber = Converter.CastToInt(grd.SelectedKey);
				this.AddComponent(_serviceRequest, m_WorkOrderCompID);

				res = OpenModalWindow(PagePath + "/SchedulePopup.aspx", 350, 306, "Schedule Inspection");
			}

			return res;
		}

		/// <summary>
		/// Handles updating the Service Request based on the operation and given parameters.
		/// </summary>
		/// <param name="objParams">The operation and parameters needed for that operation.</param>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result UpdateServiceRequest(params object[] objParams)
		{
			Result res = Result.Success;
			// The grid ID must have been saved by one of the open methods; the selected rows are
			// re-read from that grid.
			string grdId = this.GetStateValue("CRMTODOListGridID") as string;
			GridState grd = GetControlValue(grdId) as GridState;
			IServiceRequest _serviceRequest = (IServiceRequest)CompList.GetByID(m_WorkOrderCompID);
			if (_serviceRequest != null)
			{
				ArrayList srNumbers = new ArrayList();
				foreach (GridState.GridRow row in grd.SelectedRows)
				{
					// The first cell of each selected row is taken as the number, so the key
					// column must stay first in the grid.
					int i = Converter.CastToInt(row.Cells[0].Value);
					srNumbers.Add(i);
				}
				// The first parameter selects the action; the rest depend on it, e.g. "Assign"
				// expects an assignee and a date string that DateTime.Parse accepts.
				string action = objParams[0].ToString();
				string errMsg = "";
				switch (action)
				{
					case "Assign":
						string sAssignTo = objParams[1].ToString();
						DateTime dtScheduleOn = DateTime.Parse(objParams[2].ToString());
						res = _serviceRequest.AssignInspector(srNumbers, sAssignTo, dtScheduleOn);
						break;

					case "Resp":
						string sNewRespID = objParams[1].ToString();
						res = _serviceRequest.ChangeResponsibility(srNumbers, sNewRespID);
						break;

					case "Priority":
						string sPriority = objParams[1].ToString();
						res = _serviceRequest.ChangePriority(srNumbers, sPriority);
						break;

					case "Schd":
						DateTime dtSchedule = DateTime.Parse(objParams[1].ToString());
						res = _serviceRequest.ChangeScheduleStartDateTime(srNumbers, dtSchedule);
						break;

					case "Link":
						int iSRNumberToLink = Converter.CastToInt(objParams[1]);
						res = _serviceRequest.LinkServiceRequest(srNumbers, iSRNumberToLink, ref errMsg);
						break;


					// An unknown action makes no change but still refreshes the grid.
					default:
						break;
				}

				// A success with a non-empty error message, as LinkServiceRequest can return
				// through errMsg, still shows the message box.
				if (res.IsSuccess && errMsg == "")
				{
					if (action == "Assign")
					{
						_serviceRequest.Inspector.EmployeeID = this.GetStateValue("InspectorID") as string;
					}
				}
				else
				{
					res += OpenMessageBox(errMsg);
				}
			}

			if (res.IsSuccess)
			{
				// The grid is refreshed only on success, and the refresh result is not merged into
				// res.
				UpdateToDoListGrid(grdId, grd, CurrentUser, null);
			}

			return res;
		}

		/// <summary>
		/// Called from the client when cancel is clicked in the popup.
		/// </summary>
		/// <returns>The resulting state of the operation- success, warning with message, or failure.</returns>
		public Result ClosePopupNoAction()
		{
			Result res = Result.Success;
			res = CloseModalView(false);
			return res;
		}

		/// <summary>
		/// Called from the client when OK is clicked in the assign to popup.
		/// </summary>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result OnAssignTo()
		{
			Result res = Result.Success;

			if (ValidatePageControls())
			{
				object oAssignTo = this.GetControlValue("ebAssignTo");
				object oSchedOn = this.GetControlValue("ebScheduleOn");
				if (oSchedOn == null || oSchedOn.ToString() == "")
				{
					// An empty date is replaced by DateTime.MinValue text so the parse in
					// UpdateServiceRequest always receives a date.
					DateTime dt = new DateTime(1, 1, 1);
					oSchedOn = dt.ToString();
				}

				// The action name and values become the parameters of UpdateServiceRequest, in the
				// order that method reads them.
				res = ClosePopupWithAction("Assign", oAssignTo, oSchedOn);
			}

			return res;
		}

		/// <summary>
		/// Called from the client when OK is clicked in the change responsibility popup.
		/// </summary>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result OnChangeResp()
		{
			Result res = Result.Success;

			if (ValidatePageControls())
			{
				object oRespID = this.GetControlValue("ebNewResp");
				res = ClosePopupWithAction("Resp", oRespID);
			}

			return res;
		}

		/// <summary>
		/// Called from the client when OK is clicked in the link service request popup.
		/// </summary>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result OnLinkSR()
		{
			Result res = Result.Success;

			if (ValidatePageControls())
			{
				object oSRNumberToLink = this.GetControlValue("ebLinkTo");

				res = ClosePopupWithAction("Link", oSRNumberToLink);
			}

			return res;
		}

		/// <summary>
		/// Called from the client when OK is clicked in the schedule inspector popup.
		/// </summary>
		/// <returns>The resulting state of the operation - success, warning with message, or failure.</returns>
		public Result OnSchedule()
		{
			Result res = Result.Success;

			// Unlike the other OK handlers, this one does not validate the page controls before
			// closing.
			object oSchedOn = this.GetControlValue("ebScheduleOn");
			if (oSchedOn == null || oSchedOn.ToString() == "")
			{
				DateTime dt = new DateTime(1, 1, 1);
				oSchedOn = dt.ToString();
			}

			res = ClosePopupWithAction("Schd", oSchedOn);

			return res;
		}

		/// <summary>
		/// Closes the popup page with the given action and data.
		/// </summary>
		/// <param name="args">The action and data to process after clicking OK in popup page.</param>
		/// <returns>The resulting state of the operation.</returns>
		public Result ClosePopupWithAction(params object[] args)
		{
			// Names the method run after the modal closes; args pass through unchanged as its
			// parameters.
			return CloseModalView("UpdateServiceRequest", args);
		}

		/// <summary>
		/// Opens the service request lookup.
		/// </summary>
		/// <returns>Success</returns>
		public Result OpenServiceRequestLookupLite()
		{
			Result r = Result.Success;

			r = CallChildApplet("Welririx.CRM.SRLookupLiteApplet", new EventDelegate(CallBackDelegate));

			return r;
		}

		/// <summary>
		/// Call back method for SRLookupLiteApplet
		/// </summary>
		/// <param name="info">Callback data; the first item is the lookup grid state.</param>
		/// <returns>result</returns>
		public Result CallBackDelegate(params object[] info)
		{
			Result r = Result.Success;

			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				GridState gd = info[0] as GridState;
				// Without a selected row the link box is left unchanged.
				if (gd.SelectedKey != null)
				{
					string sKey = gd.SelectedKey.ToString();
					SetControlValue("ebLinkTo", sKey);
				}
			}

			return r;
		}
		#endregion

		#region Private Funtions
		/// <summary>
		/// Searches the open, not cancelled work orders assigned to employees of the stored supervisor.
		/// </summary>
		/// <param name="ds">The resulting data set.</param>
		/// <returns>The resulting state of the operation.</returns>
		private Result SearchCheckToDoRequests(out DataSetPager ds)
		{
			Result res = Result.Success;

			ds = null;

			// Set by InitializeToDoListGrid; null or empty omits the supervisor condition.
			string sSupervisorID = this.GetStateValue("SupervisorID") as string;

			string moniker = "WorkManagement";
			string component = m_WorkOrderCompID;

			DBOperativeCollection ops = new DBOperativeCollection();

			ops.Add(new IDOperativeByCommonID(moniker, component + ".WorkOrderNumber"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".Activity.ActivityCode"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".Priority.Code"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".ScheduledDateTime"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".DueDateTime"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".AssignedTo.EmployeeId"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".Asset.ID"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".Milestone.Code"));
			ops.Add(new IDOperativeByCommonID(moniker, component + ".AssetType.Description"));
			IAddress _address = (IAddress)this.NewComponent("Welririx.Property.Address");
			// Adds the address search columns under the same prefix the grid's address column
			// reads.
			_address.GetSearchParams(moniker, component + ".Address", ops, null, null, false, false);


			DBOperativeCollection opsWhere = new DBOperativeCollection();

			DBOperativeCollection opsSubOWhere = new DBOperativeCollection();
			opsSubOWhere.Add(new IDOperativeByCommonID(moniker, component + ".IsCompleted", ComparisonOperator.Equal, "N"));
			opsSubOWhere.Add(new IDOperativeByCommonID(moniker, component + ".IsCompleted", ComparisonOperator.IsEmpty, "null"));
			// Open means IsCompleted is "N" or empty; the two are ORed inside one nested group so
			// they do not loosen the other filters.
			opsWhere.Add(new IDOpNestCollection(opsSubOWhere, Concatinator.Or, Concatinator.None));

			if (sSupervisorID != null && sSupervisorID != "")
			{
				opsWhere.Add(new IDOperativeByCommonID(moniker, component + ".AssignedTo.Supervisor.EmployeeID", ComparisonOperator.Equal, sSupervisorID));
			}
			
			// Cancelled work orders are always excluded, whether or not a supervisor is set.
			opsWhere.Add<IWorkOrder>(x => x.CancelWorkOrder == false);

			DataSource dsWO = new DataSource();

			if (dsWO != null)
			{
				SchemaLoader loader = ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());

				CDBSchema schema = null;

				// The schema starts from Priority and each join is added only while prior steps
				// succeed; the first failure stops the chain and is returned.
				res = loader.GenerateSchemaByCommonID(moniker, component + ".Priority", ref schema);

				if (res.IsSuccess)
				{
					res = loader.AddToSchemaByCommonID(moniker, component + ".Activity", ref schema);
				}
				if (res.IsSuccess)
				{
					res = loader.AddToSchemaByCommonID(moniker, component + ".AssignedTo", ref schema);
				}
				if (res.IsSuccess)
				{
					res = loader.AddToSchemaByCommonID(moniker, component + ".MobileEmployee", ref schema);
				}
				if (res.IsSuccess)
				{
					res = loader.AddToSchemaByCommonID(moniker, component + ".AssetType", ref schema);
				}
				if (res.IsSuccess)
				{
					res = loader.AddToSchemaByCommonID(moniker, component + ".Milestone", ref schema);
				}
				if (res.IsSuccess)
				{
					res = loader.AddToSchemaByCommonID(moniker, component + ".Asset", ref schema);
				}

				if (res.IsSuccess)
				{
					res = _address.AddTablesToSchema(loader, moniker, component + ".Address", ref schema);
				}

				if (res.IsSuccess)
				{
					res = dsWO.Init(schema, CurrentUser.GetProvider());
				}

				if (res.IsSuccess)
				{
					// The result set is flattened into a single table, which the callers read as
					// Tables[0].
					res = dsWO.Select_AsSingleTable(ops, opsWhere, null, ref ds);
				}
			}

			return res;
		}
		#endregion
	}
}
