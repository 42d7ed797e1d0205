/*
 * Runs a search of standard work orders that works either as a full page or as a modal lookup,
 * chosen by the InitView overload used. InitView saves the current page and a modal flag in applet
 * state. InitialLoad reads the flag and, in modal mode, hides Delete, adds a Select button and
 * makes the grid single-select. OnSelect then closes the modal and returns the chosen name.
 * Deleting is two calls: DeleteStandardWorkOrder asks for a Yes/No answer and routes it to
 * DeleteStandardWorkOrders, which deletes the selected rows, shows any failures in a child applet
 * and searches again. PerformSearch can ask an open asset child applet for a from/to range in feet
 * and add that range to the query.
 */
using System;
using System.Collections;
using Welririx.Search;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Utility;
using Welririx.Configuration;
using Welririx.Core.Exceptions;
using System.Data;

namespace Welririx.WorkManagement
{
    public class StandardWorkOrderLookupApplet : SearchApplet
    {
        /// <summary>
        /// CompList key for the collection component; the moniker below names the type that
        /// NewComponent creates for it.
        /// </summary>
        private const string _standardWorkOrderCollection = "StandardWorkOrderCollection";
        private const string _standardWorkOrderCollectionMoniker = "Welririx.WorkManagement.StandardWorkOrderCollection";
        private const string _standardWorkOrderLookupPage = "StandardWorkOrderLookup.ascx";
        private const string _currPageStateId = "CurrentPage";
        private const string _modalViewStateId = "ModalView";
        /// <summary>
        /// Tab pane id and title sent with CmdSetCurrentTab on every search, so results are shown
        /// on the List tab.
        /// </summary>
        private const string _listTabPageID = "_ctl0_gdSearchTabPane";
        private const string _listTabPageTitle = "List";
        private const string _gridSearchId = "gdSearch";
        private const string _navigationBarId = "NavigationBar1";
        /// <summary>
        /// Grid column id of the name column: InitializeLookupForModal clears its zoom, and the
        /// failed-delete table reuses it as a column name.
        /// </summary>
        private const string _swoNameId = "gcName";
        /// <summary>
        /// Cell key that OnSelect reads from the selected grid row to get the name it returns.
        /// </summary>
        private const string _swoNameBind = "StandardWorkOrder.Name";
        /// <summary>
        /// Click rule id given to the Select button added in modal mode; it matches the name of the
        /// OnSelect method.
        /// </summary>
        private const string _selectRuleId = "OnSelect";

