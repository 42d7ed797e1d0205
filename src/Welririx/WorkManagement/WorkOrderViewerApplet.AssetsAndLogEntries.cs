/*
 * Adapts a work order viewer's screen to workflow settings and handles asset, location and log
 * entry actions. CheckWorkFlowItem finds an item's create option in one of two places: milestone
 * workflow rows when the milestone key is above 1, or otherwise activity constraints, with
 * GetDefaultString as the fallback. It then passes the option to an item handler that shows,
 * hides, requires or disables controls and tabs. Map and spatial picker callbacks write an asset,
 * address or coordinates to the work order held in CompList. They save at once only outside edit
 * mode and refresh only when new windows are enabled. Log entries are edited in a child applet
 * whose close callback reloads the work order, and deletion runs inside a provider transaction.
 * State is shared through CompList components keyed by bo_ constants, viewer state values such as
 * "AssetIsRequiredToComplete" and "_WorkFlowConfig", and the m_TabLoaded flags.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Diagram;
using Welririx.FinancialManagement;
using Welririx.FinancialManagement.Billing;
using Welririx.Property;
using Welririx.Search;
using Welririx.Staff;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Menus;
using Welririx.AssetManagement;
using Welririx.AssetManagement.ANControls;
using Welririx.AccountingAddOn;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		#region  Work Flow checker
		/// <summary>
		/// wfConfig must be a WorkFlowConfig or the cast throws. The returned Result usually comes
		/// from the chosen handler, so a failed or empty configuration load only sends the lookup
		/// to GetDefaultString and does not fail the check by itself. For "BudgetNumber" the
		/// handler result is added to the load result. An unmatched item name shows that name in a
		/// message box and returns the load result.
		/// </summary>
		private Result CheckWorkFlowItem(TabPane tp, string WorkFlowItem, int MilestoneKey, int ActivityKey, object wfConfig)
		{
			Result Result = Result.Success;
			string DefaultString = "";
			WorkFlowConfig configWF = (WorkFlowConfig)wfConfig;

			// Example: milestone key 3 reads the workflow row for milestone 3 and this item; key 1
			// or 0 reads the constraint row for the activity definition instead.
			if(MilestoneKey > 1)
			{
				// Load the Workflow configuration from the database, may include custom values
				IActivityWorkFlow configworkflow = (IActivityWorkFlow)CompList.GetByID(bo_WorkFlow);
				configworkflow.Milestone = MilestoneKey;
				configworkflow.WorkFlowItem = WorkFlowItem;
				Result = configworkflow.LoadByKey();
				// A stored row is used only when the load succeeds and finds data. Any failure or
				// empty result passes the unfilled component to GetDefaultString with true as the
				// third argument.
				if (Result.IsSuccess && !Result.IsNoDataFound)
				{
					DefaultString = configworkflow.CreateOption.ToString();
				}
				else
				{
					// Go and get the default, on a kind of whatever basis
					DefaultString = GetDefaultString(configWF, configworkflow, true);
				}
			}
			else
			{
				// Load the Workflow configuration from the database, may include custom values
				IActivityConstraint configconstraint = (IActivityConstraint)CompList.GetByID(bo_ActConstraint);
				configconstraint.Activity.ActivityDefinitionKey = ActivityKey;
				configconstraint.WorkFlowItem = WorkFlowItem;

				Result = configconstraint.LoadByID();
				if (Result.IsSuccess && !Result.IsNoDataFound)
				{
					DefaultString = configconstraint.CreateOption.ToString();
				}
				else
				{
					// Get whatever default you can
					DefaultString = GetDefaultString(configWF, configconstraint, true);
				}
			}

			// There is nothing here that the WorkFlowConfig.cs cares
			// about, so we can be independent on how the object was
			// loaded.

			switch (WorkFlowItem)
			{
				case "Asset":
                    Result = CheckWorkFlowItem_Asset(DefaultString);
					break;
				case "AssignmentInformation":
                    Result = CheckWorkFlowItem_AssignmentInformation(DefaultString);
					break;
				case "BudgetNumber":
					Result += CheckWorkFlowItem_BudgetNumber(DefaultString);
					break;
				case "Scheduling":
                    Result = CheckWorkFlowItem_Scheduling(tp, DefaultString);
					break;
				case "ProductionUnits":
                    Result = CheckWorkFlowItem_ProductionUnits(DefaultString);
					break;
				case "CloseInformation":
                    Result = Result = CheckWorkFlowItem_CloseInformation(DefaultString);
					break;
				case "MajorFailure":
                    Result = CheckWorkFlowItem_MajorFailure(DefaultString);
					break;
				case "Usage":
                    Result = CheckWorkFlowItem_ResourceUsage(tp, DefaultString);
					break;
				case "Comments":
                    Result = CheckWorkFlowItem_Comments(tp, DefaultString);
					break;
				case "Log":
                    Result = CheckWorkFlowItem_Log(tp, DefaultString);
					break;
				case "Status":
					Result = CheckWorkFlowItem_Status(tp, DefaultString);
					break;
				case "FailureInformation":
					Result = CheckWorkFlowItem_FailureInformation(tp, DefaultString);
					break;
				case "LinkedActivities":
					Result = CheckWorkFlowItem_LinkedActivities(tp, DefaultString);
					break;
				case "EstimatedTasks":
                    Result = CheckWorkFlowItem_Tasks(tp, DefaultString);
					break;
				case "EstimatedCosts":
					Result = CheckWorkFlowItem_EstimatedCosts(tp, DefaultString);
					break;
				// The address and location share one tab, so the "LocationInformation" option is
				// resolved here by the same milestone-or-activity rule and passed to the handler
				// next to the address option.
				case "Address":
					// Get the location too.
					string LocString = "";
					if(MilestoneKey > 1)
					{
						IActivityWorkFlow configworkflow = (IActivityWorkFlow)CompList.GetByID(bo_WorkFlow);
						configworkflow.Milestone = MilestoneKey;
						configworkflow.WorkFlowItem = "LocationInformation";
						Result = configworkflow.LoadByKey();
						if (Result.IsSuccess && !Result.IsNoDataFound)
						{
							LocString = configworkflow.CreateOption.ToString();
						}
						else
						{
							// Go and get the default, on a kind of whatever basis
							LocString = GetDefaultString(configWF, configworkflow, true);
						}
					}
					else
					{
						// Load the Workflow configuration from the database, may include custom values
						IActivityConstraint configconstraint = (IActivityConstraint)CompList.GetByID(bo_ActConstraint);
						configconstraint.Activity.ActivityDefinitionKey = ActivityKey;
						configconstraint.WorkFlowItem = "LocationInformation";
						Result = configconstraint.LoadByID();
						if (Result.IsSuccess && !Result.IsNoDataFound)
						{
							LocString = configconstraint.CreateOption.ToString();
						}
						else
						{
							// Get whatever default you can
							LocString = GetDefaultString(configWF, configconstraint, true);
						}
					}
					// This result replaces the result of the location load above, so only the
					// handler's outcome is returned.
					Result = CheckWorkFlowItem_AddressAndLocation(tp, DefaultString, LocString);
					break;
				default:
					OpenMessageBox("You missed: " + WorkFlowItem);
					break;
			}
			return Result;
		}
		#endregion

		#region Asset Usage
		/// <summary>
		/// Can only hide the usage box, never reveal it: a box that is already hidden returns at
		/// once. A visible box stays visible only when the work order's asset type key is above 1,
		/// the type supports usage and the key is not 114 to 119. Example: type 120 with usage
		/// support stays visible; 115 or 1 is hidden. If the work order or control is missing,
		/// nothing changes. Always returns Success.
		/// </summary>
		private Result SetAssetTypeUsageVisibility()
		{
			Result Result = Result.Success;
			IWorkOrder current = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			EditBox eb = (EditBox)FindControl("ebUsage");
			if((current != null) && (eb != null))
			{
				if (!eb.Visible)
				{
					return Result;
				}

				if((current.AssetType.AssetType > 1) && current.AssetType.DoesSupportUsage())
				{
					// Don't display usage for rolling stock
					switch (current.AssetType.AssetType)
					{
						case 114:
						case 115:
						case 116:
						case 117:
						case 118:
						case 119:
							eb.Visible = false;
							break;
						default:
							eb.Visible = true;
							break;
					}

				}
				else
				{
					eb.Visible = false;
				}
			}

			return Result;
		}
		#endregion

		// Find Asset Control
		private AssetControl FindAssetControl()
		{
			return (AssetControl)FindControl("acAsset");
		}

		#region Asset Type
		/// <summary>
		/// Builds a comma-separated list of asset type codes the user may update on work orders,
		/// hands it to the asset control with matching unit types, and builds its dropdown. Nothing
		/// is set on the control when the work order, the collection or the activity load is
		/// missing or fails.
		/// </summary>
		private Result SetAssetTypesToControl()
		{
			Result result = Result.Success;
			string DefaultsString = "";
			ArrayList actassettypes = new ArrayList();
			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			IActivityAssetTypeCollection aassetTypeColl = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
			if(wo != null && aassetTypeColl != null)
			{
				aassetTypeColl.Activity = wo.Activity.ActivityDefinitionKey;
				result += aassetTypeColl.Load();
				if(result.IsSuccess)
				{
					StringBuilder sbdefaults = new StringBuilder();
					if(aassetTypeColl.Count > 0)
					{
						foreach (IActivityAssetType aat in aassetTypeColl)
						{
							// Types the user can't update are dropped, and the ArrayList skips
							// repeats. Example: allowed rows for types 5, 7 and 5 with update
							// access give "5,7".
							if(aat.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Update) && !actassettypes.Contains(aat.AssetType.AssetType))
							{
								if(sbdefaults.Length > 0)
								{
									sbdefaults.Append(",");
								}
								sbdefaults.Append(aat.AssetType.AssetType.ToString());
								actassettypes.Add(aat.AssetType.AssetType);
							}
						}
					}
					else
					{
						// With no asset types configured for the activity, every purchased asset
						// type the user can update is offered instead.
						IAssetTypeCollection assettypes = ServerApplication.NewComponent<IAssetTypeCollection>();
						result += assettypes.Load();
						if (result.IsSuccess)
						{
							IEnumerable<IAssetType> active = assettypes.PurchasedAssetTypes;
							foreach (IAssetType at in active)
							{
								if (at.HasWorkOrderAccess(AssetTypeAccessType.Update) && !actassettypes.Contains(at.AssetType))
								{
									if (sbdefaults.Length > 0)
									{
										sbdefaults.Append(",");
									}
									sbdefaults.Append(at.AssetType.ToString());
									actassettypes.Add(at.AssetType);
								}
							}
						}
					}
					DefaultsString  = sbdefaults.ToString();
					AssetControl ac = FindAssetControl();
					if(ac != null)
					{
						int pendingAssetType = -1;
						// A type code posted back in a control whose key ends in "typecodeEB"
						// takes precedence over the saved work order, so the unit types follow the
						// type the user has just picked. If several such keys are present, the
						// last one read wins. A non-numeric value is ignored.
						IDictionaryEnumerator pce = VContext.ControlValues.GetEnumerator();
						if (pce != null)
						{
							while (pce.MoveNext())
							{
								if (pce.Key.ToString().EndsWith("typecodeEB") && pce.Value.ToString().Length > 0)
								{
									int parsedAssetType;
									if (int.TryParse(pce.Value.ToString(), out parsedAssetType))
									{
										pendingAssetType = parsedAssetType;
									}
								}
							}
						}
						// A value of -1 here means no usable posted code was found, so the unit
						// types follow the asset type already saved on the work order.
						if (pendingAssetType == -1)
						{
							pendingAssetType = wo.AssetType.AssetType;
						}

						// These properties are all assigned before CreateDropDownList runs. Its
						// result replaces any earlier result, including a failed fallback load.
						ac.AssetTypeList = DefaultsString;
						ac.DefaultUnitTypes = GetActivityUnitTypes (pendingAssetType);
						ac.AssetTypeList = DefaultsString;
						ac.AssetListID = "DirectlySpecified";
						result = ac.CreateDropDownList();
					}
				}
			}
			return result;
		}
		#endregion

		#region Approvals
		/// <summary>
		/// bApprovals ends true only when a Requested log's approval type name matches the
		/// activity's or milestone's approval type and no log with the same approval type key is
		/// Approved. Example: Requested A alone gives true; Requested A plus Approved A gives
		/// false. With no work order it stays false. Always returns Success.
		/// </summary>
		protected Result CheckForApprovedApprovals(out bool bApprovals)
		{
			Result result = Result.Success;
			bApprovals = false;
			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			if (wo != null)
			{

				foreach (IWOApprovalLog log in wo.WOApprovalLogs)
				{
					// Check approvalType is current
					if(log.Status == WOApprovalStatus.Requested)
					{
						if((log.ApprovalType.Name == wo.Activity.ApprovalType.Name) ||
							(log.ApprovalType.Name == wo.Milestone.ApprovalType.Name))
						{

							bApprovals = true;

							//check not approved or rejected
							foreach (IWOApprovalLog currentlog in wo.WOApprovalLogs)
							{
								if(currentlog.ApprovalType.WOApprovalTypeKey == log.ApprovalType.WOApprovalTypeKey &&
									currentlog.Status == WOApprovalStatus.Approved)
								{
									bApprovals = false;
									break;
								}
							}
						}
					}
					// Stopping at the first pending match keeps a later Requested log, whose type
					// is already approved, from resetting the flag to false.
					if(bApprovals)
						break;
				}
			}
			return result;
		}
		#endregion

		#region Checking Change Activity Rights
		/// <summary>
		/// Only clears DisabledCanEdit on the activity code box when the box exists; the result is
		/// always Success.
		/// </summary>
		private Result CheckChangeActivityAccess()
		{
			Result result = Result.Success;
			EditBox eb = (EditBox)FindControl("ebActivityCode");
			if(eb != null)
			{
				eb.DisabledCanEdit = false;
			}


			return result;
		}
		#endregion

		/// <summary>
		/// The current value of the control that raised the event is passed as the popup's single
		/// argument, and ActvityDefnPopupClosed receives the popup's return values.
		/// </summary>
		public Result ActivityDefnPopupSearch()
		{
			Result res = Result.Success;
			object[] arg = new object[1];
			String val = null;

			val = GetControlValue(VContext.SourceID).ToString();
			arg[0] = val;
			res = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet",new EventDelegate(ActvityDefnPopupClosed), arg);
			return res;
		}

		/// <summary>
		/// Only the first returned value is used, as an activity code string. An empty array
		/// changes nothing. The code is written to the box first, because OnChangeActivityCode
		/// reads it back from there.
		/// </summary>
		public Result ActvityDefnPopupClosed(params Object[] val)
		{
			Result res = Result.Success;
			if(val.Length>0)
			{
				string activityCode = (string) val[0];
				res += SetControlValueContaining("ebActivityCode", activityCode);
				res += OnChangeActivityCode();
			}

			return res;
		}

		/// <summary>
		/// The work order's activity code is always replaced with the box value. The activity is
		/// loaded and the view refreshed only when the code is not empty. The refresh result is not
		/// added to the returned result.
		/// </summary>
		public Result OnChangeActivityCode()
		{
			Result res = Result.Success;
			IWorkOrder currentWO = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			currentWO.Activity.ActivityCode =  GetControlValContaining<string>("ebActivityCode");
			if(currentWO.Activity.ActivityCode.Length>0)
			{
				res += currentWO.Activity.LoadByID();
				RefreshWorkOrder();
			}
			return res;
		}

		// should not have to override, but it should exist
		// Map drawer - address
		public Result OnAddressPopupClosed(object primaryKey)
		{
			Result result = Result.Success;

			return result;
		}

		/// <summary>
		/// Handles a component picked on the map. Assets and addresses are refused with a warning
		/// when their workflow option is display-only or not present. Outside edit mode the change
		/// is validated and saved at once; in edit mode it stays on the work order until saved.
		/// Components of other types change nothing and return Success, while a null component or
		/// missing work order returns an error.
		/// </summary>
		public Result OnMapDrawerSetLocation(IComponent SelectedComp)
		{
			Result result = Result.Success;
			IWorkOrder current = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			if(current != null && SelectedComp != null)
			{
				if(SelectedComp is Welririx.AssetManagement.IBaseAsset)
				{
					string DefaultString;
					result += GetWorkFlowDefaultString("Asset", out DefaultString);
					// These are the same option strings that make CheckWorkFlowItem_Asset disable
					// or hide the asset control, so the map can't set an asset the form would not
					// allow.
					if( DefaultString != "CreateAssetDisplayOnly" && DefaultString != "CreateAssetNotPresent")
					{
						// Update workorder w/ asset key and assign address
						current.Asset.AssetKey = Converter.CastToInt(SelectedComp.PrimaryKey);
						result += current.Asset.LoadByKey();

						// The asset is loaded first so its type can be copied, keeping the work
						// order's asset type in step with the chosen asset.
						current.AssetType = current.Asset.AssetType;
						if(!EditMode)
						{
							result += current.ValidateAndUpdate();
						}
						
						if(result.IsSuccess && ServerApplication.SysConfig.OpenNewWindows)
						{
							result += RefreshWorkOrder();
						}
					}
					else
					{
						result += new Result(-1, ResultSeverity.Warning, LoadLocalString("ActConstCannotSetAsset"));
					}
				}
				else if(SelectedComp is IAddress)
				{
					string DefaultString;
					result += GetWorkFlowDefaultString("Address", out DefaultString);

					if( DefaultString != "CreateAddressDisplayOnly" && DefaultString != "CreateAddressNotPresent")
					{
						// Update workorder w/ addressKey
						current.Address.AddressKey = ((IAddress)SelectedComp).AddressKey;
						if(!EditMode)
						{
							result += current.ValidateAndUpdate();
						}

						// Refresh current window if UI changes
						if(result.IsSuccess && ServerApplication.SysConfig.OpenNewWindows)
						{
							result += RefreshWorkOrder();
						}
					}
					else
					{
						result += new Result(-1, ResultSeverity.Warning, LoadLocalString("ActConstCannotSetAddress"));
					}
				}
			}
			else
			{
				result += new Result(-1, ResultSeverity.Error, LoadLocalString("InvalidComponent"));
			}
			return result;
		}

		// Method required by Spatial Viewer's asset selector.
		public Result SetAsset(IComponent SelectedComp)
		{
			return this.OnMapDrawerSetLocation(SelectedComp);
		}

		// Method specifically required by Spatial Viewer's point picker
		// Send to SetLocation
		public Result SetLocationXY(double X, double Y)
		{
			Result result = Result.Success;

			IWorkOrder current = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			if(current != null)
			{
				current.XCoordinate = X;
				current.YCoordinate = Y;
				if(!EditMode)
				{
					result = current.Update();
				}

				if(result.IsSuccess && ServerApplication.SysConfig.OpenNewWindows)
				{
					result += RefreshWorkOrder();
				}
			}
			return result;
		}

		/// <summary>
		/// grid is a control name. A value that is not a GridState is ignored, and the result is
		/// always Success.
		/// </summary>
		public Result RefreshGrid(string grid)
		{
			Result result = Result.Success;

			object val = GetControlValue(grid);
			if (val is GridState)
			{
				((GridState) val).Refresh(true);
			}

			return result;
		}

		#region Search methods
		/// <summary>
		/// AgencyToWindowObjects runs only after ToWindowObjects succeeds, and the last step that
		/// runs sets the result.
		/// </summary>
		private Result PerformWorkOrderBinding(System.Web.UI.Control parentContainer)
		{
			Result result = Result.Success;

			result = this.ToWindowObjects(parentContainer);
			if (result.IsSuccess)
				result = this.AgencyToWindowObjects(parentContainer);
			return result;
		}
		#endregion

		#region Dynamic Loading of Unit Types

		/// <summary>
		/// Reads the asset type chosen in the asset control's dropdown. An empty value or the
		/// NULLApplet marker means no type, so the work order gets a new, empty asset type.
		/// Otherwise the unit types for the chosen type go to every child delegate whose unique
		/// name contains the asset control's name. This happens only when GetActivityUnitTypes(0)
		/// is not empty, and the last call's result is returned. The chosen value must convert to
		/// an int.
		/// </summary>
		public Result SetPopupMethodonUnitIDField()
		{
			Result result = Result.Success;
            string newItem = (string)base.GetControlValue(base.GetDecoratedName("acAsset_ddl"));
            if ((newItem != "") && (newItem != "Welririx.AssetManagement.AssetControl_NULLApplet"))
			{
				if(GetActivityUnitTypes(0) != string.Empty)
				{
					// Dropping "_ddl" from the decorated dropdown name gives the asset control's
					// own name, which its child delegates carry inside their unique names.
					string pulldown = base.GetDecoratedName("acAsset_ddl").Replace("_ddl", "");
					foreach (VisualDelegate vd in base.ChildDelegates)
					{
						if (vd is ContainedVisualDelegate)
						{
							ContainedVisualDelegate cvd = (ContainedVisualDelegate) vd;
							if (cvd.UniqueName.Contains(pulldown))
							{
						                result = base.CallChildApplet(cvd, "SetDefaultUnitTypes", new object[]{GetActivityUnitTypes(Converter.CastToInt(newItem))});
							}
						}
					}
				}
			}
			else if((newItem == "") || (newItem == "Welririx.AssetManagement.AssetControl_NULLApplet"))
			{
				IWorkOrder component = this.CompList.GetById<IWorkOrder>(WorkOrderViewerApplet.bo_WorkOrder);
				component.AssetType = base.NewComponent<IAssetType>();
			}
			return result;
		}
		#endregion

		#region WORKFLOW CONFIG
		/// <summary>
		/// Reads the workflow configuration from the application path. When it loads but has no
		/// items, a localized message is shown, the result becomes NoDataFound and nothing is
		/// saved. Otherwise the config is kept in viewer state under "_WorkFlowConfig". A load
		/// failure is returned as is.
		/// </summary>
		private Result LoadWorkFlowConfig()
		{
            Result result = Result.Success;
            //Get Application path
            string AppPath = ServerApplication.SysConfig.ApplicationPath;

            //Load items
            WorkFlowConfig WFConfig = new WorkFlowConfig();
            result = WFConfig.Load(AppPath);
            if (result.IsSuccess)
            {
                if (WFConfig.Items.Count == 0)
                {
                    // The English text is passed by reference, and the result of the lookup is
                    // then replaced by NoDataFound.
                    string tmpstring = "Check Config File";
                    result = LoadLocalString(ref tmpstring, "CheckConfigFile");
                    OpenMessageBox(tmpstring);
                    result = Result.NoDataFound;
                }
                else
                {
					SaveStateValue("_WorkFlowConfig", WFConfig);
                }
            }
			return result;
		}
		#endregion

		#region CheckUpdatePermissionForAssetType
		/// <summary>
		/// btEditProcess is disabled only when the work order has an asset (key above 1) whose type
		/// lacks List access for work orders. Example: key 1 enables it whatever the type. The
		/// result comes from AddCommand.
		/// </summary>
		private Result CheckUpdatePermissionForAssetType(IWorkOrder workOrder)
		{
			Result result = Result.Success;
			if(workOrder.Asset.AssetKey > 1)
			{
				if(workOrder.Asset.AssetType.HasWorkOrderAccess(AssetTypeAccessType.List))
				{
					result = Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", false));
				}
				else
				{
					result = Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", true));
				}
			}
			else
			{
				result = Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", false));
			}
			return result;
		}
		#endregion

		#region CheckForValidAsset
		/// <summary>
		/// Checks the work order's asset against the activity's allowed asset types. An empty
		/// allowed list, a failed load or an asset key of 1 or less accepts any asset. Example:
		/// allowed types 5 and 7 with an asset of type 9 shows a message and clears the asset.
		/// </summary>
		private Result CheckForValidAsset()
		{
			Result result = Result.Success;
			IWorkOrder current = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			if(current.Asset.AssetKey > 1)
			{
				// Load the accepted asset types for this activity
				IActivityAssetTypeCollection actAssetTypeColl = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
				actAssetTypeColl.Activity = current.Activity.ActivityDefinitionKey;
				result += actAssetTypeColl.Load();

				if(result.IsSuccess && actAssetTypeColl.Count > 0)
				{
					bool found = false;
					foreach (IActivityAssetType actAssetType in actAssetTypeColl)
					{
						if(actAssetType.AssetType.AssetType == current.Asset.AssetType.AssetType)
							found = true;
					}
					if(!found)
					{
						string errormessage = LoadLocalString("AssetNotSupported", current.Asset.ID);
						result += OpenMessageBox(errormessage);
						// Resetting the key to 1 makes the key-above-1 tests used here treat the
						// work order as having no asset.
						current.AssetType.Clear();
						current.Asset.AssetKey = 1;
					}
				}
			}
			return result;
		}
		#endregion

		#region Log Entries
		// CREATE
		public Result CreateLogEntry()
		{
			Result R = Result.Success;
			IWorkOrder current = (IWorkOrder) CompList.GetByID(bo_WorkOrder);
			IWorkOrderLog current_entry = (IWorkOrderLog) CompList.GetByID(bo_LogEntry);
			current_entry.WorkOrder.WorkOrderNumber = current.WorkOrderNumber;

			R = CallChildApplet("Welririx.WorkManagement.LogEntryApplet", new EventDelegate(ReloadLogCollection), new object[]{current_entry});
			return R;
		}

		/// <summary>
		/// Refreshing the grid state makes the log grid show the reloaded collection. The result is
		/// always Success.
		/// </summary>
		private Result SetLogGridStateProperty()
		{
			Result Result = Result.Success;

			GridState gs = GetControlValue(GetControlName("gdLogGrid")) as GridState;
			if (gs != null)
			{
				gs.Refresh(true);
			}
			return Result;
		}

		// RELOAD
		public Result ReloadLogEntryCollection()
		{
			Result Result = Result.Success;
			object wok = GetStateValue("WorkOrderKey");
			if (wok != null)
			{
				IWorkOrderLogCollection loggrid = (IWorkOrderLogCollection) CompList.GetByID(bo_LogEntryCol);
				if (loggrid == null)
				{
					Result = HandleSessionExpiration();
				}
				else
				{
					Result = loggrid.Clear();

					if (Result.IsSuccess)
					{
						loggrid.WorkOrder = (int)wok;
						Result = loggrid.Load();
						if (Result.IsSuccess)
						{
							Result = SetLogGridStateProperty();
						}
					}
				}
			}
			return Result;
		}

		// This one is a little tricky, since we already have the log
		// entry, but we need to reload the collection so the gridsate
		// will have the updated information.  Basically just get the
		// workorder key, and pass that along.
		public Result ReloadLogCollection(params Object[] Val)
		{
			// The values returned by the child applet are not used.
			Result Result = Result.Success;
			Result += ReloadWorkOrder(false);
			return Result;
		}

		// UPDATE LOG
		public Result UpdateLogEntry(params Object[] Keys)
		{
			Result R = Result.Success;
			if(Keys != null && Keys.Length > 0)
			{
				IWorkOrderLog log = (IWorkOrderLog) ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrderLog", null, CurrentUser);
				log.HistoryLogKey = (int) (Keys[0]);
				R = log.LoadByKey();
				 if (R.IsSuccess)
				{
					R = CallChildApplet("Welririx.WorkManagement.LogEntryApplet", new EventDelegate(ReloadLogCollection), new object[]{log});
				}
			}
			return R;
		}

		/// <summary>
		/// Keys is not used. The entry to delete is the first deleted key recorded in the log
		/// grid's state, so that state must exist and hold at least one numeric key. A row that
		/// isn't found is not deleted. A failure at begin or delete leads to Rollback, and the work
		/// order is reloaded only after a successful commit.
		/// </summary>
		public Result DeleteLogEntry(params object[] Keys)
		{
			Result R = Result.Success;
			IWorkOrderLog log = (IWorkOrderLog) ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrderLog", null, CurrentUser);
            int loghistoryKey = 0;
            string controlName = GetControlName("gdLogGrid");
            GridState gs = GetControlValue(controlName) as GridState;

            loghistoryKey = int.Parse(gs.DeletedKeys[0].ToString());

            log.HistoryLogKey = loghistoryKey;
			R = log.LoadByKey();
			if (R.IsSuccess && R.Code != Result.NoDataFound.Code)
			{
                R = log.GetProvider().BeginTransaction("DeleteLog");
				if (R.IsSuccess)
				{
					R = log.Delete();
				}
				if (R.IsSuccess)
				{
					R += log.GetProvider().Commit("DeleteLog");
					if (R.IsSuccess)
					{
						R += ReloadWorkOrder(false);
					}
				}
				else
				{
					R += log.GetProvider().Rollback("DeleteLog");
				}
			}
			return R;
		}
		#endregion

		#region Field Check Functions
		/// <summary>
		/// The flag is reset to false first so a true value saved for an earlier work order or
		/// milestone does not carry over. Required marks the asset control as required, while
		/// RequiredforCompletion only saves the flag. DisplayOnly disables the control and
		/// NotPresent hides it. Any other option leaves the control as it is. Always returns
		/// Success.
		/// </summary>
		public Result CheckWorkFlowItem_Asset(string DefaultString)
		{
			Result Result = Result.Success;

			SaveStateValue("AssetIsRequiredToComplete", false);

			switch (DefaultString)
			{
                case "CreateAssetRequired":
					AssetControl acReq = FindAssetControl();
					if(acReq != null)
					{
						acReq.AssetRequired = true;
					}

					break;
				case "CreateAssetRequiredforCompletion":
					// save this in the viewerstate.
					SaveStateValue("AssetIsRequiredToComplete", true);
					break;

				// Can only be set at instantiation
				case "CreateAssetDisplayOnly":
					AssetControl acDispOnly = FindAssetControl();
					if(acDispOnly != null)
					{
						acDispOnly.DisabledCanEdit = false;
						acDispOnly.AssetControlEnabled = false;
					}
					break;
				case "CreateAssetNotPresent":
                	AssetControl acNotPresent = FindAssetControl();
					if(acNotPresent != null)
					{
						acNotPresent.Visible = false;
					}
					break;

				default:
					break;
			}
			return Result;
		}

		/// <summary>
		/// Decides whether the Location tab page is added and whether m_TabLoaded for it is set.
		/// Example: address DisplayOnly, location NotPresent, non-classic layout and address
		/// information present give a page and a set flag. Address Available, location NotPresent
		/// and no information give neither.
		/// </summary>
		public Result CheckWorkFlowItem_AddressAndLocation(TabPane tp, string AddrString, string LocString)
		{
			Result Result = Result.Success;

			// The Location tab is considered only when at least one of the address or location
			// options is Available, Required or DisplayOnly. Marking m_TabLoaded[(int)Tabs.AddressAndLocation] without adding
			// a page stops the tab from being built later.
			if ((AddrString == "CreateAddressAvailable") || (LocString == "CreateLocationAvailable") ||
				(AddrString == "CreateAddressRequired") || (LocString == "CreateLocationRequired") ||
				(AddrString == "CreateAddressDisplayOnly") || (LocString == "CreateLocationDisplayOnly"))
			{
				// Then we're making the page, if one already exists
				// then reset it.
				if (m_SummaryPreferences.m_UseClassicLayout // Classic Layout
					|| (HasInformation("Location") && LocString != "CreateLocationNotPresent")
					|| (HasInformation("Address") && AddrString != "CreateAddressNotPresent"))
				{
					// The flag is set along with the page, so the tab's page is not built again
					// later.
					m_TabLoaded[(int)Tabs.AddressAndLocation] = true;
					TabPage tpAddress = new TabPage(m_AddressAndLocationTabId);
					tpAddress.TabId = m_AddressAndLocationTabId;

					string tempstring = "Location";
					// The title is the localized text for the key "Location".
					LoadLocalString(ref tempstring, tempstring);
					tpAddress.Title = tempstring;
					tpAddress.Icon = "WorkOrder/15x13_Address.gif";
					tpAddress.Method = "Swap_Location";
					tpAddress.OnSelectRule = "OnSelectLocationTab";
					tp.Pages.Add(tpAddress);
				}
				// In these display-only combinations the flag is set even when no page was added
				// above, so a page is never built for them later.
				if ((AddrString == "CreateAddressDisplayOnly" && LocString == "CreateLocationDisplayOnly")
					|| (AddrString == "CreateAddressDisplayOnly" && LocString == "CreateLocationNotPresent")
					|| (AddrString == "CreateAddressNotPresent" && LocString == "CreateLocationDisplayOnly"))
				{
					m_TabLoaded[(int)Tabs.AddressAndLocation] = true;
				}
			}
			else
			{
				// Stop the tab from being loaded at all later.
				m_TabLoaded[(int)Tabs.AddressAndLocation] = true;
				return Result;
			}

			return Result;
		}

		#endregion
	}
}
