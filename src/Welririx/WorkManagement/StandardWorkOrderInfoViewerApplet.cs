/*
 * Drives the info-viewer window for one standard work order, along with the tabs, popups and grids
 * it shows. InitView loads the record by its integer key into the component list that
 * SetDefaultValues seeds, and every later rule fetches it back by the same list id. The navigation
 * and close rules check the record's properties before handing over to the base applet. The update
 * rule blocks a changed name that is already stored. On the details tab, UpdateBindAndType keeps a
 * chosen table moniker and SQL type in applet state, OnGridRowAdd reads them back to build a
 * detail row, and CleanUpStateSettings clears them.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


namespace Welririx.WorkManagement
{
    public class StandardWorkOrderInfoViewerApplet : InfoViewerApplet
    {
        /// <summary>
        /// Id under which the work order is registered in CompList and passed to InitInfoViewer;
        /// every rule below looks the record up with it.
        /// </summary>
        private const string _standardWorkOrder = "StandardWorkOrder";
        private const string _standardWorkOrderMoniker = "Welririx.WorkManagement.StandardWorkOrder";
        private const string _standardWorkOrderDetailMoniker = "Welririx.WorkManagement.StandardWorkOrderDetail";
        private const string _standardWorkOrderInfoViewerPage = "StandardWorkOrderInfoViewer.aspx";
        private const string _createStandardWorkOrderMoniker = "Welririx.WorkManagement.CreateStandardWorkOrderApplet";

        #region gridDetails control Section

        private const string _gridDetailsId = "gDetails";
        private const string _gcPropertyName = "gcPropertyName";
        /// <summary>
        /// State keys written by UpdateBindAndType and read by OnGridRowAdd, so a single-property
        /// row takes the table and SQL type picked just before it.
        /// </summary>
        private const string _tableMonikerStateId = "TableMoniker";
        private const string _sqlTypeStateId = "SQLType";

        #endregion gridDetails Section

        #region Public Data members section

        protected override string PageUrl
        {
            get
            {
                // The page path is relative to the base PagePath, and InitView hands the result to
                // OpenWindow.
                return base.PagePath + "/StandardWorkOrder/StandardWorkOrderInfoViewer.aspx";
            }
        }

        #endregion Public Data members section

        #region Method Overridden section

        /// <summary>
        /// Besides the base cleanup, drops the two detail-tab state values so that a stale table
        /// moniker or SQL type is not reused by a later row add.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(_tableMonikerStateId);
            this.ClearStateValue(_sqlTypeStateId);
        }

        protected override void SaveStateSettings()
        {
            base.SaveStateSettings();
        }

        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();
            return result;
        }

        #endregion Method Overridden section

        /// <summary>
        /// Empties the component list and registers a new, unloaded work order under the list id;
        /// if the base defaults fail, the list is left as it was.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;
            res = base.SetDefaultValues();
            if (res.IsSuccess)
            {
                if (this.CompList != null)
                {
                    this.CompList.Clear();
                }
                IStandardWorkOrder standardWorkOrder = NewComponent(_standardWorkOrderMoniker, base.CurrentUser) as IStandardWorkOrder;
                // If NewComponent does not give an IStandardWorkOrder, nothing is registered under
                // the id.
                if (standardWorkOrder != null)
                {
                    this.CompList.Add(standardWorkOrder, _standardWorkOrder);
                }
            }
            return res;
        }

        public override Result InitView(Object objKey)
        {
            Result res = Result.Success;

            string msgString = "";
            try
            {
                base.InitInfoViewer(objKey, _standardWorkOrder);
                // The unboxing cast needs a boxed int; any other key type throws, the catch shows
                // an error box, and the current result is returned.
                int key = (int)objKey;
                IStandardWorkOrder swo = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
                if(swo != null)
                {
                    swo.StandardWorkOrderKey = key;
                    res = swo.LoadByKey();
                }

                // The window opens only when the load succeeded and found a row; if no component
                // is registered, res stays Success and the window still opens.
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    res = OpenWindow(PageUrl, 1037, 636);
                }
                else
                {
                    // On a failed or empty load, a localized message is fetched by resource key
                    // and shown instead of the window.
                    Welririx.Core.ServerApplication.Strings.LoadLocalString(ref msgString, this, "UnableToLoadSWO");
                    OpenMessageBox(msgString);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }

        override protected Result InitialLoad()
        {
            Result res = Result.Success;
            res += base.InitialLoad();
            return res;
        }

        /// <summary>
        /// The base close rule runs only once every property of the record holds a value; a failed
        /// check is returned as is. With no record registered, Success is returned without calling
        /// the base rule.
        /// </summary>
        public override Result DefaultCloseRule()
        {
            Result result = Result.Success;

            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
            if (standardWorkOrder != null)
            {
                result += standardWorkOrder.CheckPropertiesContainAValue();
                if (result.IsSuccess)
                {
                    return base.DefaultCloseRule();
                }
            }
            return result;
        }

        /// <summary>
        /// The same property check gates paging forward, but when no record is registered the base
        /// handler still runs.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;

            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
            if(standardWorkOrder != null)
            {
                result += standardWorkOrder.CheckPropertiesContainAValue();
            }
            if(result.IsSuccess)
            {
                result += base.InfoNextButtonClicked(val, windowClosed);
            }
            return result;
        }

        /// <summary>
        /// Same gate as the next button, for paging backward.
        /// </summary>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;

            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
            if (standardWorkOrder != null)
            {
                result += standardWorkOrder.CheckPropertiesContainAValue();
            }
            if (result.IsSuccess)
            {
                result += base.InfoPreviousButtonClicked(val, windowClosed);
            }
            return result;
        }

        /// <summary>
        /// Only a changed Name triggers the duplicate lookup; an unchanged name goes straight to
        /// the base update. On a clash the base update is skipped, a localized message is attached
        /// to the ebName control, and the result stays Success.
        /// </summary>
        public override Result DefaultUpdateRule()
        {
            Result result = Result.Success;

            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
            if (standardWorkOrder.IsDataChanged("Name"))
            {
                if (!DuplicateName(standardWorkOrder.Name))
                {
                    result += base.DefaultUpdateRule();
                }
                else
                {
                    string data = "";
                    Welririx.Core.ServerApplication.Strings.LoadLocalString(ref data, this, "DuplicateSWOName");
                    SetValidationMessage("ebName", data);
                }
            }
            else
            {
                result += base.DefaultUpdateRule();
            }

            return result;
        }


		#region Event Handlers Section

		/// <summary>
		/// Each Rule_swp handler loads one tab's user control into the matching tab page on demand;
		/// the keys argument is not read.
		/// </summary>
		public Result Rule_swpInformation(params object[] keys)
		{
			Result result = Result.Success;
			result = FillTab(VContext.SourceID, "tpgInformation", PagePath +  @"/StandardWorkOrder/SWOInfoViewerInformationTab.ascx");
			return result;
		}

		public Result Rule_swpAsset(params object[] keys)
		{
			Result result = Result.Success;
			result = FillTab(VContext.SourceID, "tpgAsset", PagePath + @"/StandardWorkOrder/SWOInfoViewerAssetTab.ascx");
			return result;
		}

		public Result Rule_swpComments(params object[] keys)
		{
			Result result = Result.Success;
            result = FillTab(VContext.SourceID, "tpgComments", PagePath + @"/StandardWorkOrder/SWOInfoViewerCommentsTab.ascx");
			return result;
		}

		public Result Rule_swpDetails(params object[] keys)
		{
			Result result = Result.Success;
			result = FillTab(VContext.SourceID, "tpgDetails", PagePath + @"/StandardWorkOrder/SWOInfoViewerDetailsTab.ascx");
			return result;
		}

		public Result Rule_swpActivities(params object[] keys)
		{
			Result result = Result.Success;
			result = FillTab(VContext.SourceID, "tpgActivities", PagePath + @"/StandardWorkOrder/SWOInfoViewerActivitiesTab.ascx");
			return result;
		}
		#endregion Event Handlers Section

        #region Activity activiy definition tab Section

        /// <summary>
        /// Opens the activity-definition picker, whose close is routed to
        /// ActivityDefinitionPopupClosed with the chosen code.
        /// </summary>
        public Result ActivityDefinitionPopupSearch()
        {
            Result result = Result.Success;
            result = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new Welririx.UI.Web.Events.EventDelegate(this.ActivityDefinitionPopupClosed));
            return result;
        }

        public Result ActivityDefinitionPopupClosed(params object[] objs)
        {
            Result result = Result.Success;
            // Only a non-empty string as the first argument is handled; any other input returns
            // Success and leaves the grid unchanged.
            if (objs != null && objs.Length > 0 && objs[0] is string)
            {
                string activityCode = (string)objs[0];
                if (activityCode.Length > 0)
                {
                    string description = "";

                    IActivityDefinition defn = (IActivityDefinition) NewComponent("Welririx.WorkManagement.ActivityDefinition");

                    if (defn != null)
                    {
                        defn.ActivityCode = activityCode;
                        result += defn.Load();
                        // If the definition fails to load or is not found, the description stays
                        // empty but the code is still written; any failure is carried in the
                        // returned result.
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            description = defn.Description;
                        }
                    }

                    // The grid id is decorated before the lookup, and both cells are set on the
                    // grid's editor record rather than on a saved row.
                    string gridName = base.GetDecoratedName("gActivities");
                    GridState grid = (GridState)base.GetControlValue(gridName);
                    grid.SetCellValue("_EDITOR_RECORD_", grid.Columns["gcActivityCode"], activityCode);
                    grid.SetCellValue("_EDITOR_RECORD_", grid.Columns["gcActivityDesc"], description);
                }
            }

            return result;
        }

        #endregion

        #region Details tab

        /// <summary>
        /// Single-property flow: the component picker first, then, when it closes with a selection,
        /// the bind editor with no close callback.
        /// </summary>
        public Result OnSelectSingleProperty()
        {
            return this.CallChildApplet("Welririx.WorkManagement.ComponentSelectionApplet", new Welririx.UI.Web.Events.EventDelegate(OnSelectComponentForSinglePropertyPopupClose));
        }

        public Result OnSelectComponentForSinglePropertyPopupClose(params object[] args)
        {
            Result result = Result.Success;

            string paramString = null;
            // args[0] is cast to string, so a non-string value throws; an empty array or empty
            // string opens nothing and returns Success.
            if (args.Length > 0)
            {
                paramString = (string) args[0];
            }

            if (!string.IsNullOrEmpty(paramString))
            {
                result = this.CallChildApplet("Welririx.Content.Editor.BindEditorApplet", null, "Select Property", paramString, "", base.VContext.InstanceId, base.VContext.Moniker.MonikerName, "P", "", true, "", "", "", true, false, false, false, true);
            }

            return result;
        }

       /// <summary>
       /// Checks a property chosen for the details grid, writes its bind into ctrlId and keeps its
       /// table moniker and SQL type for OnGridRowAdd. A blank columnType, such as "  ", gives a
       /// fatal result, and so does a property and table pair already in this work order's details.
       /// The ".SearchItem" suffix is stripped before both the check and the write, so
       /// "Asset.Code.SearchItem" becomes "Asset.Code".
       /// </summary>
       public Result UpdateBindAndType(string ctrlId, string propId, string bind, string moniker, string type, string pkOfParent, string pkOfSelected, string columnType)
        {
            Result result = Result.Success;
            if (string.IsNullOrEmpty(columnType.Trim()))
            {
                //if there are no colums selected in a date/decimal/boolean search applet, the columnType will be a empty string
                //we should prohibit adding blank records into swo properties list
                result = new Welririx.Core.Result("Standard Work Order", -1, ResultSeverity.FatalError, "This property chosen cannot be used. Select a different property");
            }
            else if (DuplicateProperty(bind.Replace(".SearchItem", ""), moniker))
            {
                result = new Welririx.Core.Result("Standard Work Order", -1, ResultSeverity.FatalError,"This property has already been selected.");                
            }
            else
            {
                bind = bind.Replace(".SearchItem", "");
                result += base.SetControlValue(ctrlId, bind);
                if (result.IsSuccess)
                {
                    // State is saved only after the control accepts the bind, so a rejected pick
                    // does not overwrite the stored moniker and type.
                    SaveStateValue(_tableMonikerStateId, moniker);
                    SaveStateValue(_sqlTypeStateId, columnType);
                }               
            }
            return result;
        }

        /// <summary>
        /// Multi-select flow: the component picker, then the bind editor, whose close is routed to
        /// OnAddMultipleProperties.
        /// </summary>
        public Result OnSelectMultipleProperties()
        {
            return this.CallChildApplet("Welririx.WorkManagement.ComponentSelectionApplet", new Welririx.UI.Web.Events.EventDelegate(OnSelectComponentPopupClose));
        }

        public Result OnSelectComponentPopupClose(params object[] args)
        {
            Result result = Result.Success;

            string paramString = null;
            if (args.Length > 0)
            {
                paramString = (string) args[0];
            }

            if (!string.IsNullOrEmpty(paramString))
            {
                // Differs from the single-property call in its title, its close callback and one
                // flag.
                result = this.CallChildApplet("Welririx.Content.Editor.BindEditorApplet", new Welririx.UI.Web.Events.EventDelegate(OnAddMultipleProperties), "Select Properties", paramString, "", base.VContext.InstanceId, base.VContext.Moniker.MonikerName, "P", "", true, "", "", "", true, false, true, false, true);
            }

            return result;
        }

        /// <summary>
        /// Adds one detail record per checked tree node. Each node id is a "-_-"-separated string:
        /// part 2 is taken as the table moniker, part 6 as the SQL type, and the text after the
        /// last separator as the property bind. Pairs already stored are skipped without error. The
        /// loop stops at the first failed Add, and the details and grid are reloaded only if every
        /// add succeeded; records added before a failure stay added.
        /// </summary>
        public Result OnAddMultipleProperties(params object[] args)
        {
            Result result = Result.Success;
            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
            if (standardWorkOrder != null)
            {
                // A literal "null" string is treated like a null argument, and a value that is not
                // a TreeSelectionState also gives null, so nothing is added.
                TreeSelectionState state = (args[0] != null && !args[0].Equals("null")) ? args[0] as TreeSelectionState : null;
                GridState gridControl = (GridState)base.GetControlValueContaining(_gridDetailsId);

                if (gridControl != null && state != null)
                {
                    IStandardWorkOrderDetail user = null;
                    foreach (string bind in state.CheckedNodeIds)
                    {
                        string realBind = GetNodeBind(bind);
                        user = (IStandardWorkOrderDetail)ServerApplication.NewComponent(_standardWorkOrderDetailMoniker, CurrentUser);
                        user.StandardWorkOrder.StandardWorkOrderKey = standardWorkOrder.StandardWorkOrderKey;
                        user.TableMoniker = GetPartOfID(bind, 2);
                        user.PropertyName = GetNodeBind(bind);
                        user.SQLType = GetPartOfID(bind, 6);
                       
                        //to prohibit adding duplicated records
                        if (!DuplicateProperty(user.PropertyName, user.TableMoniker))
                        {
                            result += user.Add();
                        }
                        
                        if (result.HasFailed)
                        {
                            break;
                        }
                    }
                    if (result.IsSuccess)
                    {
                        result += standardWorkOrder.StandardWorkOrderDetails.Load();
                        result += gridControl.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the row just entered in the details grid. Only the first added row is read, and
        /// the table moniker and SQL type come from the state saved by UpdateBindAndType. After a
        /// successful Add, the details are reloaded, the edits accepted and the grid refreshed, so
        /// that it shows the stored rows.
        /// </summary>
        public Result OnGridRowAdd(params object[] val)
        {
            Result result = Result.Success;
            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
            if (standardWorkOrder != null)
            {
                GridState grid = (GridState) GetControlValueContaining(_gridDetailsId);
                if (grid != null)
                {
                    string tableMoniker = Converter.CastToString(GetStateValue(_tableMonikerStateId));
                    string sqlType = Converter.CastToString(GetStateValue(_sqlTypeStateId));
                    IStandardWorkOrderDetail detailRecord = (IStandardWorkOrderDetail)ServerApplication.NewComponent(_standardWorkOrderDetailMoniker, CurrentUser);
                    detailRecord.StandardWorkOrder.StandardWorkOrderKey = standardWorkOrder.StandardWorkOrderKey;
                    detailRecord.TableMoniker = tableMoniker;
                    detailRecord.PropertyName = Converter.CastToString(grid.AddedRows[0].Cells[_gcPropertyName].Value);
                    detailRecord.PropertyValue = Converter.CastToString(grid.AddedRows[0].Cells["gcPropertyValue"].Value);
                    detailRecord.SQLType = sqlType;
                    result += detailRecord.Add(true);
                }
                if (grid != null && result.IsSuccess)
                {
                    result += standardWorkOrder.StandardWorkOrderDetails.Load();
                    result += grid.AcceptEdits();
                    result += grid.Refresh(true);
                }
            }
            return result;

        }

        #endregion Details tab

        #region Copy Standard Work Order Section

        public Result CopyStandardWorkOrder()
        {
            Result result = Result.Success;
            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder) base.CompList.GetByID(_standardWorkOrder);
            if (standardWorkOrder != null)
            {
                // The current record and a true flag are passed to the create applet; its close
                // callback just returns Success.
                result += base.CallChildApplet(_createStandardWorkOrderMoniker, new Welririx.UI.Web.Events.EventDelegate(ReturnFromCopyStandardWorkOrder), standardWorkOrder, true);
            }
            return result;
        }

        public Result ReturnFromCopyStandardWorkOrder(params object[] obj)
        {
            return Welririx.Core.Result.Success;
        }

        #endregion

        #region Tools

        /// <summary>
        /// Splits on _typeDecorator and returns the part at index, so "a-_-b-_-c" with index 2
        /// gives "c". A null or empty id gives an empty string, and an index past the last part
        /// throws IndexOutOfRangeException.
        /// </summary>
        private string GetPartOfID(string id, int index)
        {
            string part = string.Empty;
            if (id != null && id.Length > 0)
            {
                string[] delimiterToSplitText = new string[] { _typeDecorator }; //delimiter to split the text
                string[] parts = id.Split(delimiterToSplitText, StringSplitOptions.None); //to split the file and get parts from it
                part = parts[index];
            }
            return part;
        }

        //returns that business part node literal excluding the gridview value part 
        private string GetNodeBind(string bind)
        {
            if (!string.IsNullOrEmpty(bind))
            {
                // For example, "x-_-Asset-_-Asset.Code.SearchItem" gives "Asset.Code"; without a
                // separator, the input comes back unchanged with its suffix.
                int startIndex = bind.LastIndexOf(_typeDecorator);
                if (startIndex > -1)
                {
                    bind = bind.Substring(startIndex + _typeDecorator.Length);
                    bind = bind.Replace(".SearchItem", "");
                }
            }
            return bind;
        }

        //checks whether a standard workorder name has being used by other records
        protected bool DuplicateName(string standardWorkOrderName)
        {
            Result result = Result.Success;
            bool isDuplicate = false;

            // A fresh component is used so the record being edited is not reloaded. Any row found
            // by this name counts as a duplicate, and a failed load counts as none.
            IStandardWorkOrder swo = NewComponent(_standardWorkOrderMoniker, CurrentUser) as IStandardWorkOrder;

            swo.Name = standardWorkOrderName;
            result = swo.LoadByID();
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                isDuplicate = true;
            }
            return isDuplicate;
        }

        //checks whether a combination of table, property has being used by other records
        protected bool DuplicateProperty(string propertyName, string tableMoniker)
        {
            Result result = Result.Success;
            bool isDuplicate = false;
            IStandardWorkOrder standardWorkOrder = (IStandardWorkOrder)base.CompList.GetByID(_standardWorkOrder);
            IStandardWorkOrderDetail detailRecord = NewComponent(_standardWorkOrderDetailMoniker, CurrentUser) as IStandardWorkOrderDetail;
            detailRecord.PropertyName = propertyName;
            detailRecord.TableMoniker = tableMoniker;
            // The lookup is scoped to this work order's key, so other work orders can use the same
            // property and table pair.
            detailRecord.StandardWorkOrder.StandardWorkOrderKey = standardWorkOrder.StandardWorkOrderKey;
            result = detailRecord.LoadByID();
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                isDuplicate = true;
            }

            return isDuplicate;
        }

        #endregion Tools

        #region Member Data

        /// <summary>
        /// Separator between the parts of a tree node id; GetPartOfID splits on it and GetNodeBind
        /// cuts after its last occurrence.
        /// </summary>
        private string _typeDecorator = "-_-";

        #endregion Member Data
    }
}
