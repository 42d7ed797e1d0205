/*
 * Popup that lets the user pick an existing work order or create a new one, and hands the chosen
 * work order number back through CloseModalView. One InitView overload loads the work orders
 * matching an activity, an asset and a linked work order, then opens a selection grid page. The
 * other overload opens a message page from which a new work order can be created. m_popupType
 * records which entry point ran and, together with the asset key and activity code, is carried
 * across requests by the state methods. InitialLoad uses it to decide whether to fill the grid,
 * and the create handlers pass the stored values on.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
        public class WorkOrderCostsAddPopupApplet : ChildVisualApplet
        {
            /// <summary>
            /// CompList ID of the work order collection; it is registered in SetDefaultValues and
            /// read back by InitView and InitialLoad.
            /// </summary>
            private const string bo_linkedWO = "LinkedWorkOrders";

            private int m_AssetKey = 1;
            private string m_ActivityCode = "";
            private string m_popupType = "";

            /// <summary>
            /// These keys must match the ones read in RetrieveStateSettings and cleared in
            /// CleanUpStateSettings.
            /// </summary>
            protected override void SaveStateSettings()
            {
                this.SaveStateValue("SV_AssetKey", this.m_AssetKey);
                this.SaveStateValue("SV_ActivityCode", this.m_ActivityCode);
                this.SaveStateValue("SV_PopupType", m_popupType);

                base.SaveStateSettings();
            }

            protected override Result RetrieveStateSettings()
            {
                // The direct casts rely on SaveStateSettings having stored all three keys earlier.
                this.m_AssetKey = (int)this.GetStateValue("SV_AssetKey");
                this.m_ActivityCode = (string)this.GetStateValue("SV_ActivityCode");
                this.m_popupType = (string)this.GetStateValue("SV_PopupType");
                return base.RetrieveStateSettings();
            }

            protected override void CleanUpStateSettings()
            {
                this.ClearStateValue("SV_AssetKey");
                this.ClearStateValue("SV_ActivityCode");
                this.ClearStateValue("SV_PopupType");

                base.CleanUpStateSettings();
            }

            protected override Result SetDefaultValues()
            {
                Result result = Result.Success;

                result = base.SetDefaultValues();

                this.CompList.Add("Welririx.WorkManagement.WorkOrderCollection", bo_linkedWO);

                return result;
            }

            /// <summary>
            /// Filters the collection by activity definition, asset and WorkOrderLink, then loads
            /// it. It also resolves the activity code for a later create call and opens the 600 by
            /// 536 grid page. Because each step's result is added with +=, the later steps still
            /// run after an earlier one fails.
            /// </summary>
            public Result InitView(int ActivityDefinitionKey, int AssetKey, int WorkOrderNumber)
            {
                Result result = Result.Success;
                m_AssetKey = AssetKey;
                m_popupType = "SelectNewWorkOrder";

                IWorkOrderCollection woCollection = (IWorkOrderCollection)this.CompList.GetByID(bo_linkedWO);
                woCollection.Activity = ActivityDefinitionKey;
                woCollection.Asset = AssetKey;
                woCollection.WorkOrderLink = WorkOrderNumber;

                // load the list of work orders that match the criteria
                result += woCollection.Load();

                // Get the ActivityCode and store it for later use
                IActivityDefinition activityDef = (IActivityDefinition)this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
                activityDef.ActivityDefinitionKey = ActivityDefinitionKey;
                result += activityDef.LoadByKey();
                this.m_ActivityCode = activityDef.ActivityCode;

                // Load VW Window with the list of work orders
                result += this.OpenModalWindow(this.PagePath + "/WorkOrderCostsSelectGrid.aspx", 600, 536, "Work Orders");

                return result;
            }

            /// <summary>
            /// Performs no data load; it only stores the inputs and opens the 500 by 61 message
            /// page.
            /// </summary>
            public Result InitView(string ActivityCode, int AssetKey)
            {
                Result result = Result.Success;
                m_AssetKey = AssetKey;
                this.m_ActivityCode = ActivityCode;
                m_popupType = "CreateNewWorkOrder";

                result += this.OpenModalWindow(this.PagePath + "/WorkOrderDoesNotExist.aspx", 500, 61, "Message");

                return result;
            }

            protected override Result InitialLoad()
            {
                Result result = Result.Success;

                // The grid is filled only for the select popup; for the create popup the base
                // InitialLoad runs alone.
                if (m_popupType.Contains("SelectNewWorkOrder"))
                {
                    Grid wkGrid = (Grid)this.FindControl("gdWorkOrders");
                    if (wkGrid != null)
                    {
                        // The work order number is written twice per row, once as gcWorkOrderNum
                        // and once as gcKey. OnClickSelect reads the gcWorkOrderNum copy.
                        DataTable tblData = new DataTable();
                        tblData.Columns.Add("gcWorkOrderNum", typeof(int));
                        tblData.Columns.Add("gcActivity", typeof(string));
                        tblData.Columns.Add("gcStartDate", typeof(DateTime));
                        tblData.Columns.Add("gcCompletedDate", typeof(DateTime));
                        tblData.Columns.Add("gcKey", typeof(int));

                        IWorkOrderCollection linkedWorkOrderCollection = (IWorkOrderCollection)this.CompList.GetByID(bo_linkedWO);
                        foreach (IWorkOrder linkedWorkOrder in linkedWorkOrderCollection)
                        {
                            tblData.Rows.Add(linkedWorkOrder.WorkOrderNumber, linkedWorkOrder.Activity.ActivityCode,
                                linkedWorkOrder.StartDateTime, linkedWorkOrder.CompletedDateTime, linkedWorkOrder.WorkOrderNumber);
                        }

                        wkGrid.AddData(tblData);
                    }
                }

                result += base.InitialLoad();
                return result;
            }

            /// <summary>
            /// Does the same thing as OnClickOk: it starts the create applet with the stored
            /// activity code, the asset key and true, and names ReturnFromCreateWorkOrder as its
            /// callback.
            /// </summary>
            public Result OnAddNewWorkOrder()
            {
                Result result = Result.Success;
                result += this.CallChildApplet("Welririx.WorkManagement.CreateWorkOrderApplet", new EventDelegate(ReturnFromCreateWorkOrder), new object[] { m_ActivityCode, m_AssetKey, true });
                return result;
            }

            public Result OnClickSelect()
            {
                Result result = Result.Success;

                GridState wkGrid = (GridState)this.GetControlValueContaining("gdWorkOrders");
                if (wkGrid != null)
                {
                    if (wkGrid.SelectedRows.Count > 0)
                    {
                        // Only the first selected row is used, even when several rows are
                        // selected. If no row is selected, the popup stays open.
                        int WONum = Converter.CastToInt(wkGrid.SelectedRows[0].Cells["gcWorkOrderNum"].Value);
                        
                        // close the modal view.
                        result += this.CloseModalView(WONum);
                    }
                }

                return result;
            }

            public Result OnClickOk()
            {
                Result result = Result.Success;
                result += this.CallChildApplet("Welririx.WorkManagement.CreateWorkOrderApplet", new EventDelegate(ReturnFromCreateWorkOrder), new object[] { m_ActivityCode, m_AssetKey, true }); 
                return result;
            }

            /// <summary>
            /// Passes the first value returned by the create applet to this popup's caller. When
            /// nothing is returned, the popup is left open.
            /// </summary>
            public Result ReturnFromCreateWorkOrder(params object[] parameters)
            {
                Result result = Result.Success;
                
                //pass the WO key of the newly created work order to the calling popup
                if (parameters != null && parameters.Length > 0)
                {
                    result += this.CloseModalView(parameters[0]);
                }

                return result;
            }

            /// <summary>
            /// Closes without a value, unlike the select and create paths, which close with a work
            /// order number.
            /// </summary>
            public Result OnClickCancel()
            {
                Result result = Result.Success;

                result += this.CloseModalView();

                return result;
            }
        }
    }
