using System;
using System.Data;
using System.Drawing;
using Welririx.Core;
using System.Security;
using Welririx.Core.Schema;
using Welririx.Core.Business;
using Welririx.Core.Collections;
using Welririx.AssetManagement;
using Welririx.UI.Utility;
using Welririx.UI.Web;
using Welririx.UI.Web.Server;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Publishing;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Security;
using Welririx.UI.Web.Server.Security;
using Unit = System.Web.UI.WebControls.Unit;

namespace Welririx.WorkManagement
{
  public partial class WorkOrderViewerApplet : InfoViewerApplet
  {
    /// <summary>
    /// Load a EditBox control on the WorkOrder Viewer with the ActualExtraItemCosts field value
    /// </summary>
    /// <returns>Success</returns>
    public Result LoadActualExtraItemCosts(out double ActCost)
    {
      // Looks up the shared work order, points it at the key held in state, reads the extra item
      // cost and shows it. ActCost is handed back whether or not the read succeeded.
      Result res = Result.Success;

      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
      // The work order number must be set from state before the cost query, because the query runs
      // against whatever number the component holds.
      wo.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");

      double temp;
      res = wo.GetActualExtraItemCosts(out temp);

      ActCost = temp;

      // Setting the value of the ebActExtraItem 
      if (res.IsSuccess)
      {
        // The control may not be in this control tree when its tab has not been built. In that
        // case the value is set through its state by partial name instead.
        EditBox ctl = (EditBox)FindControl("ebActExtraItem");
        if (ctl != null)
          ctl.Text = temp.ToString();
        else
          res += SetControlValueContaining("ebActExtraItem", temp);
      }

      return res;
    }

    /// <summary>
    /// Load a EditBox control on the WorkOrder Viewer with the ActualPlantEquipmentCosts field value
    /// </summary>
    /// <returns>Success</returns>
    public Result LoadActualPlantEquipmentCosts(out double ActCost)
    {
      // Same pattern as the extra item costs: set the key, read the total, return it through
      // ActCost and show it in ebActPlantEquipment or its state.
      Result res = Result.Success;

      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
      wo.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");

      double temp;
      res = wo.GetActualPlantEquipmentCosts(out temp);

      ActCost = temp;

      // Setting the value of the ebActPlantEquipment 
      if (res.IsSuccess)
      {
        EditBox ctl = (EditBox)FindControl("ebActPlantEquipment");

        if (ctl != null)
          ctl.Text = temp.ToString();
        else
          res += SetControlValueContaining("ebActPlantEquipment", temp);
      }

      return res;
    }

    /// <summary>
    /// Load a EditBox control on the WorkOrder Viewer with the ActualFleetEquipmentCosts field value
    /// </summary>
    /// <returns>Success</returns>
    public Result LoadActualFleetEquipmentCosts(out double ActCost)
    {
      // Same pattern for fleet equipment costs, shown in ebActFleetEquipment.
      Result res = Result.Success;

      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
      wo.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");

      double temp;
      res = wo.GetActualFleetEquipmentCosts(out temp);

      ActCost = temp;

      // Setting the value of the ebActFleetEquipment 
      if (res.IsSuccess)
      {
        EditBox ctl = (EditBox)FindControl("ebActFleetEquipment");

        if (ctl != null)
          ctl.Text = temp.ToString();
        else
          res += SetControlValueContaining("ebActFleetEquipment", temp);
      }

      return res;
    }

    /// <summary>
    /// Load a EditBox control on the WorkOrder Viewer with the ActualContractorCosts field value
    /// </summary>
    /// <returns>Success</returns>
    public Result LoadActualContractorCosts(out double ActCost)
    {
      // Same pattern for contractor costs, shown in ebActContractor.
      Result res = Result.Success;

      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
      wo.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");

      double temp;
      res = wo.GetActualContractorCosts(out temp);

      ActCost = temp;

      // Setting the value of the ebActContractor 
      if (res.IsSuccess)
      {
        EditBox ctl = (EditBox)FindControl("ebActContractor");

        if (ctl != null)
          ctl.Text = temp.ToString();
        else
          res += SetControlValueContaining("ebActContractor", temp);
      }

      return res;
    }

