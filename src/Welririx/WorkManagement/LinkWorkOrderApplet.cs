/*
 * Lets the user link other work orders to the current one from a modal window. SetDefaultValues
 * registers three components in CompList under the string IDs below. InitView then loads the
 * current work order from a key object or a number, saves that number in state and opens the modal
 * page. InitialLoad reloads the work order from the saved number and fills the link collection
 * with open work orders on the same asset. The radio selection switches that list between an asset
 * filter and an activity filter. Rows picked from the grid, from a lookup child applet or from a
 * newly created work order are added to the current work order's linked group before the modal
 * view closes.
 */
using System;
using System.Linq;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.AssetManagement;

namespace Welririx.WorkManagement
{
    public class LinkWorkOrderApplet : ChildVisualApplet
    {
        /// <summary>
        /// bo_WorkOrder names both the CompList entry for the current work order and the state key
        /// holding its number.
        /// </summary>
        private const string bo_WorkOrder = "WorkOrder";
        private const string bo_WorkOrderCol = "WorkOrderCollection";
        private const string bo_LinkWorkOrderCol = "LinkWorkOrderCollection";

        #region Overrides

        /// <summary>
        /// Set the default value of our contexts.
        /// </summary>
        protected override Core.Result SetDefaultValues()
        {
            Result res = Result.Success;

            // Allow the parent class to set it's defaults.
            res = base.SetDefaultValues();

            // Add the default instance.
            if (res.IsSuccess)
            {
                // Clearing first gives the three Add calls an empty list; each Add stores a
                // component under the ID that GetByID uses later.
                res = CompList.Clear();
                if (res.IsSuccess)
                {
                    IWorkOrder objWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                    this.CompList.Add(objWorkOrder, bo_WorkOrder);
                    // This collection and the one added next are separate instances, so loading
                    // the link list leaves this entry untouched.
                    IWorkOrderCollection objOriginalWorkOrderCol = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                    this.CompList.Add(objOriginalWorkOrderCol, bo_WorkOrderCol);
                    IWorkOrderCollection objLinkedWorkOrderCol = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                    this.CompList.Add(objLinkedWorkOrderCol, bo_LinkWorkOrderCol);
                }
            }
            return res;
        }

        public Result OnLinkClose()
        {
            return CloseModalView();
        }

        /// <summary>
        /// Pass in an invisible key. (like: KeyContainer(s))
        /// </summary>        
        public override Core.Result InitView(object objKeys)
        {
            Result res = Result.Success;

            IWorkOrder thisWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            IWorkOrderCollection WOCol = (IWorkOrderCollection)CompList.GetByID(bo_WorkOrderCol);

            // An IWorkOrder argument supplies its keys through CopyFrom before the load; an int is
            // taken as the work order number. Any other type matches neither branch, so nothing is
            // loaded or saved.
            if (objKeys is IWorkOrder)
            {
                thisWorkOrder.CopyFrom((IWorkOrder)objKeys);
                res += thisWorkOrder.LoadByKey();
                // The saved number is what lets InitialLoad, a later call, restore the same work
                // order.
                SaveStateValue(bo_WorkOrder, thisWorkOrder.WorkOrderNumber);
            }
            else if (objKeys is int)
            {
                thisWorkOrder.WorkOrderNumber = (Int32)objKeys;
                thisWorkOrder.LoadByKey();
                SaveStateValue(bo_WorkOrder, thisWorkOrder.WorkOrderNumber);
            }

            if (res.IsSuccess)
            {
                string title = LoadLocalString("LinkWorkOrder");
                // The modal page is opened at a 750 by 556 size, using the localized title.
                res += OpenModalWindow(this.PagePath + "/LinkWorkOrdersAdd.aspx", 750, 556, title);
            }

            return res;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Removes the number that InitView saved, together with the base class state.
            ClearStateValue(bo_WorkOrder);
        }

        /// <summary>
        /// Initial load business logic. Load all the components with default values (or from another InitView call)
        /// </summary>
        protected override Core.Result InitialLoad()
        {
            Result res = Result.Success;
            IWorkOrder thisWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            // Requires that InitView saved an int under bo_WorkOrder; the unboxing cast throws if
            // the state holds null or another type.
            thisWorkOrder.WorkOrderNumber = (int)GetStateValue(bo_WorkOrder);
            res = thisWorkOrder.LoadByKey();

            // The grid starts on the asset filter, and only when the work order was actually
            // found.
            if (res.IsSuccess && !res.IsNoDataFound)
            {
                res = ShowAssetWorkOrders();
            }

            return res;
        }
        #endregion