        #region protected members...
        /// <summary>
        /// Folder only; both InitView overloads append the lookup control file name to it.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return PagePath + "/StandardWorkOrder/";
            }
        }

        private string CurrentPage
        {
            get
            {
                return (string)GetStateValue(_currPageStateId);
            }
            set
            {
                this.SaveStateValue(_currPageStateId, value);
            }
        }

        /// <summary>
        /// Read by InitialLoad, so one of the InitView overloads must have saved it before the page
        /// loads.
        /// </summary>
        private bool IsModalView
        {
            get
            {
                return (bool)GetStateValue(_modalViewStateId);
            }
            set
            {
                this.SaveStateValue(_modalViewStateId, value);
            }
        }
        #endregion

        #region protected methods...
        /// <summary>
        /// Base defaults run first, and the collection is registered in CompList only when they
        /// succeed.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                IStandardWorkOrderCollection standardWorkOrderCollection = (IStandardWorkOrderCollection)NewComponent(_standardWorkOrderCollectionMoniker);
                CompList.Add(standardWorkOrderCollection, _standardWorkOrderCollection);
            }
            return result;
        }

        /// <summary>
        /// Removes both values this applet adds to state, so they are not carried into the next use
        /// of the applet.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(_currPageStateId);
            this.ClearStateValue(_modalViewStateId);
        }
        #endregion

        #region public methods...
        /// <summary>
        /// Entry point for the plain page: the modal flag is stored as false and no modal changes
        /// are made.
        /// </summary>
        public override Result InitView()
        {
            CurrentPage = _standardWorkOrderLookupPage;
            IsModalView = false;
            return base.InitView(false, PageUrl + _standardWorkOrderLookupPage);
        }

        /// <summary>
        /// The modal flag is saved before base.InitView so that InitialLoad can read it later;
        /// initialSearch is passed on to the base, while swoName is not used here.
        /// </summary>
        public Result InitView(bool modal, string swoName, bool initialSearch)
        {
            CurrentPage = _standardWorkOrderLookupPage;
            IsModalView = modal;
            return base.InitView(modal, initialSearch, PageUrl + _standardWorkOrderLookupPage);
        }

        /// <summary>
        /// Base load runs first; the modal changes do not affect the returned result.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result = base.InitialLoad();
            if (IsModalView)
            {
                InitializeLookupForModal();
            }
            return result;
        }

        /// <summary>
        /// Takes the value of the control that raised the event (VContext.SourceID) as the child
        /// applet's only argument; ActvityDefnPopupClosed receives the child's answer.
        /// </summary>
        public Result ActivityDefnPopupSearch()
        {
            Result result = Result.Success;
            object[] args = new object[1];
            string code = null;

            code = (GetControlValue(VContext.SourceID)).ToString();
            args[0] = code;

            result = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new Welririx.UI.Web.Events.EventDelegate(ActvityDefnPopupClosed), args);

            return result;
        }

        /// <summary>
        /// Callback for the activity popup. val[0] is cast to string and written into the first
        /// control whose key ends with "ebActivity", in the dictionary's enumeration order. An
        /// empty val, or no matching key, leaves every control unchanged.
        /// </summary>
        public Result ActvityDefnPopupClosed(params object[] val)
        {
            Result result = Result.Success;
            if (val.Length > 0)
            {
                string CriteriaString = (string)val[0];

                IDictionaryEnumerator e = VContext.ControlValues.GetEnumerator();
                while (e.MoveNext())
                {
                    string key = e.Key.ToString();
                    if (key.EndsWith("ebActivity"))
                    {
                        result = SetControlValue(key, CriteriaString);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only the first selected row is used; its name is the single out parameter. If there is
        /// no grid state or no selection, it returns success without closing.
        /// </summary>
        public Result OnSelect()
        {
            Result result = Result.Success;
            string swoName = "";
            GridState grid = GetControlValueContaining(_gridSearchId) as GridState;
            if (grid != null && grid.SelectedRows.Count > 0)
            {
                swoName = grid.SelectedRows[0].Cells[_swoNameBind].Value.ToString();
                object[] outParams = new object[] { swoName };
                result = CloseModalView(outParams);
            }
            return result;
        }

        /// <summary>
        /// The confirmation depends on the selection size. One row gives a message naming it, and
        /// several rows give a general message; both send the Yes/No answer to
        /// DeleteStandardWorkOrders. With no rows selected, an exclamation box asks the user to
        /// select one.
        /// </summary>
        public Result DeleteStandardWorkOrder()
        {
            Result result = Result.Success;
            string msg = "";
            GridState grid = (GridState)GetControlValueContaining(_gridSearchId);

            if (grid != null)
            {
                if (grid.SelectedRows.Count > 0)
                {
                    if (grid.SelectedRows.Count == 1)
                    {
                        // The name is read from cell position 1, while DeleteStandardWorkOrders
                        // reads the key from position 0, so both depend on the grid's column
                        // order.
                        string name = Converter.CastToString(grid.SelectedRows[0].Cells[1].Value);
                        result += LoadLocalString(ref msg, "DeleteStandardWorkOrderConfirm", name);
                        result += OpenMessageBox(msg,
                            new Welririx.UI.Web.Events.EventDelegate(DeleteStandardWorkOrders),
                            CmdShowMessageBox.MessageBoxButton.YesNo);
                    }
                    else
                    {
                        result += LoadLocalString(ref msg, "DeleteStandardWorkOrdersConfirm");
                        result += OpenMessageBox(msg,
                            new Welririx.UI.Web.Events.EventDelegate(DeleteStandardWorkOrders),
                            CmdShowMessageBox.MessageBoxButton.YesNo);
                    }
                }
                else
                {
                    result += LoadLocalString(ref msg, "SelectStandardWorkOrderDelete");
                    result = OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Exclaim);
                }
            }
            return result;
        }

        /// <summary>
        /// parameters[0] is the message box answer, compared case-insensitively with "YES". For any
        /// other answer nothing is deleted, but the search below still runs.
        /// </summary>
        public Result DeleteStandardWorkOrders(params object[] parameters)
        {
            Result result = Result.Success;
            // Columns are added only when the first delete fails, so a non-zero column count later
            // means at least one row was not deleted.
            DataTable dtNotDeletedRows = new DataTable();
            if (parameters != null && parameters.Length > 0 && parameters[0].ToString().ToUpper().Equals("YES"))
            {
                GridState grid = (GridState)GetControlValueContaining(_gridSearchId);
                if (grid != null)
                {
                    foreach (GridState.GridRow row in grid.SelectedRows)
                    {
                        // Each row's key comes from cell 0 and the work order is loaded fresh; a
                        // row whose load fails or finds no data is skipped without an entry in the
                        // failure table.
                        int stdWKOrderKey = Converter.CastToInt(row.Cells[0].Value);
                        IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)NewComponent("Welririx.WorkManagement.StandardWorkOrder");
                        standardWorkOrder.StandardWorkOrderKey = stdWKOrderKey;
                        Result loadResult = standardWorkOrder.LoadByKey();
                        if (loadResult.IsSuccess && !loadResult.IsNoDataFound)
                        {
                            result += standardWorkOrder.Delete();
                            if (result.HasFailed)
                            {
                                // One row per failed delete: key, name, description and reason.
                                if (dtNotDeletedRows.Columns.Count == 0)
                                {
                                    dtNotDeletedRows.Columns.Add("gcSWOKey", typeof(System.Int32));
                                    dtNotDeletedRows.Columns.Add(_swoNameId);
                                    dtNotDeletedRows.Columns.Add("gcDescription");
                                    dtNotDeletedRows.Columns.Add("gcReason");
                                }
                                string strReason = "";
                                // A constraint-violation code gets a localized message; any other
                                // failure uses the failed result's own Description.
                                if (result.Code == (int)BusinessMap.ERROR_CODE.ConstraintViolation)
                                {
                                    ServerApplication.Strings.LoadLocalString(ref strReason, this, "ConstraintViolation");
                                }
                                else
                                {
                                    strReason = result.Description;
                                }
                                dtNotDeletedRows.Rows.Add(new object[]
                                        { 
                                            standardWorkOrder.StandardWorkOrderKey,
                                            standardWorkOrder.Name,
                                            standardWorkOrder.Description,
                                            strReason
                                        });
                                // Resets the result after the failure is recorded, so one row's
                                // failure is not carried into the HasFailed check for the next row
                                // or into the returned result.
                                result = Result.Success;
                            }
                        }
                    }

                    if (dtNotDeletedRows.Columns.Count > 0)
                    {
                        // The failure table goes to the child applet as its argument; no callback
                        // delegate is passed.
                        result += CallChildApplet("Welririx.WorkManagement.AfterDeleteStandardWorkOrdersApplet", null, dtNotDeletedRows);
                    }
                }
            }
            // Searches again after every answer, so the grid shows what is left after the deletes.
            result += PerformSearch();
            return result;
        }

        public override Result ClearForm()
        {
            Result result = Result.Success;
            // Sets the asset dropdown back to its NULL applet moniker before the base clears the
            // rest of the form.
            result += SetControlValueContaining("AssetControl1_ddl", "Welririx.AssetManagement.AssetControl_NULLApplet");
            result += base.ClearForm();
            return result;
        }

        public override Result QuitSearch()
        {
            Result result = Result.Success;
            result = base.QuitSearch();
            return result;
        }

        /// <summary>
        /// Switches to the List tab, then either adds the linear range filter or runs the base
        /// search unchanged.
        /// </summary>
        public override Result PerformSearch()
        {
            Result result = Result.Success;
            if (Page != null)
            {
                // The tab command is sent only when a page is attached.
                Page.AddCommand(new CmdSetCurrentTab(_listTabPageID, _listTabPageTitle));
            }

            #region Linear Asset filter...
            DBOperativeCollection dbops = new DBOperativeCollection();
            int assetTypeKey = 0;
            // The filter applies only when the dropdown text parses as the integer 100. Text such
            // as "" or "42" falls through to a plain base search.
            if (int.TryParse(GetControlValueContaining<string>("AssetControl1_ddl"), out assetTypeKey) && assetTypeKey == 100)
            {
                VisualApplet applet;
                // A new asset is used only to look up the applet moniker for this asset type; if
                // no child applet with that moniker is found, no filter is added.
                Welririx.AssetManagement.IAsset newAsset = NewComponent<Welririx.AssetManagement.IAsset>();
                newAsset.AssetType.AssetType = assetTypeKey;
                VisualDelegate vdObj = FindChild(newAsset.AssetType.AppletMoniker);
                if (vdObj != null)
                {
                    // Builds an instance from the found child's applet id and moniker and this
                    // applet's data, so Execute calls reach that child.
                    result += VisualApplet.GetAppletInstance(out applet,
                        new VisualContext(null,
                                            Page,
                                            null,
                                            vdObj.AppletID,
                                            vdObj.Moniker,
                                            VContext.Data
                                            )
                        );
                    if (result.IsSuccess)
                    {
                        // The child writes the value into state under stateId; this applet reads
                        // it and then clears it. A zero is treated as no bound. For example, from
                        // 250 and to 0 gives only LinearFromFeet >= 250.
                        string stateId = "FromValueInFeet";
                        result += applet.Execute("GetFromFeet", stateId);
                        if (result.IsSuccess && GetStateValue(stateId) != null)
                        {
                            double fromValue = Converter.CastToDouble(GetStateValue(stateId));
                            if (fromValue != 0)
                            {
                                dbops.Add(new IDOperativeByCommonID(
                                                "WorkManagement",
                                                "StandardWorkOrder.LinearFromFeet",
                                                ComparisonOperator.GreaterThanEqual,
                                                fromValue));
                            }
                            ClearStateValue(stateId);
                        }
                        stateId = "ToValueInFeet";
                        result += applet.Execute("GetToFeet", stateId);
                        if (result.IsSuccess && GetStateValue(stateId) != null)
                        {
                            double toValue = Converter.CastToDouble(GetStateValue(stateId));
                            if (toValue != 0)
                            {
                                dbops.Add(new IDOperativeByCommonID(
                                                "WorkManagement",
                                                "StandardWorkOrder.LinearToFeet",
                                                ComparisonOperator.LessThanEqual,
                                                toValue));
                            }
                            ClearStateValue(stateId);
                        }
                    }
                }
            }
            // Any collected operative sends the search through PerformSearchAddingWhereOps;
            // otherwise the base search runs as it is.
            if (dbops.Count > 0)
            {
                result = PerformSearchAddingWhereOps(dbops);
            }
            else
            {
                result = base.PerformSearch();
            }
            #endregion
            return result;
        }
        #endregion

        #region helper methods...
        /// <summary>
        /// Modal setup: hides the Delete buttons and puts a Select button first. The grid is made
        /// single-select to match OnSelect, which reads only the first selected row, and the name
        /// column's zoom is cleared.
        /// </summary>
        private void InitializeLookupForModal()
        {
            NavigationBar navbar = (NavigationBar)GetByID(_navigationBarId);
            if (navbar != null)
            {
                foreach (Button btn in navbar.Items)
                {
                    if (btn.PredefinedType == Button.PredefinedButtons.Delete)
                        btn.Visible = false;
                }
                Button btn1 = new Button();
                btn1.PredefinedType = Button.PredefinedButtons.Select;
                btn1.ClickRuleId = _selectRuleId;
                navbar.Items.AddButtonAt(0, btn1);
            }

            Grid grid = (Grid)FindControl(_gridSearchId);
            if (grid != null)
            {
                grid.MultiSelect = false;
                GridColumn gc = grid.FindColById(_swoNameId);
                if (gc != null)
                {
                    gc.Zoom = "";
                }
            }
        }
        #endregion
    }
}