    /// <summary>
    /// Builds the Log tab from its workflow default. Slot 6 of m_TabLoaded belongs to this tab, and
    /// setting it stops later handling of the item.
    /// </summary>
    public Result CheckWorkFlowItem_Log(TabPane tp, string DefaultString)
    {
      Result res = Result.Success;

      // Don't build Log tab if WFItem is not present (e.g. GM_1012)
      if (DefaultString == "CreateLogNotPresent")
      {
        // Marking the tab loaded when it is absent keeps later passes from trying to build it.
        m_TabLoaded[(int)Tabs.Log] = true;
        return res;
      }

      // If Using Classic Layout, ALWAYS LOAD THIS TAB
      if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("Log"))
      {
        m_TabLoaded[(int)Tabs.Log] = true;

        TabPage TabLog = new TabPage(m_LogTabId);
        TabLog.TabId = m_LogTabId;

        string TabText = "Log";
        LoadLocalString(ref TabText, TabText);

        TabLog.Title = TabText;
        TabLog.Icon = "WorkOrder/15x13_Log.gif";
        TabLog.Method = "Swap_Log";
        TabLog.OnSelectRule = "OnSelectLogTab";

        tp.Pages.Add(TabLog);
      }

      // DisplayOnly still builds the tab above when the layout allows it, and only blocks later
      // processing.
      if (DefaultString == "CreateLogDisplayOnly")
      {
        m_TabLoaded[(int)Tabs.Log] = true;      // prevents additional processing of the WF item on the OnPostShowByKey event.
      }
      return res;
    }

    #region CheckWorkFlowItem_Scheduling Method
    ///<summary>
    ///Configuration of tab 'Scheduling'
    ///</summary>
    public Result CheckWorkFlowItem_Scheduling(TabPane tp, string DefaultString)
    {
      Result res = Result.Success;

      // Don't build Schedules tab if WFItem is not present (e.g. GM_1012)
      if (DefaultString == "CreateSchedulingNotPresent")
      {
        // Slot 10 of m_TabLoaded belongs to the Schedules tab.
        m_TabLoaded[(int)Tabs.Schedule] = true;
        return res;
      }

      // Always load if Classic Layout.
      if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("Schedules"))
      {
        m_TabLoaded[(int)Tabs.Schedule] = true;

        TabPage TabSchedule = new TabPage(m_SchedulesTabId);
        TabSchedule.TabId = m_SchedulesTabId;

        string TabText = "Schedule";
        LoadLocalString(ref TabText, TabText);

        TabSchedule.Title = TabText;
        TabSchedule.Icon = "WorkOrder/15x13_Schedule.gif";
        TabSchedule.Method = "Swap_Schedules";
        TabSchedule.OnSelectRule = "OnSelectSchedulesTab";

        tp.Pages.Add(TabSchedule);
      }

