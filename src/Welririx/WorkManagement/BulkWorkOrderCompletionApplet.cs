/*
 * Runs a bulk work-order completion flow on top of the shared search applet. PerformSearch lists
 * only work orders not yet completed, narrowed by YES/NO filter dropdowns. CompleteWorkOrders
 * loads each selected row's order into a shared collection, stores the page name in the
 * "CurrentPage" state value and opens a child popup applet. On return, the values entered on one
 * template work order are copied onto every collected order, each saved in its own transaction.
 * The component list keys below and the "CurrentPage", "NumberOfWorkOrders" and "PopupSession"
 * state values tie these calls together, and CleanUpStateSettings clears the state values.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

using Welririx.AssetManagement;

using Welririx.Resources;
using Welririx.Search;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Besides completion, the applet serves lookup popups for activity, request type, service
	/// request, area and subarea, writing each popup's answer back into the matching form control.
	/// </summary>
	public class BulkWorkOrderCompletionApplet : SearchApplet 
	{
        #region Properties
        #region Protected constants to be used for external constants
        /// <summary>
        /// Component list key of the single template work order created in SetDefaultValues; its
        /// fields hold the completion values entered on the popup page.
        /// </summary>
        protected const string bo_WorkOrder = "WorkOrder"; 
        /// <summary>
        /// Component list key of the collection that holds the selected work orders between
        /// CompleteWorkOrders and the completion handlers.
        /// </summary>
        protected const string bo_WorkOrderCol = "WorkOrderCol";
        #endregion
        #endregion
        #region Applet Callback Methods

        /// <summary>implements Applet callback to initialize the applet</summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result = (base.InitialLoad());
			if (result.IsSuccess)
			{
               // InitView or CompleteWorkOrders must have stored this state value before the
               // applet loads; a null value would throw at CompareTo, and a page name matching
               // neither branch sets up nothing.
               string strPage = (string) this.GetStateValue("CurrentPage");
				if (strPage.CompareTo("BulkWorkOrderCompletion.ascx") ==  0) 
                { 
                    Welririx.WorkManagement.IWorkOrderCollection myWOCol;

                    // Created only on the search page, so the collection exists before
                    // CompleteWorkOrders clears and fills it.
                    myWOCol = (Welririx.WorkManagement.IWorkOrderCollection) this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                    this.CompList.Add(myWOCol, bo_WorkOrderCol);
                }
                else if (strPage.CompareTo("BulkWOCompletion.aspx") ==  0) 
                {
                    Welririx.UI.Web.Controls.EditBox ebCompletedBy = (Welririx.UI.Web.Controls.EditBox) this.FindControl("ebCompletedBy");
                    Welririx.UI.Web.Controls.EditBox ebCompletedDateTime = (Welririx.UI.Web.Controls.EditBox) this.FindControl("ebCompletedDateTime");

                    // Relies on SetDefaultValues having added the template under bo_WorkOrder; the
                    // current employee and the server date are written into it so the completion
                    // form opens pre-filled.
                    Welririx.WorkManagement.IWorkOrder oWO = (Welririx.WorkManagement.IWorkOrder)this.CompList.GetByID(bo_WorkOrder);
                    oWO.CompletedBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
                    oWO.CompletedDateTime = Welririx.Core.ServerApplication.GetDateNow();
                }
			} 
			return result;
        }

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                Welririx.WorkManagement.IWorkOrder myWorkOrder;

                // This order is never saved itself; BulkCompleteWorkOrders reads its fields back
                // as the values to apply to every collected order.
                myWorkOrder = (Welririx.WorkManagement.IWorkOrder) this.NewComponent("Welririx.WorkManagement.WorkOrder");
                myWorkOrder.AutoLoad = false;
                this.CompList.Add(myWorkOrder, bo_WorkOrder);
            }
			return result;
        }

        // Extract control Name from Control Value
        private string GetControlName(string sName)
        {
            // Returns the first key in the posted control values that ends with sName, or "" when
            // none does. The match is on the suffix because keys can carry text before the
            // control's own name; if several keys match, the enumeration order decides which one
            // is returned.
            string controlName = "";
            IDictionaryEnumerator eDictEnum = this.VContext.ControlValues.GetEnumerator();
            if (eDictEnum != null)
            {
                while (eDictEnum.MoveNext())
                {
                    if (eDictEnum.Key.ToString().EndsWith(sName))
                    {
                        controlName = eDictEnum.Key.ToString();
                        break;
                    }
                }
            }
            return controlName;
        }

        /// <summary>overriding the OpenView to open the page</summary>
		public override Result InitView()
		{
           // Recording the page name here is what steers InitialLoad into creating the work order
           // collection.
           this.SaveStateValue("CurrentPage", "BulkWorkOrderCompletion.ascx");
			return base.InitView(false, this.PagePath + "/BulkWorkOrderCompletion.ascx");
		}

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // These three values are set by InitView, CompleteWorkOrders and
            // ActivityDefnPopupSearch, and are removed so a later session does not start on the
            // wrong branch.
            this.ClearStateValue("CurrentPage");
            this.ClearStateValue("NumberOfWorkOrders");
            this.ClearStateValue("PopupSession");
        }

        public Result OpenReqTypeLookupWin()
        {
            Result result = Result.Success;
            return result;
        }

        
		/// <summary>open the activity definition popup</summary>
		public Result ActivityDefnPopupSearch()
		{
			Result result = Result.Success;
			// Save the session name for the future use, otherwise, session name will go missing.
			object[] parms = new object[1];
			string  param1 = null;
			// The value of the control that raised the event is passed to the popup as its only
			// parameter, and that control's ID is kept in state as "PopupSession".
			param1 = this.GetControlValue(this.VContext.SourceID).ToString();
			parms[0] = param1;
			this.SaveStateValue("PopupSession", this.VContext.SourceID);
			// When the popup closes, ActvityDefnPopupClosed receives its return values.
			result = this.CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(this.ActvityDefnPopupClosed), parms);
			return result;
		}

		/// <summary>set the activity selected in the popup</summary>
		public Result ActvityDefnPopupClosed(params Object[] val)
		{
			Result result = Result.Success;

			// The first returned value must be a string; it is written into the first control
			// whose name ends in "ebActivity". With no values or no such control, nothing changes
			// and the result stays Success.
			if (val.Length > 0)
			{
				String eValue = (String) val[0];
				IDictionaryEnumerator eDictEnum = this.VContext.ControlValues.GetEnumerator();
				while (eDictEnum.MoveNext())
				{
					string strControlName = eDictEnum.Key.ToString();
					if (strControlName.EndsWith("ebActivity")) 
					{
						result = this.SetControlValue(strControlName, eValue);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>collect the selected work orders and open the completion popup</summary>
        public Result CompleteWorkOrders()
        {
            // Retrieve the Data Grid and access its values.
            Result result = Result.Success;

            string myColumn = "";
            int iWOSelected = 0;

            // The results grid is located by suffix because its full control name is not fixed.
            string sGridName = GetControlName("gdSearch");

            GridState myGrid = this.GetControlValue(sGridName) as GridState;

            // With no row selected, only a warning is shown and the completion popup is not
            // opened.
            if (myGrid.SelectedRows.Count <= 0)
            {
                OpenMessageBox("Select work order(s) to complete.", CmdShowMessageBox.MessageBoxType.WARNING);
            }
            else
            {
                IWorkOrder oWO = null;
                IWorkOrderCollection oWOCol = (IWorkOrderCollection) this.CompList.GetByID(bo_WorkOrderCol);
                // Clearing first means a previous selection never carries over into this
                // completion run.
                oWOCol.Clear();
                int iRows = myGrid.SelectedRows.Count;

                this.SaveStateValue("NumberOfWorkOrders", iRows);

                #region Loop through the Selected Rows
                foreach (GridState.GridRow _row in myGrid.SelectedRows)
                {
                    #region Loop through the Cells
                    // If we have a primary column, then we can look it up in the definition grid
                    if (myGrid.PrimaryColumn != null)
                    {
                        foreach (GridState.GridCell _cell in _row.Cells)
                        {
                            myColumn = _cell.Column.DisplayName;

                            // The work order number is found by the column's display text, so
                            // renaming that column would leave every row unmatched; int.Parse
                            // throws if the cell is not an integer.
                            if (myColumn.CompareTo("Work Order Number") == 0)
                            {
                                oWO = (IWorkOrder) oWOCol.NewChild();
                                iWOSelected = int.Parse(_cell.Value.ToString());
                                oWO.WorkOrderNumber = iWOSelected;
                                oWO.CompletedBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;

                                // A failed load or NoDataFound ends the scan of this row's cells,
                                // and the loop moves on to the next selected row.
                                result = oWO.LoadByKey();
                                if (!result.IsSuccess || result.Code == Result.NoDataFound.Code)
                                {
                                    break;
                                }

                                iRows++;
                
                                break;
                            }

                        }
                    }
                    #endregion

                }
                #endregion
                
                // Set before the child applet opens so that InitialLoad takes the popup branch and
                // pre-fills the template order.
                this.SaveStateValue("CurrentPage", "BulkWOCompletion.aspx");
                // No parameters are passed; the popup's result arrives in
                // BulkWOCompletionPopupClosed, which applies it to the collection filled above.
                result = this.CallChildApplet("Welririx.WorkManagement.BulkWOCompletionPopupApplet", new EventDelegate(this.BulkWOCompletionPopupClosed), null);
            }

            return result;
        }

        public Result BulkWOCompletionPopupClosed(params Object[] val )
        {
            Result result = Result.Success;
         
            // Work happens only when the popup returns a work order as its first value; anything
            // else leaves the collection and the grid untouched.
            if( val[0] is Welririx.WorkManagement.IWorkOrder )
            {
                Welririx.WorkManagement.IWorkOrder oWOUpdated = (Welririx.WorkManagement.IWorkOrder)val[0];
                IWorkOrderCollection oWOCol = (IWorkOrderCollection)this.CompList.GetByID(bo_WorkOrderCol);

                // Save this data out
                DateTime cDateTime = oWOUpdated.CompletedDateTime;
                // The popup's values are read once before the loop and then copied onto each
                // collected order.
                string sCompletedBy = oWOUpdated.CompletedBy.EmployeeID;
                string sResult = oWOUpdated.HistResult.Code;
                string sCondition = oWOUpdated.Condition.Code;
                string sUOM = oWOUpdated.UnitOfMeasure.Code;
                double dHr = oWOUpdated.CompletionHours;
                double dQty = oWOUpdated.ActualQuantity;
                double dDownTime = oWOUpdated.AssetDownTime;
                int iWOCompleted = 0;

                bool bAssetRequired;
                bool bAssetReviewAlert = false;

                foreach (IWorkOrder oWO in oWOCol)
                {
                    // Update with those values
                    if (cDateTime != Welririx.Core.Business.NullDefault.DateTimeDefault)
                    {
                        oWO.CompletedDateTime = cDateTime;
                    }

                    if (sCompletedBy != "")
                    {
                        oWO.CompletedBy.EmployeeID = sCompletedBy;
                    }

                    if (dHr != 0.0)
                    {
                        oWO.CompletionHours = dHr;
                    }

                    if (sResult != "")
                    {
                        oWO.HistResult.Code = sResult;
                    }

                    if (sCondition != "")
                    {
                        oWO.Condition.Code = sCondition;
                    }

                    if (dQty != 0.0)
                    {
                        oWO.ActualQuantity = dQty;
                    }
                    
                    if (sUOM != "")
                    {
                        oWO.UnitOfMeasure.Code = sUOM;
                    }

                    if (dDownTime != 0.0)
                    {
                        oWO.AssetDownTime = dDownTime;
                    }
                    
                    // Set the completed flag and save changes
                    oWO.IsCompleted = true;

                    // Check if the Asset Requirement is required before the completion 
                    result += ActivityCheckConstraint(oWO.Milestone, out bAssetRequired);

                    // Because && binds tighter than ||, this reads (required and AssetKey > 1) or
                    // not required. If an asset is required and AssetKey is 1, the order is not
                    // saved and only the alert flag is raised.
                    if ((bAssetRequired) && (oWO.Asset.AssetKey > 1) || !bAssetRequired)
                    {
                        // Each order gets its own "UpdateWO" transaction, so one failure does not
                        // undo the orders already saved.
                        result = oWO.GetProvider().BeginTransaction("UpdateWO");

                        if (result.IsSuccess)
                        {                        
                            result = oWO.ValidateAndUpdate();
                            
                            if (result.IsSuccess)
                            {
                                result = oWO.GetProvider().Commit("UpdateWO");

                                if (result.IsSuccess)
                                {
                                    // Only orders whose commit succeeds are counted in the message
                                    // shown afterwards.
                                    iWOCompleted++;
                                }
                            }

                            else
                            {
                                // A validation failure rolls back only this order; the loop
                                // continues with the next one.
                                oWO.GetProvider().Rollback("UpdateWO");
                            }
                        }
                    }

                    else 
                    {
                        bAssetReviewAlert = true;
                    }
                    
                }

                // Display a message when the Completion is done
                string sMsgId = "NumWorkOrderCompleted";
                // The localized message is built from the completed count, so it reports how many
                // of the selected orders were saved.
                result += this.LoadLocalString(ref sMsgId, "NumWorkOrderCompleted", iWOCompleted.ToString());

                if (bAssetReviewAlert)
                {
                    string sMsgAsset = "AssetRequired";
                    result += this.LoadLocalString(ref sMsgAsset, "AssetRequired");
                    // When any order was skipped for a missing asset, the asset notice is appended
                    // after two spaces in the same message box.
                    sMsgId += "  " + sMsgAsset;
                }
                                
                result += this.OpenMessageBox(sMsgId, CmdShowMessageBox.MessageBoxType.WARNING);

                // Reset the collection and refresh the data
                oWOCol.Clear();
                this.PerformSearch();

            }
            return result;
        }
        
        // Check whether the activity requires an asset before the work order can be completed
        public Result ActivityCheckConstraint(IMilestone oMS, out bool bAssetRequired)
        {
            Result result = Result.Success;
            bAssetRequired = false;

            // Loads the workflow entry keyed by this milestone and the item "Asset"; the load's
            // result is returned so callers can add it to theirs.
            IActivityWorkFlow oActWF = (IActivityWorkFlow)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlow");
            oActWF.Milestone = oMS.MilestoneKey;
            oActWF.WorkFlowItem = "Asset";
            result += oActWF.LoadByKey();

            // When no entry exists, bAssetRequired stays false and completion needs no asset.
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                // Only this exact option string marks an asset as required.
                if (oActWF.CreateOption == "CreateAssetRequiredforCompletion")
                {
                    bAssetRequired = true;
                }
                
            }

            return result;
        }
        
		/// <summary>close the popup without completing the work orders</summary>
		public Result OnCompleteCancel()
		{
			// Closes the popup view without touching the collected work orders.
			return CloseView(false);
		}
        
		/// <summary>complete the selected work orders</summary>
		public Result OnCompleteConfirm()
		{
			// Confirming applies the template values to the collected orders through
			// BulkCompleteWorkOrders.
			return BulkCompleteWorkOrders();
		}

		/// <summary>Applies the entered completion values to the selected work orders and saves them</summary>
		public Result BulkCompleteWorkOrders()
		{
			Result result = Result.Success;

            // Both components are expected to be in the component list already: the template from
            // SetDefaultValues and the collection from InitialLoad.
            IWorkOrder oWO = (IWorkOrder) this.CompList.GetByID(bo_WorkOrder);
            IWorkOrderCollection oWOCol = (IWorkOrderCollection)this.CompList.GetByID(bo_WorkOrderCol);

            // Get the Entered values
            DateTime dateCompleted = oWO.CompletedDateTime;
            string sCompletedBy = oWO.CompletedBy.EmployeeID;
            string sResult = oWO.HistResult.Code;
            string sCondition = oWO.Condition.Code;
            string sUOM = oWO.UnitOfMeasure.Code;
            double dHr = oWO.CompletionHours;
            double dQty = oWO.ActualQuantity;
            double dDownTime = oWO.AssetDownTime;
            
            int iWOCompleted = 0;

			// Uses the same empty-marker rules as BulkWOCompletionPopupClosed, but does not check
			// whether an asset is required.
			foreach( IWorkOrder oWorkOrder in oWOCol )
			{
                if (dateCompleted != Welririx.Core.Business.NullDefault.DateTimeDefault)
                {
                    oWorkOrder.CompletedDateTime = dateCompleted;
                }

                if (sCompletedBy != "")
                {
                    oWorkOrder.CompletedBy.EmployeeID = sCompletedBy;
                }

                if (dHr != 0.0)
                {
                    oWorkOrder.CompletionHours = dHr;
                }

                if (sResult != "")
                {
                    oWorkOrder.HistResult.Code = sResult;
                }

                if (sCondition != "")
                {
                    oWorkOrder.Condition.Code = sCondition;
                }

                if (dQty != 0.0)
                {
                    oWorkOrder.ActualQuantity = dQty;
                }
                
                if (sUOM != "")
                {
                    oWorkOrder.UnitOfMeasure.Code = sUOM;
                }

                if (dDownTime != 0.0)
                {
                    oWorkOrder.AssetDownTime = dDownTime;
                }
                 
                oWorkOrder.IsCompleted = true;

                // Each order is saved in its own "UpdateWO" transaction and rolled back if
                // validation fails.
                result = oWorkOrder.GetProvider().BeginTransaction("UpdateWO");
                if (result.IsSuccess)
                {
                    result = oWorkOrder.ValidateAndUpdate();
                    if (result.IsSuccess)
                    {
                        result = oWorkOrder.GetProvider().Commit("UpdateWO");
                     if (result.IsSuccess)
                         {
                            iWOCompleted++;
                         }
                    }
                    else
                    {
                        oWorkOrder.GetProvider().Rollback("UpdateWO");
                    }
                }
			}

			// The returned result comes from closing the modal view, so the outcome of each
			// order's save does not reach the caller.
			result = CloseModalView();
     
            // Refresh the data grid
            PerformSearch();
			return result;
        }

        /// <summary>set result for the applet from popup request</summary>
        public Result OnSelectRequestType(params Object[] keys)
        {
            Result result = Result.Success;

            // A null or empty key list is ignored and returns Success.
            if (keys == null || keys.Length == 0) return result;

            // The first key is written into the first control whose name ends in "ebReqType".
            String reqTypeCode = keys[0].ToString();

            IDictionaryEnumerator eDictEnum = this.VContext.ControlValues.GetEnumerator();
            while (eDictEnum.MoveNext())
            {
                string strControlName = eDictEnum.Key.ToString();
                if (strControlName.EndsWith("ebReqType"))
                {
                    result = this.SetControlValue(strControlName, reqTypeCode);
                    break;
                }
            }
            return result;

        }
		/// <summary>Performs a search for open work orders</summary>
		public override Result PerformSearch()
		{
			Result result = Result.Success;
            
			// Each dropdown below adds at most one criterion; a null value, or a value other than
			// "YES" or "NO", adds none.
			DBOperativeCollection oCriteriaListWhere = new DBOperativeCollection();

           
			#region Check if assigned
			String myDDVal = this.GetControlValue(this.GetDecoratedName("ddbAssigned")) as String;
			if (myDDVal != null)
			{
				// Go through the views and decide which criteria to add
				if (myDDVal.Equals("YES"))
				{
                    oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.EQUAL_TO, "Y"));
				}
				else if (myDDVal.Equals("NO"))
				{
					oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.NOT_EQUAL_TO, "Y"));
				}
			}
			#endregion
			#region Check if Initiated
			myDDVal = Welririx.Core.Business.NullDefault.StringDefault;
			myDDVal = this.GetControlValue(this.GetDecoratedName("ddbInitiated")) as String;
			if (myDDVal != null)
			{
				// Go through the views and decide which criteria to add
				if (myDDVal.Equals("YES"))
				{
                    // Initiated date is not null
                    oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.NOT_NULL, Welririx.Core.Business.NullDefault.DateTimeDefault));           
				}
				else if (myDDVal.Equals("NO"))
				{
                    // "NO" matches orders whose initiated date is null.
                    oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.EQUAL_TO, null));           					
				}
            }
			#endregion
			#region Check if Scheduled
			myDDVal = Welririx.Core.Business.NullDefault.StringDefault;
			myDDVal = this.GetControlValue(this.GetDecoratedName("ddbScheduled")) as String;
			if (myDDVal != null)
			{
				// Go through the views and decide which criteria to add
				if (myDDVal.Equals("YES"))
				{
                    oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.EQUAL_TO, "Y"));
				}
				else if (myDDVal.Equals("NO"))
				{
					oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.NOT_EQUAL_TO, "Y"));
				}
			}
			#endregion
			#region Check if Started
			myDDVal = Welririx.Core.Business.NullDefault.StringDefault;
			myDDVal = this.GetControlValue(this.GetDecoratedName("ddbStarted")) as String;
			if (myDDVal != null)
			{
				// Go through the views and decide which criteria to add
				if (myDDVal.Equals("YES"))
				{
					oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.EQUAL_TO, "Y"));
				}
				else if (myDDVal.Equals("NO"))
				{
					oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.NOT_EQUAL_TO, "Y"));
				}
			}
			#endregion
			#region Check if Due
			myDDVal = Welririx.Core.Business.NullDefault.StringDefault;
			myDDVal = this.GetControlValue(this.GetDecoratedName("ddbDue")) as String;
			if (myDDVal != null)
			{
				// Go through the views and decide which criteria to add
				if (myDDVal.Equals("YES"))
				{
					// The cut-off is midnight today: "YES" keeps orders due before it and "NO"
					// keeps those due after it, so an order due exactly at today's 00:00 matches
					// neither.
					oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.LESS_THAN, System.DateTime.Today));
				}
				else if (myDDVal.Equals("NO"))
				{
                    oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.GREATER_THAN, System.DateTime.Today));
				}
            }
			#endregion

            #region Map Control (ONLY IF APPLICABLE)
            // Any exception in this block is caught and ignored, and result stays Success.
            try
            {
                if (this.GetDecoratedName("gdSearchMap") != null)
                {
                    // When a map grid name resolves, the tab pane is switched back to its list tab
                    // before searching.
                    this.Page.AddCommand(new CmdSetCurrentTab("_ctl0_gdSearchTabPane", "List"));
                }

                // This criterion is always added, so completed work orders never appear in the
                // results.
                oCriteriaListWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NOT_EQUAL_TO, "Y"));

                result = this.PerformSearchAddingWhereOps(oCriteriaListWhere);
            }
            catch (Exception) { }
            #endregion

            return result;
        }

        /// <summary>clear search form</summary>
        public override Result ClearForm()
        {
            return base.ClearForm();
        }

        /// <summary>reset form controls</summary>
		public override Result QuitSearch() {
			Result result = Result.Success;
            result = base.QuitSearch();
            return result;
        }
        /// <summary>
		/// Close the applet without confirming changes.
		/// </summary>
        public void Close() 
		{
			this.IsClean = true;
			this.CloseView();
        }

        /// <summary>open service request lookup</summary>
        public Result OnRequestPopup()
        {
            Result result = Result.Success;
            // The service request lookup's selection comes back through BackFromRequestPopup.
            result = this.CallChildApplet("Welririx.CRM.SRLookupLiteApplet", new EventDelegate(this.BackFromRequestPopup));

            return result;
        }

        /// <summary>set result for the applet from popup request</summary>
        public Result BackFromRequestPopup(params Object[] info)
        {
            Result result = Result.Success;
            if (info != null && info.Length > 0)
            {
                // Only a grid state with a non-null selected key fills the request number field;
                // any other return is ignored.
                if (info[0] is Welririx.UI.Web.Controls.GridState)
                {
                    Welririx.UI.Web.Controls.GridState gridState = info[0] as Welririx.UI.Web.Controls.GridState;

                    if (gridState.SelectedKey != null)
                    {
                        string strSelectedKey = gridState.SelectedKey.ToString();
                        this.SetControlValueContaining("ebRequestNumber", strSelectedKey);
                    }
                }
            }

            return result;
        }


		/// <summary>methods to validate the 'subarea' when user is selecting a pick from the popup screen.</summary>
		public Result OnPopupSubAreaSelected()
		{
			Result result = Result.Success;
			
			// Reads the asset class chosen in the asset dropdown, which decides which component's
			// subarea list the popup searches.
			string sAssetClass = (string)this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl"));
			string sAssetType = "";
			// The dropdown value has the form "Welririx.AssetManagement.AssetControl_<Type>Applet";
			// stripping the prefix and "Applet" leaves the asset type, which is used to build the
			// component and field names for the popup. The NULL entry means no asset was chosen.
			if (sAssetClass != "" && sAssetClass != "Welririx.AssetManagement.AssetControl_NULLApplet")
			{
				sAssetClass = sAssetClass.Replace("Welririx.AssetManagement.AssetControl_", "");
				sAssetType = sAssetClass.Replace("Applet", "");
				
				string sProductFamily = "";
				sProductFamily = BaseClassUtil.GetProductFamilyFromTable(sAssetType);
				
				// For example, a dropdown value "Welririx.AssetManagement.AssetControl_PumpApplet"
				// gives the type "Pump", the component "Welririx.AssetManagement.<family>.Pump"
				// and the field "Pump.SubArea.Code". Replace removes every "Applet" in the string,
				// not only the trailing one.
				string sTypeComp = "Welririx.AssetManagement." + sProductFamily + "." + sAssetType;
				string sSubareaComp = sAssetType + ".SubArea.Code";

				result += this.SystemPopupSearch(sTypeComp, sSubareaComp);
			}
			else
			{
				// With no asset chosen, the localized "SelectAsset" message is attached to the
				// subarea field instead of opening the popup.
				result += this.DisplayMessage("SelectAsset", "ebSubArea");
			}
			
			return result;
		}
		
		/// <summary>methods to validate the 'area' when user is selecting a pick from the popup screen.</summary>
		public Result OnPopupAreaSelected()
		{
			Result result = Result.Success;
			
			string sAssetClass = (string)this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl"));

			string sAssetType = "";
			// Same steps as OnPopupSubAreaSelected, except that the popup searches the type's
			// Area.Code field.
			if (sAssetClass != "" && sAssetClass != "Welririx.AssetManagement.AssetControl_NULLApplet")
			{
				sAssetClass = sAssetClass.Replace("Welririx.AssetManagement.AssetControl_", "");
				sAssetType = sAssetClass.Replace("Applet", "");
				
				string sProductFamily = "";
				sProductFamily = BaseClassUtil.GetProductFamilyFromTable(sAssetType);
				
				string sTypeComp = "Welririx.AssetManagement." + sProductFamily + "." + sAssetType;
				string sSubareaComp = sAssetType + ".Area.Code";

				result += this.SystemPopupSearch(sTypeComp, sSubareaComp);
			}
			else
			{
				// The missing-asset message is attached to the area field.
				result += this.DisplayMessage("SelectAsset", "ebArea");
			}
			
			return result;
		}


        /// <summary> common method used to display messsage if the control name is passed otherwise displays error message with Ok button</summary>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result result = Result.Success;
            string sReturnMsg = NullDefault.StringDefault;
            // The message text is loaded by ID; if loading fails, nothing is shown.
            result += ServerApplication.Strings.LoadLocalString(ref sReturnMsg, this, p_strMsgID);

            if (result.IsSuccess)
            {
                // An empty control ID shows a warning box; otherwise the text becomes a validation
                // message on the decorated control.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    result += this.OpenMessageBox(sReturnMsg, CmdShowMessageBox.MessageBoxType.WARNING);
                }
                else
                {
                    result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(p_strControlID), sReturnMsg));
                }
            }
            return result;
        }


		#endregion
	}
}