        #region Grids

        public Result ShowAssetWorkOrders()
        {
            Result res = Result.Success;
            IWorkOrder currentWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            IWorkOrderCollection colLinkWO = (IWorkOrderCollection)CompList.GetByID(bo_LinkWorkOrderCol);
            // Filters to open work orders on the same asset, excluding the current one. For
            // example, with current order 500 on asset A, open order 501 on A is listed, while 500
            // itself and completed orders on A are not.
            res = colLinkWO.Load<IWorkOrder>(WO => WO.Asset.AssetKey == currentWorkOrder.Asset.AssetKey && WO.WorkOrderNumber != currentWorkOrder.WorkOrderNumber && WO.IsCompleted == false);
            return res;
        }


        public Result ShowActivityWorkOrders()
        {
            Result res = Result.Success;
            IWorkOrder currentWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            IWorkOrderCollection colLinkWO = (IWorkOrderCollection)CompList.GetByID(bo_LinkWorkOrderCol);
            // Uses the same rule as the asset filter, but matches on ActivityDefinitionKey instead
            // of AssetKey.
            res = colLinkWO.Load<IWorkOrder>(WO => WO.Activity.ActivityDefinitionKey == currentWorkOrder.Activity.ActivityDefinitionKey && WO.WorkOrderNumber != currentWorkOrder.WorkOrderNumber && WO.IsCompleted == false);
            return res;
        }


        public Result OnWorkOrderListSelectionChange()
        {
            Result res = Result.Success;
            // A value of "0" selects the asset filter and "1" selects the activity filter. Any
            // other non-null value reloads nothing but still refreshes the grid, and null skips
            // both steps.
            string selection = (string)GetControlValue("rbWOListSelection");
            if (selection != null)
            {
                if (selection == "0")
                {
                    res = ShowAssetWorkOrders();
                }
                else if (selection == "1")
                {
                    res = ShowActivityWorkOrders();
                }
                res += RefreshGridState();
            }
            return res;
        }

        public Result AddSelectedWorkOrdersToGroup()
        {
            Result res = Result.Success;
            // The grid's key in ControlValues carries a prefix, so it is resolved by suffix match.
            string LinkWOGridName = GetControlName("gdLinkWorkOrders");
            GridState gdLinkWOState = GetControlValue(LinkWOGridName) as GridState;
            IWorkOrder currentWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // One component is reused for every row; only its WorkOrderNumber changes between
            // iterations.
            IWorkOrder tmpWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
            int tmpWorkOrderNumber = 0;

            if (gdLinkWOState != null)
            {
                foreach (GridState.GridRow gdRow in gdLinkWOState.SelectedRows)
                {
                    tmpWorkOrderNumber = Converter.CastToInt(gdRow.Cells.GetByInternalColumnID("WorkOrderNumber").Value);
                    tmpWorkOrder.WorkOrderNumber = tmpWorkOrderNumber;
                    // Once res has failed, the remaining rows are skipped. A row whose load
                    // reports no data is skipped without failing.
                    if (res.IsSuccess)
                    {
                        // Check existence first
                        res = tmpWorkOrder.Load();
                        if (res.IsSuccess && !res.IsNoDataFound)
                        {
                            res += currentWorkOrder.AddToLinkedWorkOrderGroup(tmpWorkOrder);
                        }
                    }
                }
            }

            // Closes the modal view whatever the outcome, including when no grid state was found.
            CloseModalView();
            return res;
        }

        public Result OnWorkOrderSearch()
        {
            Result res = Result.Success;
            // ReturnFromWorkOrderSearch is the callback that receives the lookup's result.
            res += CallChildApplet("Welririx.WorkManagement.WorkOrderLookupApplet", new EventDelegate(ReturnFromWorkOrderSearch), new object[] { true, false, 0 });
            return res;
        }