      return res;

    }
    #endregion CheckWorkFlowItem_Scheduling Method

    #region CheckWorkFlowItem_Status Method
    ///<summary>
    ///Configuration of tab 'Status Check'
    ///</summary>
    public Result CheckWorkFlowItem_Status(TabPane tp, string DefaultString)
    {
      Result res = Result.Success;

      // Don't build Status Check tab if WFItem is not present.
      if (DefaultString == "CreateStatusNotPresent")
      {
        // Slot 11 of m_TabLoaded belongs to the Status Check tab.
        m_TabLoaded[(int)Tabs.StatusChecks] = true;
        return res;
      }

      // If Using Classic Layout, ALWAYS show StatusChecks tab
      if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("StatusChecks"))
      {
        m_TabLoaded[(int)Tabs.StatusChecks] = true;

        TabPage TabStatus = new TabPage(m_StatusChecksTabId);
        string TabText = "StatusChecks";

        TabStatus.TabId = m_StatusChecksTabId;
        LoadLocalString(ref TabText, TabText);
        TabStatus.Title = TabText;
        TabStatus.Icon = "WorkOrder/15x13_StatusCheck.gif";
        TabStatus.Method = "Swap_StatusChecks";
        TabStatus.OnSelectRule = "OnSelectStatusChecksTab";

        tp.Pages.Add(TabStatus);
      }

      if (DefaultString == "CreateStatusDisplayOnly")
      {
        m_TabLoaded[(int)Tabs.StatusChecks] = true;      // prevents additional processing of the WF item on the OnPostShowByKey event.
      }

      return res;

    }
    #endregion CheckWorkFlowItem_Status Method

    #region CheckWorkFlowItem_ProductionUnits Method
    ///<summary>
    ///Configure UI based on Planned Unit WorkFlow default and UserGroup access
    ///</summary>
    public Result CheckWorkFlowItem_ProductionUnits (string DefaultString)
    {
      // Hides, disables or repositions the planned quantity and unit fields according to the
      // workflow default. In Modern Layout the milestone fields are hidden as well.
      Result res = Result.Success;

      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
      bool bDefaultProdUnitToClassic = false;


      // adjust Classic Layout to not show Milestone Code, thus simulating Modern Layout.
      if (!m_SummaryPreferences.m_UseClassicLayout)
      { 
        // While this flag stays true, the block after the switch restores the classic positions.
        bDefaultProdUnitToClassic = true;
        EditBox ebCode = (EditBox)FindControl("ebMileStoneCode");
        EditBox ebDesc = (EditBox)FindControl("ebMileStoneDesc");
        if (ebDesc != null && ebCode != null)
        {
          ebCode.Visible = false;
          ebDesc.Visible = false;
        }
      }

      EditBox ebPlannedProdUnitQty = (EditBox)FindControl("ebPlannedQty");
      EditBox ebProductionUnit = (EditBox)FindControl("ebProductionUOM");

      AssetControl ac = FindAssetControl();
      GroupBox gbWOInfo = (GroupBox)FindControl("gbWOInfo");

      // Hide or Show Production Unit, if this is new WO, set default unit of measure.
      switch (DefaultString)
      {
        case "CreateProductionUnitsRequired":
          // On creation, the unit of measure defaults to the activity's average daily production
          // unit.
          if (wo != null)
            wo.UnitOfMeasure = wo.Activity.AverageDailyProductionUnit;
          break;

        case "CreateProductionUnitsNotPresent":
          if (ebPlannedProdUnitQty!=null && ebProductionUnit!=null)
          {
            ebPlannedProdUnitQty.Visible = false;
            ebProductionUnit.Visible = false;
            ebPlannedProdUnitQty.Required = false;

            //For WOs created for closed activities, the planned qty and unit of measure should be status editable.
            if(ac!=null)
            {
              // In this branch the shrink is 30px rather than 20px. For example, a 200px group box
              // becomes 170px. Clearing the flag stops the block after the switch from shrinking
              // it by a further 20px.
              if (bDefaultProdUnitToClassic)   //Classic 
              {
                ac.Style.Clear();
                ac.Style.Add("Z-INDEX", "103");
                ac.Style.Add("LEFT", "10px");
                ac.Style.Add("POSITION", "absolute");
                ac.Style.Add("Top", "45px");

                // Unit.Parse reads the bare number as pixels, so 200 becomes "170" and then 170px.
                gbWOInfo.Height = Unit.Parse((gbWOInfo.Height.Value - 30).ToString());
                bDefaultProdUnitToClassic = false;    
              }
              else
              {
                ac.Style.Clear();
                ac.Style.Add("Z-INDEX", "103");                                             //Default for Classic
                ac.Style.Add("LEFT", "10px"); 
                ac.Style.Add("POSITION", "absolute");
                ac.Style.Add("Top", "68px");                                                //Slid back up because Planned Units isn't there anymore
              
                gbWOInfo.Height = Unit.Parse((gbWOInfo.Height.Value - 20).ToString());     //Slide all elements on form up 20px
              }
            }
          } 
          break;

        // the CreateProductionUnitsDisplayOnly setting means that the fields will be displayed for Editing by a user with access, but only to display
        // the status of the work otherwise. The Work Order will not be updated back to the system if no other tab changes take place.
        
        case "CreateProductionUnitsDisplayOnly":
          {
            if (ebPlannedProdUnitQty != null && ebProductionUnit != null)
            {
              ebPlannedProdUnitQty.Enabled = false;
              ebPlannedProdUnitQty.DisabledCanEdit = false;
            }
          }
          break;
      }
      // Reached in Modern Layout unless the NotPresent branch above already placed the asset
      // control.
      if (bDefaultProdUnitToClassic)
      {
        //default back to the default classic layout except for the fact that we don't show the milestone code, which we've already handled.
        if (ac != null)
        {
          ac.Style.Clear();
          ac.Style.Add("Z-INDEX", "103");
          ac.Style.Add("LEFT", "10px");
          ac.Style.Add("POSITION", "absolute");
          ac.Style.Add("Top", "68px");
        }

        if (ebPlannedProdUnitQty != null)
        {
          ebPlannedProdUnitQty.Style.Add("Z-INDEX", "113");
          ebPlannedProdUnitQty.Style.Add("LEFT", "10px");
          ebPlannedProdUnitQty.Style.Add("POSITION", "absolute");
          ebPlannedProdUnitQty.Style.Add("Top", "45px");
        }

        if (ebProductionUnit != null)
        {
          ebProductionUnit.Style.Add("Z-INDEX", "109");
          ebProductionUnit.Style.Add("LEFT", "208px");
          ebProductionUnit.Style.Add("POSITION", "absolute");
          ebProductionUnit.Style.Add("Top", "45px");
        }

        if (gbWOInfo != null)
          gbWOInfo.Height = Unit.Parse((gbWOInfo.Height.Value - 20).ToString());     //Slide all elements on form up 20px
      }

      return res;
    }
    #endregion CheckWorkFlowItem_ProductionUnits Method

    #region CheckWorkFlowItem_ResourceUsage Method
    /// <summary>
    /// Configure Cost Summary tab using workflow defaults and preferences
    /// </summary>
    /// <returns></returns>
    public Result CheckWorkFlowItem_ResourceUsage(TabPane tp, string DefaultString)
    {
      // Builds the Resource Usage tab. The tab needs both the layout or information condition and
      // the WorkOrderResourceUsage access right. Slot 8 of m_TabLoaded belongs to it.
      Result res = Result.Success;

      // Don't build Usage tab if WFItem is not present (e.g. GM_1012)
      if (DefaultString == "CreateUsageNotPresent")
      {
        m_TabLoaded[(int)Tabs.ResourceUsage] = true;
        return res;
      }

      if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("ResourceUsage"))
      {
        // build Cost Summary tab.
        if (CurrentUser.HasAccess(Welririx.WorkManagement.Security.SecuredFeatures.WorkOrderResourceUsage))
        {
          // A user without access gets no tab, and the slot stays unset unless the default is
          // DisplayOnly.
          m_TabLoaded[(int)Tabs.ResourceUsage] = true;

          TabPage TabCosts = new TabPage(m_ResourceUsageTabId);

          TabCosts.TabId = m_ResourceUsageTabId;

          string TabText = "ResourceUsage";

          LoadLocalString(ref TabText, TabText);

          TabCosts.Title = TabText;

          TabCosts.Icon = "WorkOrder/15x13_Labor.gif";

          TabCosts.Method = "FillCostSummaryTab";
          TabCosts.OnSelectRule = "OnSelectResourceUsageTab";

          tp.Pages.Add(TabCosts);
        }
      }

      if (DefaultString == "CreateUsageDisplayOnly")
        m_TabLoaded[(int)Tabs.ResourceUsage] = true;

      return res;
    }
    #endregion CheckWorkFlowItem_ResourceUsage Method

    #region FillCostSummaryTab Method
    /// <summary>
    /// keys[0] is the id of the tab being filled. The user control is preloaded first so that
    /// uccCostsGrid can be found before the costs applet is attached to it.
    /// </summary>
    public Result FillCostSummaryTab(params object[] keys)
    {
      Result res = Result.Success;

      // display the Grid with the resource usage costs
      CmdFillTab cmd = new CmdFillTab(this.VContext.SourceID, (string)keys[0],
                                                 this.PagePath + "/CostsGrid.ascx", false, "");

      res = Page.AddCommand(cmd);

      if (res.IsSuccess)
        res = cmd.PreloadChildControls();

      UserControlContainer uccCostsGrid = (UserControlContainer)(this.FindControl("uccCostsGrid"));


      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

      if (wo != null)
        res += this.AddChildAppletEx(null, "Welririx.WorkManagement.WorkOrderCostsApplet", uccCostsGrid.ClientID, null, new object[] {wo});

      return res;
    }
    #endregion FillCostSummaryTab Method

    //Called when 'refresh' button is clicked. Script to refresh this screen
    //is in ClientMethods.ascx.
    #region ResourceUsageUpdate Method
    public Result ResourceUsageUpdate(params object[] parameters)
    {
      Result res = Result.Success;
      // false is passed through to ReloadWorkOrder unchanged.
      res += ReloadWorkOrder(false); 

      return res;
    }
    #endregion ResourceUsageUpdate Method
    
    #region GetDefaultString Overloads
    //overload function to support Activity Constraint type
    public string GetDefaultString(WorkFlowConfig MyConfig, IActivityConstraint AC, bool Create)
    {
      // Both overloads only pull the workflow item id and defer to the string version.
      return GetDefaultString(MyConfig, AC.WorkFlowItem, Create);
    }

    //overload function to support Activity WF type
    public string GetDefaultString(WorkFlowConfig MyConfig, IActivityWorkFlow AWF, bool Create)
    {
      return GetDefaultString(MyConfig, AWF.WorkFlowItem, Create);
    }

    //primary focus of this overload
    public string GetDefaultString(WorkFlowConfig MyConfig, string WFItem, bool Create)
    {
      // Scans the config items in order and returns the create or edit default of the first item
      // whose ID matches. Returns "" when MyConfig is null.
      Result res = Result.Success;
      int i=0;
      string sDefaultString = "";

      if(MyConfig!= null)
      {
        //Loop through this configuration to find the default for creation by woHeaderConstraint
        while (sDefaultString == "" && i < MyConfig.Items.Count)
        {
          WorkFlowItem wfCurrent = (WorkFlowItem)MyConfig.Items[i];
          if(wfCurrent.ID == WFItem)
          {
            // Create picks DefaultCreate and edit picks DefaultEdit, so the same item can behave
            // differently for new and existing work orders.
            if(Create)
            {
              sDefaultString = wfCurrent.DefaultCreate.ToString();
            }
            else
            {
              sDefaultString = wfCurrent.DefaultEdit.ToString();
            }
            break;
          }
          i=i+1;
        }
      }

      //return the CreateOrEdit as a string. May be "" or null if this point is reached with nothing there.
      return sDefaultString;
    }
    #endregion GetDefaultString Overloads

    #region CheckConstraintsOnWOUpdate Method
    /// <summary>
    /// Called from WorkOrderViewerApplet_Close method.
    /// 
    /// This function is responsible for determining if constaints are met before allowing
    /// the applet to close. If this returns false then the variable 'continue' will be set to False
    /// and will yield an error telling the user which entities need to be populated in order for the
    /// applet to close.
    /// </summary>
    /// <returns></returns>
    private bool CheckConstraintsOnWOUpdate()
    {
      // Collects every unmet requirement into one message so the user sees all of them at once.
      bool bPass = true;

      Result res = Result.Success;

      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

      string sAddressRule = null;
      string sLocationInformationRule = null;


      //Get the default string of the Address and LocationInformation fields from the Create/Edit WO default WF items
      res += GetWorkFlowDefaultString("Address", out sAddressRule);
      res += GetWorkFlowDefaultString("LocationInformation", out sLocationInformationRule);

      // If a workflow default cannot be read, closing is blocked even when no message is shown.
      if (!res.IsSuccess)
      {
        bPass = false;
      }

      string sReturnMessage = "";


      //Check for the Address required case
      if ((sAddressRule == "CreateAddressRequired") && (wo.Address.AddressKey < 2))
      {
        sReturnMessage = LoadLocalString("AddressRequired");
        // Blank lines separate the address message from a following location message.
        sReturnMessage += "\n\n";
        bPass = false;
      }


      //Check for the Location Information required case
      if ((sLocationInformationRule == "CreateLocationRequired") && (wo.Location.Length == 0))
      {
        sReturnMessage += LoadLocalString("LocationRequired");
        bPass = false;
      }


      //Display the accumulated error message to the user.
      if (sReturnMessage.Length > 0)
      {
        res += this.OpenMessageBox(sReturnMessage);
      }

      //return result
      return bPass;
    }
    #endregion CheckConstraintsOnWOUpdate Method

    #region MStonePopupSearch Handler
    /// <summary>
    /// Calls the popup applet 'MilestonePopupApplet'. A list of codes for valid milestones 
    /// for current duration activity will populate via the passed property.
    /// </summary>
    /// <returns></returns>
    public Result MStonePopupSearch()
    {
      Result res = Result.Success;

      // Only the activity definition key is passed to the popup, which lists the milestones valid
      // for it.
      IActivityDefinition actDef = (IActivityDefinition)this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
      IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

      actDef.ActivityDefinitionKey = wo.Activity.ActivityDefinitionKey;

      res = this.CallChildApplet("Welririx.WorkManagement.MilestonePopupApplet", new EventDelegate(MStonePopupClosed), new object[] { actDef.ActivityDefinitionKey });

      return res;
    }
    #endregion MStonePopupSearch Handler

    #region MStonePopupClosed Handler
    /// <summary>
    /// when the MilestonePopupApplet is closed, this method will get executed.
    /// </summary>
    /// <param name="val">Will contain a single, Milestone Key string</param>
    /// <returns></returns>
    public Result MStonePopupClosed(params object[] val)
    {
      Result res = Result.Success;

      // A cancelled popup returns no values, so the work order milestone is left unchanged.
      if (val != null && val.Length > 0)
      {
        IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

        IMilestone ms = (IMilestone)this.NewComponent("Welririx.WorkManagement.Milestone");
        // val[0] must hold an integer milestone key.
        ms.MilestoneKey = Int32.Parse(val[0].ToString());

        res = ms.LoadByKey();

        //Set the workorders Milestone object attribute
        wo.Milestone = ms;

        string sControlName = "";

        //Set Milestone TextBox value to code value on this applet
        sControlName = GetControlName("ebMilestone");
        res = SetControlValue(sControlName, ms.Code);

      }

      // fire this client side event whether or not the search was cancelled.
      OnMilestoneCodeChange();

      return res;
    }
    #endregion MStonePopupClosed Handler

    #region OpenSOP Method
    /// <summary>
    /// This is called when a user clicks the SOP button. The user has already changed
    /// asset in the quicklink popupapplet and has clicked the SelectSOP button at that
    /// point.
    /// </summary>
    /// <returns></returns>
    public Result OpenSOP()
    {
      Result res = Result.Success;

      res = OpenWindow(PagePath + "/SOPWithOutSave_InfoViewer.aspx", m_QuickLinkWindowHeight, 436);

      return res;
    }
    #endregion OpenSOP Method



    #region AddPerfIndsTab Method
    /// <summary>
    /// Adds Performance indicators tab
    /// </summary>
    /// <returns></returns>
    private Result AddPerfIndsTab()
    {
      // Classic Layout always gets the tab. Modern Layout gets it only when the asset has at least
      // one performance indicator. Slot 12 of m_TabLoaded is set only when the tab is actually
      // added.
      Result res = Result.Success;
      bool bAddTab = false;

      // in Modern Layout, the PerfInds tab only displays when there are PerfInds for this asset.
      if (!m_SummaryPreferences.m_UseClassicLayout)
      {
        IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);                                               // get a reference to the WorkOrder

        // An AssetKey above 1 is treated as an asset being loaded.
        if (wo != null && wo.Asset.AssetKey > 1)                                                                  // if the asset was loaded
        {
          IAssetPerformanceIndicatorCollection c = (IAssetPerformanceIndicatorCollection)this.NewComponent("Welririx.AssetManagement.AssetPerformanceIndicatorCollection");

          if (c != null)
          {
            c.Asset = wo.Asset.AssetKey;
            res = c.Load();

            if (c.Count > 0)
            {
              bAddTab = true; // tab will be added in the Modern Layout only if there are PIs to display.
            }
          }
        }
      }

      if (m_SummaryPreferences.m_UseClassicLayout || bAddTab)
      {
        TabPane tp = (TabPane)FindControl(GetDecoratedName("tpnWorkOrderInfo"));

        if (tp != null)
        {
          TabPage tpPerfInds = new TabPage(m_PerformanceIndicatorsTabId);

          string TabText = "PerfInds";
          LoadLocalString(ref TabText, TabText);
          tpPerfInds.Title = TabText;
          tpPerfInds.Icon = "WorkOrder/15x13_PerfInds.gif";
          tpPerfInds.Method = "Swap_PerfIndicators";
          tpPerfInds.OnSelectRule = "OnSelectPerformanceIndicatorsTab";
          tpPerfInds.TabId = m_PerformanceIndicatorsTabId;

          tp.Pages.Add(tpPerfInds);

          m_TabLoaded[(int)Tabs.PerformanceInformation] = true;
        }
      }
      
      return res;
    }
    #endregion AddPerfIndsTab

    #region Swap_PerfIndicators Handler
    /// <summary>
    /// Display Performance Indicators on the second tab
    /// </summary>
    /// <returns></returns>
    public Result Swap_PerfIndicators(params object[] keys)
    {
      Result res = Result.Success;

      // Performance Indicator tab
      res = FillTab(this.VContext.SourceID, (string)keys[0], PagePath + "/WorkOrderViewerPerfInds.ascx");

      // populate the grid
      if (res.IsSuccess)
        res = OnLoadPerfIndsGrid();

      return res;
    }
    #endregion Swap_PerfIndicators Handler

    #region OnLoadPerfIndsGrid Method
    /// <summary>
    /// Loads the performance indicator detail.
    /// </summary>
    protected Result OnLoadPerfIndsGrid()
    {
      // Builds one row per asset performance indicator. Each row carries the first matching
      // history reading for this work order, or defaults when there is none.
      DataTable dt = new DataTable();

      dt.Columns.Add("gcIndicator", typeof(string));
      dt.Columns.Add("gcValue", typeof(double));
      dt.Columns.Add("gcReadDate", typeof(DateTime));
      dt.Columns.Add("gcHistPerfKey", typeof(int));
      // gcPerfKey is needed when a new reading is added, because there is no history key yet.
      dt.Columns.Add("gcPerfKey", typeof(int));          // PI key is not bound - use only at Add
      
      Result res = Result.Success;

      // retrieves the asset key
      IWorkOrder wo = (IWorkOrder) CompList.GetByID(bo_WorkOrder);

      if ((wo != null) && (wo.Asset.AssetKey > 1))
      {
        IAssetPerformanceIndicatorCollection assetPerfInds = (IAssetPerformanceIndicatorCollection)this.NewComponent("Welririx.AssetManagement.AssetPerformanceIndicatorCollection");

        if (assetPerfInds != null)
        {
          assetPerfInds.Asset = wo.Asset.AssetKey;
          res = assetPerfInds.Load();

          if (assetPerfInds.Count > 0)
          {
            IHistoricalPerformanceIndicatorCollection c = (IHistoricalPerformanceIndicatorCollection)this.NewComponent("Welririx.AssetManagement.HistoricalPerformanceIndicatorCollection");

            if (c != null)
            {
              c.WorkOrder = wo.WorkOrderNumber;
              res = c.Load();

              if (c.Count > 0)
              {
                double dValue = 0.0;
                DateTime dtReadingDate = NullDefault.DateTimeDefault;
                // A history key of 1 marks a row with no reading. OnPerfIndsUpd relies on this to
                // choose Add rather than Update.
                int iHPIKey = 1;

                foreach (IAssetPerformanceIndicator assetPerfInd in assetPerfInds)
                {
                  // These are reset for each indicator so a reading is not carried over to an
                  // indicator that has none.
                  dValue = 0.0;
                  dtReadingDate = NullDefault.DateTimeDefault;
                  iHPIKey = 1;

                  foreach (IHistoricalPerformanceIndicator HPerfInd in c)
                  {
                    if (HPerfInd.PerformanceKey.PerformanceKey == assetPerfInd.PerformanceKey)
                    {
                      dValue = HPerfInd.Value;
                      dtReadingDate = HPerfInd.ReadingDate;
                      iHPIKey = HPerfInd.PerformanceHistoryKey;
                      break;
                    }
                  }

                  dt.Rows.Add(new object[] {assetPerfInd.Code.Code.ToString(),
                                            dValue,
                                            dtReadingDate,
                                            iHPIKey,
                                            assetPerfInd.PerformanceKey});
                }
              }
              else
              {
                // With no readings on this work order, every indicator gets the default 0.0, the
                // default date and key 1.
                foreach (IAssetPerformanceIndicator assetPerfInd in assetPerfInds)
                {
                  dt.Rows.Add(new object[] {assetPerfInd.Code.Code.ToString(),
                                            0.0,
                                            NullDefault.DateTimeDefault,
                                            1,
                                            assetPerfInd.PerformanceKey});
                }
              }
            }
          }
        }
      }

      Grid g = (Grid) FindControl("gPerfInds");

      // When the grid is not in the control tree, its stored state is replaced so the new data
      // still reaches the client.
      if (g != null)
        g.AddData(dt, false);
      else
      {
        string name = GetDecoratedName("gPerfInds");
        
        if (name != null)
        {
          GridState s = (GridState) GetControlValue(name);
        
          if (s != null)
          {
            s.ClearData();
            s.AddData(dt, false);
          }
        }
      }

      return res;
    }
    #endregion OnLoadPerfIndsGrid Method

    #region OnPerfIndsUpd Method
    /// <summary>
    /// Updates the performance indicator history
    /// </summary> 
    public Result OnPerfIndsUpd()
    {
      Result res = Result.Success;

      // A key above 1 updates an existing reading, and any other key adds a new one for this work
      // order.
      int iHPIKey = (int) GetPerfIndsCellData("PerformanceHistoryKey");
      
      if (iHPIKey > 1)
      {
        // update
        IHistoricalPerformanceIndicator hpi = (IHistoricalPerformanceIndicator) this.NewComponent("Welririx.AssetManagement.HistoricalPerformanceIndicator");

        if (hpi != null)
        {
          hpi.PerformanceHistoryKey = iHPIKey;

          res = hpi.Load();

          // A successful load that found no row is not treated as an existing reading to update.
          if (res.IsSuccess && !(res.IsNoDataFound))
          {
            hpi.Value = (double) GetPerfIndsCellData("Value");
            hpi.ReadingDate = (DateTime) GetPerfIndsCellData("ReadingDate");

            // Update uses its own transaction because any Failure to Save an applet is
            // transparent to the App Viewer. This is desired behaviour for periodically saving a Work Order
            res = hpi.BeginTransaction("UpdateHPI");

            if (res.IsSuccess)
            {
              res = hpi.Update();

              if (res.IsSuccess)
              {
                res = hpi.CommitTransaction("UpdateHPI");
                // The key is captured after commit so that the range check below uses the saved
                // reading.
                iHPIKey = hpi.PerformanceHistoryKey;
              }
              else
              {
                res += hpi.RollBackTransaction("UpdateHPI");
              }
            }
          }
        }
      }
      else
      {
        // add
        IWorkOrder wo = (IWorkOrder) CompList.GetByID(bo_WorkOrder);

        if (wo != null)
        {
          IHistoricalPerformanceIndicator hpi = (IHistoricalPerformanceIndicator) this.NewComponent("Welririx.AssetManagement.HistoricalPerformanceIndicator");

          if (hpi != null)
          {
            hpi.Value = (double) GetPerfIndsCellData("Value");
            hpi.ReadingDate = (DateTime) GetPerfIndsCellData("ReadingDate");
            hpi.WorkOrder.WorkOrderNumber = wo.WorkOrderNumber;
            hpi.PerformanceKey.PerformanceKey = (int) GetPerfIndsCellData("PerformanceKey");

            res = hpi.BeginTransaction("AddHPI");

            if (res.IsSuccess)
            {
              res = hpi.Add();

              if (res.IsSuccess)
              {
                res = hpi.CommitTransaction("AddHPI");
                iHPIKey = hpi.PerformanceHistoryKey;
              }
              else
              {
                res += hpi.RollBackTransaction("AddHPI");
              }
            }
          }
        }
      }

      // The applet is marked clean only after a successful save.
      if (res.IsSuccess)
      {
        // Since we did a save to the back-end, we need to set the applet to IsClean so that
        // the user is not prompted to Save the applet when it closes
        this.IsClean = true;

        // Get Value of WO meter and check if PI is in range
        res += CheckValueInRange(iHPIKey);
      }

      // reload the grid - to account for any new HPIs that were added.
      res += OnLoadPerfIndsGrid();

      return res;
    }
    #endregion OnPerfIndsUpd Method

    #region GetPerfIndsCellData Method
    /// <summary>
    /// get the value from the specified cell in the performance indicator grid
    /// </summary>
    private object GetPerfIndsCellData(string sBind)
    {
      // Returns "" unless exactly one grid row is updated and a column is bound to sBind.
      object o = "";

      string name = GetDecoratedName("gPerfInds");
      
      if (name.Length > 0)
      {
        GridState s = (GridState) GetControlValue(name);
        
        if (s != null)
        {
          GridState.GridRowCollection rows = null;

          // Get it from the GridState
          rows = s.UpdatedRows;

          if (rows.Count == 1)
          {
            foreach (GridState.GridCell c in rows[0].Cells)
            {
              if (c.Column.Bind.CompareTo(sBind) == 0)
              {
                o = c.Value;
                break;
              }
            }
          }
        }
      }

      return o;
    }
    #endregion GetPerfIndsCellData Method



  }
}
