/*
 * Turns the cost component stored in applet state under "SV_CostComponent" into a usage record for
 * its kind: fleet equipment, labor, material, plant equipment, tool, vehicle or contractor. It
 * also handles the screen events that keep the activity box, its description, the task drop-down,
 * the task grid and the asset current-usage boxes in step. Each PreValidated helper reads the
 * shared state value, checks its interface type and passes its fields to the matching add method.
 * Each adds that call's Result onto Success with +=. Activity changes, whether typed or picked in
 * the popup, rebuild the task list through page commands and reload the grid for the placeholder
 * task key 1.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderCostsAddApplet : VisualApplet
	{
		protected static string PAGEURL = "/CostsAdd.aspx";

	  /// <summary>
	  /// Numbering starts at 1, so NEEDWorkTime is 2 and DATESIncorrect is 3.
	  /// </summary>
	  public enum AppletErrorCode
    {
      NEEDChargeFrom = 1,
      NEEDWorkTime,
      DATESIncorrect
    }

    #region private functions
		/// <summary>
		/// When the state value is null or is not an IFleetEquipmentCost, the `is` test fails,
		/// nothing is added and Success is returned unchanged; the sibling helpers below follow the
		/// same rule.
		/// </summary>
		private Result AddNewFleetEquipmentPreValidated(int WorkOrderNumber, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd, double TotalUsage)
		{
			Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is IFleetEquipmentCost )
      {
        IFleetEquipmentCost oFleetEquipmentCost = (IFleetEquipmentCost)oComponent;
        // Start and end dates and times come from the caller, not from the component, and are
        // passed as separate date and time values. TotalUsage is also the caller's figure.
        oRet += AddNewFleetEquipmentUsage(oFleetEquipmentCost.EquipmentUnit.ID, oFleetEquipmentCost.EquipmentType.Code, oFleetEquipmentCost.Operator.EmployeeID, oFleetEquipmentCost.QuantityUsed, 
          oFleetEquipmentCost.Comments, oFleetEquipmentCost.Task.TaskDefinitionKey, ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, WorkOrderNumber, TotalUsage);
      }
			return oRet;
		}

		/// <summary>
		/// Labor path: the employee ID, job classification code and hours worked come from the
		/// ILaborCost. The date and time range comes from the caller.
		/// </summary>
		private Result AddNewJobClassPreValidated(int WorkOrderNumber, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd) 
		{
			Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is ILaborCost )
      {
        ILaborCost oLaborCost = (ILaborCost)oComponent;
        oRet += AddNewJobClassUsageAndRefresh(oLaborCost.Employee.EmployeeID, oLaborCost.JobClassification.Code, oLaborCost.HoursWorked, 
          oLaborCost.Comments, ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, WorkOrderNumber, oLaborCost.Task.TaskDefinitionKey);
      }
			return oRet;
		}

		/// <summary>
		/// Material needs no dates. The stock area and location names plus the part number identify
		/// the stock the quantity is drawn from.
		/// </summary>
		private Result AddNewMaterialPreValidated(int WorkOrderNumber)
		{
      Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is IMaterialCost )
      {
        IMaterialCost oMaterialCost = (IMaterialCost)oComponent;
        oRet += AddNewMaterialUsageAndRefresh(oMaterialCost.StockInformation.StockArea.StockArea, oMaterialCost.StockInformation.StockLocation.LocationName, oMaterialCost.Part.PartNumber,
          oMaterialCost.QuantityUsed, oMaterialCost.Comments, oMaterialCost.Task.TaskDefinitionKey, WorkOrderNumber);
      }
      return oRet;
		}

    private Result AddNewMaterialAutoRecordPreValidated(int WorkOrderNumber)
    {
      Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is IMaterialCost )
      {
        IMaterialCost oMaterialCost = (IMaterialCost)oComponent;
        bool bWhichRadio = false;
        // Exact, case-sensitive string match: only "True" sets the flag, so "true", null or any
        // other value leaves it false.
        if(oMaterialCost.Source == "True")
          bWhichRadio = true;
        
        oRet += AddNewMaterialUsageAutoRecordAndRefresh(oMaterialCost.Task.TaskDefinitionKey, bWhichRadio, WorkOrderNumber);
      }
      return oRet;
    }

		/// <summary>
		/// Same shape as the fleet helper, but the caller's last figure is passed as TotalCost
		/// instead of a usage total.
		/// </summary>
		private Result AddNewPlantEquipmentPreValidated(int WorkOrderNumber, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd, double TotalCost)	
		{
			Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is IPlantEquipmentCost )
      {
        IPlantEquipmentCost oPlantEquipmentCost = (IPlantEquipmentCost)oComponent;
        oRet += AddNewPlantEquipmentUsageAndRefresh(oPlantEquipmentCost.EquipmentUnit.ID, oPlantEquipmentCost.EquipmentType.Code, oPlantEquipmentCost.Operator.EmployeeID, oPlantEquipmentCost.QuantityUsed, 
          oPlantEquipmentCost.Comments, oPlantEquipmentCost.Task.TaskDefinitionKey, ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, WorkOrderNumber, TotalCost);
    }
			return oRet;
		}
		
		/// <summary>
		/// Tools carry no dates or operator. Only the tool code, quantity, comments, task key and
		/// work order number are forwarded.
		/// </summary>
		private Result AddNewToolPreValidated(int WorkOrderNumber)
		{
			Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is IToolCost )
      {
        IToolCost oToolCost = (IToolCost)oComponent;
        oRet += AddNewToolUsageAndRefresh(oToolCost.Tool.Code, oToolCost.QuantityUsed, oToolCost.Comments, oToolCost.Task.TaskDefinitionKey, WorkOrderNumber);
      }
			return oRet;
		}
		
		private Result AddNewVehiclePreValidated(int WorkOrderNumber, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd, double TotalUsage) 
		{
			Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is IVehicleCost )
      {
        IVehicleCost oVehicleCost = (IVehicleCost)oComponent;
        oRet += AddNewVehicleUsageAndRefresh(oVehicleCost.Vehicle.ID, oVehicleCost.VehicleType.Code, oVehicleCost.Operator.EmployeeID, oVehicleCost.QuantityUsed, 
          oVehicleCost.Comments, oVehicleCost.Task.TaskDefinitionKey, ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, WorkOrderNumber, TotalUsage);
      }
			return oRet;
		}

		/// <summary>
		/// Contractor usage is keyed by the contact's ContractorId.
		/// </summary>
		private Result AddNewProfessionalPreValidated(int WorkOrderNumber) 
		{
			Result oRet = Result.Success;
      object oComponent = GetStateValue("SV_CostComponent");
      if(oComponent is IContractorCost )
      {
        IContractorCost oContractorCost= (IContractorCost)oComponent;
        // The empty string and the false flag are fixed arguments here, not values read from the
        // component.
        oRet += AddNewProfessionalUsage(oContractorCost.ContractorContact.ContractorId, "", oContractorCost.Usage, oContractorCost.Comments, oContractorCost.Task.TaskDefinitionKey, false, WorkOrderNumber);
      }
			return oRet;
		}
		#endregion
		#region Default Event Handlers
    /// <summary>
    /// Fills the activity box with the work order's own activity and refreshes its description. It
    /// then adds task items straight into the control's Items collection, unlike
    /// RefreshTaskDropDownBox, which queues page commands.
    /// </summary>
    public Result SetDefaultActivity()
    {
      Result oRes = Result.Success;

      EditBox oID = (EditBox)FindControl("ebActivity");
      IWorkOrder oWorkOrder = (IWorkOrder)this.CompList.GetByID("WorkOrder");
      //Default Activity as main ACTIVITY on workorder
      oID.Text = oWorkOrder.Activity.ActivityCode;

      oRes += RefreshActivityDefinitionDescription(oWorkOrder.Activity.ActivityCode);

      DropDownBox oList = (DropDownBox)FindControl("ddbTasks");
      bool bFirst = false;
      // Blank placeholder whose value "1" matches the value RefreshTaskDropDownBox selects and
      // passes to LoadGridFromEstTask.
      DropDownItem item = new DropDownItem(" ", "1", "");
      oList.Items.Add(item);
      DropDownItem oItem;
      foreach(ITaskDefinition oTD in oWorkOrder.Activity.TaskDefnActKey)
      {
        // Only effective task definitions are listed here.
        if(oTD.IsEffective)
        {
          // The label is task code and description joined by " - " and passed through GetSubString
          // with 82; the value is the task definition key as text.
          oItem = new DropDownItem(GetSubString(oTD.TaskCode + " - " + oTD.Description, 82), oTD.TaskDefinitionKey.ToString(), "");
          oList.Items.Add(oItem);
          if(!bFirst)
          {
            bFirst = true;
          }
        }
      }
      return oRes;
    }

    /// <summary>
    /// The popup opens only when the activity box yields a value. It receives the work order
    /// asset's type and the current code, and control returns through OnReturnFromActivityPopup.
    /// </summary>
    public Result OnActivityPopup()
    {
      Result oRes = Result.Success;
      object oActCode = GetControlValueContaining("ebActivity");
      IWorkOrder oWorkOrder = (IWorkOrder)this.CompList.GetByID("WorkOrder");
      if(oActCode != null)
      {
        oRes = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(this.OnReturnFromActivityPopup), new object[]{oWorkOrder.Asset.AssetType.AssetType, (oActCode).ToString()});
      }
      return oRes;
    }

    /// <summary>
    /// parameters[0] is taken as the chosen activity code. A null or empty array leaves the screen
    /// unchanged.
    /// </summary>
    public Result OnReturnFromActivityPopup(params object[] parameters)
    {
      Result oRes = Result.Success;

      if(parameters != null && parameters.Length > 0)
      {
        string sActCode = parameters[0].ToString();

        // Writes the box first, then rebuilds the task list and the description from the same
        // code, so all three agree.
        oRes += SetControlValueContaining("ebActivity", sActCode);

        oRes += RefreshTaskDropDownBox(sActCode);

        oRes += RefreshActivityDefinitionDescription(sActCode);
      }
      return oRes;
    }

    /// <summary>
    /// Same refresh as the popup return, but driven by the value already in the box. Nothing
    /// happens when that value is null.
    /// </summary>
    public Result OnActivityChanged()
    {
      Result oRes = Result.Success;
      object oActCode = GetControlValueContaining("ebActivity");

      if(oActCode != null)
      {
        oRes += RefreshTaskDropDownBox(oActCode.ToString());
        oRes += RefreshActivityDefinitionDescription(oActCode.ToString());
      }
      return oRes;
    }

    /// <summary>
    /// Loads the activity definition by code and shows its description. The description is written
    /// even when LoadByID reports a failure; that failure only travels back in the Result.
    /// </summary>
    public Result RefreshActivityDefinitionDescription(string sActCode)
    {
      Result oRes = Result.Success;

      IActivityDefinition oActDef = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
      oActDef.ActivityCode = sActCode;
      oRes += oActDef.LoadByID();

      object oDesc = FindControl("ebActDesc");

      // When FindControl resolves the box it is set directly. Otherwise the value is set by
      // partial name match through SetControlValueContaining.
      if(oDesc != null)
      {
        EditBox oEB = (EditBox)oDesc;
        oEB.Text = oActDef.Description;
      }
      else
      {
        oRes += SetControlValueContaining("ebActDesc", oActDef.Description);
      }
      return oRes;
    }

    public Result RefreshTaskDropDownBox(string ActivityCode)
    {
      Result oRes = Result.Success;

      string sControlName = "ddbTasks";

      // The clear command is always queued, so an empty code leaves the task drop-down empty and
      // the grid is not reloaded.
      oRes += Page.AddCommand(new CmdClearDropDownBox(sControlName));

      if (ActivityCode.Length > 0)
      {
        IActivityDefinition oActDef = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
        oActDef.ActivityCode = ActivityCode;
        oRes += oActDef.Load();

        Page.AddCommand( new CmdAddDropDownSelection(sControlName, " ", "1"));

        // This list includes every task definition of the activity, with no IsEffective filter.
        foreach(ITaskDefinition oTD in oActDef.TaskDefnActKey)
        {
          oRes += Page.AddCommand( new CmdAddDropDownSelection(sControlName, GetSubString(oTD.TaskCode + " - " + oTD.Description, 82), oTD.TaskDefinitionKey.ToString()));
        }

        // Selects the placeholder "1" and loads the grid for key 1, so the list and the grid start
        // from the same selection.
        oRes += Page.AddCommand( new CmdSetDropDownBoxSelectedValue(sControlName, "1"));

        oRes += LoadGridFromEstTask(1);
      }
      return oRes;
    }

    /// <summary>
    /// Reads the selected task key, converts it with Converter.CastToInt and reloads the grid for
    /// it. Picking the placeholder gives key 1.
    /// </summary>
    public Result OnSelectTask()
    {
      Result oRes = Result.Success;
      object oTaskDefKey = GetControlValueContaining("ddbTasks");
      if(oTaskDefKey != null)
      {
        int iTaskDef = Converter.CastToInt(oTaskDefKey);    
        oRes += LoadGridFromEstTask(iTaskDef);
      }
      return oRes;
    }

    /// <summary>
    /// Two entry paths. A grid selection passes a GridState, and the fleet equipment is loaded by
    /// asset key. Any other call reads the ID typed into the asset search box.
    /// </summary>
    public Result OnFEQChange(params object[] parameters)
    {
      Result oRes = Result.Success;
      IFleetEquipment oFE = (IFleetEquipment)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");

      if(parameters != null && parameters.Length > 0 && (parameters[0] is GridState))
      {
        GridState oDObject = (GridState)parameters[0];
        oFE.AssetKey = Converter.CastToInt(oDObject.SelectedKey);
        oRes += oFE.LoadByKey();
        // In the grid path, the current-usage box is only written when the load succeeded and
        // found data. Otherwise it keeps its old value.
        if(oRes.IsSuccess && !oRes.IsNoDataFound)
        {
          oRes += SetControlValueContaining("ebFEQCurrentUsage", oFE.TotalUsage);
        }
      }
      else
      {
        string sCtrlID = GetDecoratedName("AssetControl_FEQ_SearchEdit_ebID");
        if(sCtrlID != null) //the applet is still there
        {
          string sAssetID = GetControlValueContaining("AssetControl_FEQ_SearchEdit_ebID").ToString();
          // In the typed-ID path, an empty ID writes 0.0, so clearing the search box resets the
          // current usage.
          double dCurrUsage = 0.0;
          if(sAssetID.Length > 0)
          {
            oFE.ID = sAssetID;
            oRes += oFE.LoadByID();
            dCurrUsage = oFE.TotalUsage;
          }

          oRes += SetControlValueContaining("ebFEQCurrentUsage", dCurrUsage);
        }
      }
      return oRes;
    }

    /// <summary>
    /// Same two-path logic as OnFEQChange, for plant equipment and the PEQ controls.
    /// </summary>
    public Result OnPEQChange(params object[] parameters)
    {
      Result oRes = Result.Success;
      IPlantEquipment oPE = (IPlantEquipment)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");

      if(parameters != null && parameters.Length > 0 && (parameters[0] is GridState))
      {
        GridState oDObject = (GridState)parameters[0];
        oPE.AssetKey = Converter.CastToInt(oDObject.SelectedKey);
        oRes += oPE.LoadByKey();
        if(oRes.IsSuccess && !oRes.IsNoDataFound)
        {
          oRes += SetControlValueContaining("ebPEQCurrentUsage", oPE.TotalUsage);
        }
      }
      else
      {
        string sCtrlID = GetDecoratedName("AssetControl_PEQ_SearchEdit_ebID");
        if(sCtrlID != null) //the applet is still there
        {
          string sAssetID = GetControlValueContaining("AssetControl_PEQ_SearchEdit_ebID").ToString();
          double dCurrUsage = 0.0;
          if(sAssetID.Length > 0)
          {
            oPE.ID = sAssetID;
            oRes += oPE.LoadByID();
            dCurrUsage = oPE.TotalUsage;
          }

          oRes += SetControlValueContaining("ebPEQCurrentUsage", dCurrUsage);
        }
      }
      return oRes;
    }

    /// <summary>
    /// Same two-path logic as OnFEQChange, for vehicles and the VEH controls.
    /// </summary>
    public Result OnVEHChange(params object[] parameters)
    {
      Result oRes = Result.Success;
      IVehicle oVeh = (IVehicle)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");

      if(parameters != null && parameters.Length > 0 && (parameters[0] is GridState))
      {
        GridState oDObject = (GridState)parameters[0];
        oVeh.AssetKey = Converter.CastToInt(oDObject.SelectedKey);
        oRes += oVeh.LoadByKey();
        if(oRes.IsSuccess && !oRes.IsNoDataFound)
        {
          oRes += SetControlValueContaining("ebVEHCurrentUsage", oVeh.TotalUsage);
        }
      }
      else
      {
        string sCtrlID = GetDecoratedName("AssetControl_VEH_SearchEdit_ebID");
        if(sCtrlID != null) //the applet is still there
        {
          string sAssetID = GetControlValueContaining("AssetControl_VEH_SearchEdit_ebID").ToString();
          double dCurrUsage = 0.0;
          if(sAssetID.Length > 0)
          {
            oVeh.ID = sAssetID;
            oRes += oVeh.LoadByID();
            dCurrUsage = oVeh.TotalUsage;
          }

          oRes += SetControlValueContaining("ebVEHCurrentUsage", dCurrUsage);
        }
      }
      return oRes;
    }
    #endregion
    #region Private functions
    /// <summary>
    /// Finds each child applet whose AppletID contains the asset control name and runs its
    /// "ClearAssetControl" command.
    /// </summary>
    private Result ClearAssetControl()
    {
      Result oRes = Result.Success;
      
      ValidateChildApplets();

      VisualApplet oApplet;
      foreach(VisualDelegate oChildDelegate in ChildDelegates)
      {
        if(oChildDelegate.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
        {
          // The instance is built with a null state table, using the child's own ID, moniker and
          // this applet's context data. Execute runs only when the lookup succeeds.
          oRes = GetAppletInstance(out oApplet, 
                                                              new Welririx.UI.Web.VisualContext
                                                                                      (       (string)null,
                                                                                              Page,
                                                                                              (Hashtable)null,  //state
                                                                                              oChildDelegate.AppletID, 
                                                                                              oChildDelegate.Moniker, 
                                                                                              VContext.Data
                                                                                      ));
          if(oRes.IsSuccess)
          {
            oRes += oApplet.Execute("ClearAssetControl");
          }
        }
      }
      return oRes;
    }
    #endregion
  }
}