        public Result ReturnFromWorkOrderSearch(params object[] parameters)
        {
            Result res = Result.Success;
            IWorkOrder CurrentWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            int tmpWorkOrderNumber = 0;

            // Acts only when the first parameter is a GridState; otherwise it returns success and
            // leaves the view open.
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
            {
                GridState gdLinkWOState = (GridState)parameters[0];
                // If any selected row is the current work order, the whole selection is rejected
                // with an error before anything is linked.
                if (gdLinkWOState.SelectedRows.Cast<GridState.GridRow>().Any(x => Converter.CastToInt(x.Cells.GetByInternalColumnID("WorkOrderNumber").Value) == CurrentWorkOrder.WorkOrderNumber))
                {
                    return new Result(0, ResultSeverity.Error, LoadLocalString("WorkOrderLinkSelf"));
                }
                foreach (GridState.GridRow gdRow in gdLinkWOState.SelectedRows)
                {
                    tmpWorkOrderNumber = Converter.CastToInt(gdRow.Cells.GetByInternalColumnID("WorkOrderNumber").Value);
                    // Numbers of 1 or less are skipped; for example, a row holding 1 is never
                    // loaded.
                    if (tmpWorkOrderNumber > 1)
                    {
                        IWorkOrder tmpLinkedWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                        tmpLinkedWorkOrder.WorkOrderNumber = tmpWorkOrderNumber;
                        // Each Load replaces res, so a failed load on one row is overwritten by
                        // the next row's load. Only a failed add stops the loop, through the
                        // break.
                        res = tmpLinkedWorkOrder.Load();
                        if (res.IsSuccess && !res.IsNoDataFound)
                        {
                            res += CurrentWorkOrder.AddToLinkedWorkOrderGroup(tmpLinkedWorkOrder);
                            if (res.HasFailed)
                            {
                                break;
                            }
                        }
                    }
                }
                if (res.IsSuccess)
                {
                    string strMsg;
                    // The plural message is chosen from the count of all selected rows, including
                    // any that were skipped.
                    if (gdLinkWOState.SelectedRows.Count > 1)
                    {
                        strMsg = LoadLocalString("WorkOrdersLinked");
                    }
                    else
                    {
                        strMsg = LoadLocalString("WorkOrderLinked");
                    }
                    res += OpenMessageBox(strMsg);
                    // The modal view closes only on success, so after a failure the user stays on
                    // it.
                    CloseModalView();
                }
            }
            return res;
        }

        private Result RefreshGridState()
        {
            Result res = Result.Success;
            string LinkWOGridName = GetControlName("gdLinkWorkOrders");
            GridState gdLinkWOState = GetControlValue(LinkWOGridName) as GridState;
            if (gdLinkWOState != null)
            {
                gdLinkWOState.Refresh(true);
            }
            return res;
        }

        /// <summary>
        /// Returns the first ControlValues key, in enumeration order, that ends with sName, or ""
        /// when none does; for example, "pnl_gdLinkWorkOrders" matches "gdLinkWorkOrders".
        /// </summary>
        private string GetControlName(string sName)
        {
            string sRetVal = "";
            System.Collections.IDictionaryEnumerator ctrls = VContext.ControlValues.GetEnumerator();
            if (ctrls != null)
            {
                while (ctrls.MoveNext())
                {
                    if (ctrls.Key.ToString().EndsWith(sName))
                    {
                        sRetVal = ctrls.Key.ToString();
                        break;
                    }
                }
            }
            return sRetVal;
        }

        #endregion

        #region Extension Button

        public Result OnCreateWorkOrder()
        {
            Result res = Result.Success;
            IWorkOrder CurrentWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // Passes the current work order's asset key to the create applet;
            // ReturnFromCreateWorkOrder receives the new number.
            res += CallChildApplet("Welririx.WorkManagement.CreateWorkOrderApplet", new EventDelegate(ReturnFromCreateWorkOrder),
                new object[] { "", CurrentWorkOrder.Asset.AssetKey, true });

            return res;
        }

        public Result ReturnFromCreateWorkOrder(params object[] parameters)
        {
            Result res = Result.Success;
            // Acts only when the first parameter is a boxed int greater than 1; otherwise it
            // returns success and leaves the view open.
            if (parameters != null && parameters.Length > 0 && parameters[0] is int && (int)parameters[0] > 1)
            {
                int WorkOrderNumber = Converter.CastToInt(parameters[0]);
                IWorkOrder CurrentWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                IWorkOrder tmpWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");

                tmpWorkOrder.WorkOrderNumber = WorkOrderNumber;
                // The add runs after the load regardless of the load's result. Both results
                // accumulate in res, which decides whether the message is shown and the view
                // closes.
                res += tmpWorkOrder.LoadByKey();
                res += CurrentWorkOrder.AddToLinkedWorkOrderGroup(tmpWorkOrder);
                if (res.IsSuccess)
                {
                    string strMsg = LoadLocalString("WorkOrderLinked");
                    res += OpenMessageBox(strMsg);
                    CloseModalView();
                }
            }

            return res;
        }
        #endregion

    }
}
