/*
 * Runs a modal page for creating or editing one work order log entry. SetDefaultValues puts a
 * single log component into the component list under a fixed ID, and every other method fetches it
 * by that ID. InitView fills that component from either an existing log or a bare work order
 * number and keeps the work order number in state. The save methods read that number back and add
 * or update the log inside a named provider transaction. The first load builds the tab container,
 * the comments tab and the detail pages for the log type; choosing a new log type through the
 * popup or the text box writes the code into the component and swaps the tab view.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Web.UI;
using Welririx.UI.Web.Events;
using System.Web.UI.WebControls;
using Welririx.WorkManagement;
using Welririx.WorkManagement.Utilities.DetailPagesLoading;

namespace Welririx.WorkManagement
{
    public class LogEntryApplet : ChildVisualApplet
    {
        /// <summary>
        /// ID under which the single log component is registered in SetDefaultValues and later
        /// fetched from the component list.
        /// </summary>
        private const string bo_LogEntry = "WorkOrderLog";
        private const string bo_LogEntryCol = "WorkOrderLogCollection";

        /// <summary>
        /// Relative page that is appended to base.PagePath to form PageUrl, and to reset the view
        /// in RestartProcess and in UpdateLogEntry(params).
        /// </summary>
        private const string m_csDefaultPage = @"/CreateLogEntry.aspx";
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + m_csDefaultPage;
            }
        }
        #region "Private Properties"
        /// <summary>
        /// Reads and writes the applet state under the "LogType" key rather than a field.
        /// </summary>
        private string LogType
        {
            get { return GetStateValue<string>("LogType"); }
            set { SaveStateValue("LogType", value); }
        }
        #endregion

        /// <summary>
        /// The list is cleared only after the base defaults succeed, so it then holds exactly one
        /// fresh log component; if either call fails, the failure is returned and no component is
        /// added.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;
            res = base.SetDefaultValues();

            if (res.IsSuccess)
            {
                res = CompList.Clear();
                if (res.IsSuccess)
                {
                    IWorkOrderLog comp = (IWorkOrderLog)NewComponent("Welririx.WorkManagement.WorkOrderLog");
                    CompList.Add(comp, bo_LogEntry);
                }
            }
            return res;
        }

        #region "Button Controls Callback Method"
        public Result OnLogClose()
        {
            return CloseView();
        }
        #endregion

        #region "IVisualApplet Implementation"
        public override Result InitView()
        {
            return OpenWindow(this.PageUrl, 300, 3761);
        }

        /// <summary>
        /// A log passed as the key has its history key and work order number copied in, and its
        /// record is loaded; an int is taken as a work order number. Any other key leaves both the
        /// component and the state as they are.
        /// </summary>
        public override Result InitView(object objKeys)
        {
            Result result = Result.Success;
            IWorkOrderLog comp;
            comp = (IWorkOrderLog)CompList.GetByID(bo_LogEntry);
            if (objKeys is IWorkOrderLog)
            {
                IWorkOrderLog keysComp = (IWorkOrderLog)objKeys;
                comp.HistoryLogKey = keysComp.HistoryLogKey;
                comp.WorkOrder.WorkOrderNumber = keysComp.WorkOrder.WorkOrderNumber;
                comp.LoadByKey();
                // The save methods overwrite the component's work order number from this state
                // value, so it must be stored here.
                SaveStateValue("WorkOrder", keysComp.WorkOrder.WorkOrderNumber);
            }
            else if (objKeys is int)
            {
                comp.WorkOrder.WorkOrderNumber = (int)objKeys;
                SaveStateValue("WorkOrder", comp.WorkOrder.WorkOrderNumber);
            }

            // Neither branch above assigns result, so it is still Success and the modal window
            // opens; += combines the window's result with it.
            if (result.IsSuccess)
            {
                string sModalWindowTitle = LoadLocalString("LogEntryTitle");
                result += OpenModalWindow(this.PageUrl, 750, 511, sModalWindowTitle);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Base cleanup runs first, then the work order number stored by InitView is removed.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("WorkOrder");
        }

        protected override Result InitialLoad()
        {
            return LoadLogEntryTab(true);
        }

        /// <summary>
        /// In the view page, the given code is written to the component before the tab loads, so
        /// the detail pages follow that type; outside it, the component's current code is used.
        /// </summary>
        protected override Result InitialLoad(string logType)
        {
            if (InViewPage)
            {
                IWorkOrderLog comp = (IWorkOrderLog)CompList.GetByID(bo_LogEntry);
                comp.LogType.Code = logType;
            }
            else
            {
                logType = "";
            }
            return LoadLogEntryTab(true);
        }

        /// <summary>
        /// An initial load loads the log type and throws ResultException if that fails, rather than
        /// returning the failure. It then loads the tab container, the comments tab and the detail
        /// pages. A non-initial load, as used by ReLoadDetaiPages, only swaps the container
        /// control.
        /// </summary>
        private Result LoadLogEntryTab(bool isInitialLoad)
        {
            Result res = Result.Success;

            if (isInitialLoad)
            {
                IWorkOrderLog comp = (IWorkOrderLog)CompList.GetByID(bo_LogEntry);
                res = comp.LogType.Load();
                if (!res.IsSuccess)
                    throw new ResultException(res);

                // The code is read after Load so that the tab reference and the detail pages use
                // the loaded type; for example, an empty code leaves ReferenceValue unchanged, but
                // detail pages are still added.
                string currCode = comp.LogType.Code;

                res = base.LoadUserContol("uccLogEntryTabContainer", PagePath + @"/CreateLogEntryTabs.ascx");
                if (res.IsSuccess)
                {
                    res = LoadComments();
                    if (res.IsSuccess)
                    {
                        TabPane tp = (TabPane)FindControl("tpnLogInfo");
                        if (tp != null)
                        {
                            if (!string.IsNullOrEmpty(currCode) && tp != null)
                                tp.ReferenceValue = currCode;

                            LoadDetailPages(currCode);
                        }
                    }
                }

            }
            else
            {
                res = SwapView("uccLogEntryTabContainer", PagePath + @"/CreateLogEntryTabs.ascx");
            }
            return res;
        }

        /// <summary>
        /// The tpnLogInfo pane must be present, because it is used without a null check; if the
        /// pane has no tpgComments page, the method returns Success without loading anything.
        /// </summary>
        private Result LoadComments()
        {
            Result res = Result.Success;

            TabPane tpn = (FindControl("tpnLogInfo") as TabPane);
            TabPage tpg = tpn.Pages["tpgComments"];

            if (tpg != null)
            {
                tpg.AppletId = Context.InstanceId;
                res = tpg.LoadContent(PagePath + "/Comments.ascx");

                // The editor is looked up after the content has loaded. Binding it to
                // WorkOrderLog.Comments ties it to the log component's comments before the content
                // is loaded again and editing is enabled.
                HTMLComments hc = (FindControl("HTMLComments1") as HTMLComments);

                if (res.IsSuccess && hc != null)

                {
                    hc.Bind = "WorkOrderLog.Comments";
                    res = tpg.LoadContent(PagePath + "/Comments.ascx");
                    hc.DisabledCanEdit = false;
                    hc.Enabled = true;
                }
            }

            return res;
        }

        /// <summary>
        /// The given type is written into the component only when it is non-empty and differs from
        /// the current code. Detail pages of the global log detail collection are then added under
        /// the tab pane's parent control, and Success is returned.
        /// </summary>
        private Result LoadDetailPages(string logType)
        {
            Result res = Result.Success;

            IWorkOrderLog logComp = (IWorkOrderLog)this.CompList.GetByID(bo_LogEntry);

            if (!string.IsNullOrEmpty(logType) && logComp.LogType.Code != logType)
            {
                logComp.LogType.Code = logType;
            }
			WorkOrderLogDetailPages logDetailPages = new WorkOrderLogDetailPages(this);

			TabPane parent = (TabPane)this.FindControl("tpnLogInfo");

			logDetailPages.Add<IGlobalWOLogDetailPageCollection>(logComp, "CreateLogEntry.aspx", parent.Parent, false);

            return res;
        }

        /// <summary>
        /// keys[0] is the tab page key. Only "tpgComments" maps to a control; for any other key
        /// nothing is filled and NoDataFound is returned. After filling, the comments editor is
        /// made editable again.
        /// </summary>
        public Result SwapTabPaneRule(params object[] keys)
        {
            Result res = Result.NoDataFound;

            string sAscx = "";

            string TabPagekey = (string)keys[0];

            switch (TabPagekey)
            {
                case "tpgComments":
                    sAscx = @"/Comments.ascx";
                    break;

            }

            if (sAscx.Length > 0 && sAscx != null)
                res = this.FillTab(this.VContext.SourceID, TabPagekey, PagePath + sAscx);

            if (TabPagekey == "tpgComments")
            {
                HTMLComments hc = (HTMLComments)FindControl("HTMLComments1");
                if (hc != null)
                {
                    hc.DisabledCanEdit = false;
                    hc.Enabled = true;
                }
            }

            return res;
        }

        /// <summary>
        /// Inside the "UpdateLog" transaction, the work order number is restored from state before
        /// Update. On success the transaction is committed and the modal view is closed with true;
        /// on any failure it is rolled back and a localized failure message is shown.
        /// </summary>
        public Result UpdateLogEntry()
        {
            Result res = Result.Success;
            IWorkOrderLog comp = (IWorkOrderLog)CompList.GetByID(bo_LogEntry);
            comp.WorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrder");
            res = res + comp.GetProvider().BeginTransaction("UpdateLog");
            if (res.IsSuccess)
            {
                res = res + comp.Update();
            }

            if (res.IsSuccess)
            {
                res = res + comp.GetProvider().Commit("UpdateLog");
                res = res + CloseModalView(true);
            }
            else
            {
                comp.GetProvider().Rollback("UpdateLog");
                string strMessage = "Log Update Failed";
                LoadLocalString(ref strMessage, "LogUpdateFailed");
                OpenMessageBox(strMessage);
            }

            return res;
        }

        /// <summary>
        /// Works like UpdateLogEntry but calls Add under the "AddLog" transaction, and only when
        /// the page controls validate; invalid input returns Success without saving.
        /// </summary>
        public Result CreateLogSaveRule()
        {
            Result res = Result.Success;
            IWorkOrderLog comp = (IWorkOrderLog)CompList.GetByID(bo_LogEntry);
            if (ValidatePageControls())
            {
                comp.WorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrder");
                res = res + comp.GetProvider().BeginTransaction("AddLog");
                if (res.IsSuccess)
                {
                    res = res + comp.Add();
                }

                if (res.IsSuccess)
                {
                    res = res + comp.GetProvider().Commit("AddLog");
                    res = res + CloseModalView(true, "nothing");
                }
                else
                {
                    comp.GetProvider().Rollback("AddLog");
                    string strMessage = "Log Creation Failed";
                    LoadLocalString(ref strMessage, "LogCreationFailed");
                    OpenMessageBox(strMessage);
                }
            }

            return res;
        }

        public Result LogSaveRule()
        {
            Result res = Result.Success;
            IWorkOrderLog comp = (IWorkOrderLog)CompList.GetByID(bo_LogEntry);
            // A history key greater than 1 counts as an existing log: key 5 goes to
            // UpdateLogEntry, while key 0 or 1 goes to CreateLogSaveRule.
            if (comp.HistoryLogKey > 1)
            {
                res = UpdateLogEntry();
            }
            else
            {
                res = CreateLogSaveRule();
            }

            return res;
        }

        /// <summary>
        /// Defaults are reset before the view page is set again; only the result of SetViewPage is
        /// returned.
        /// </summary>
        public Result RestartProcess()
        {
            Result res = Result.Success;
            res = base.SetDefaultValues();
            res = base.SetViewPage(this.PagePath + m_csDefaultPage);
            return res;
        }

        /// <summary>
        /// The keys are not read; the view page is simply reset to the default page.
        /// </summary>
        public Result UpdateLogEntry(params object[] Keys)
        {
            Result res = Result.Success;
            if (res.IsSuccess)
            {
                res = base.SetViewPage(this.PagePath + m_csDefaultPage);
            }

            return res;
        }

        /// <summary>
        /// Opens a generic search over the log type code of WorkOrderLog, with
        /// ebLogTypeCode_OnPopupClosed as the callback for the selection.
        /// </summary>
        public Result ebLogTypeCode_OnPopup(params object[] keys)
        {
            Result res = Result.Success;

            EventDelegate del = new EventDelegate(ebLogTypeCode_OnPopupClosed);
            res = OpenGenericSearchWindow(del, true, true, "Welririx.WorkManagement.WorkOrderLog", "WorkOrderLog.LogType.Code");
            return res;
        }

        /// <summary>
        /// The selection arrives as a GridState in values[0]. The first cell of the first selected
        /// row is taken as the code, written to ebLogTypeCode and used to reload the detail pages;
        /// any other input is ignored and Success is returned.
        /// </summary>
        public Result ebLogTypeCode_OnPopupClosed(params object[] values)
        {
            Result res = Result.Success;

            if (values.Length > 0)
            {
                if (values[0] is GridState)
                {
                    GridState grdState = values[0] as GridState;
                    if (grdState.SelectedRows.Count > 0)
                    {
                        if (grdState.SelectedRows[0].Cells.Count > 0)
                        {
                            string tmpStr = grdState.SelectedRows[0].Cells[0].Value.ToString();
                            base.SetControlValueContaining("ebLogTypeCode", tmpStr);
                            ReLoadDetaiPages(tmpStr);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Empty text skips the reload, but focus still moves to ebFromDate and that command's
        /// result is combined into res.
        /// </summary>
        public Result ebLogType_OnTextChanged()
        {
            Result res = Result.Success;

            string LogType = GetControlValueContaining<string>("ebLogTypeCode");
            if (!string.IsNullOrEmpty(LogType))
            {
                res = ReLoadDetaiPages(LogType);
            }

            res += this.Page.AddCommand(new CmdSetFocus("ebFromDate"));

            return res;
        }

        /// <summary>
        /// The code is written into the component before the view is swapped, so the rebuilt tabs
        /// reflect the new type.
        /// </summary>
        private Result ReLoadDetaiPages(string logType)
        {
            Result res = Result.Success;

            IWorkOrderLog comp = (IWorkOrderLog)CompList.GetByID(bo_LogEntry);
            comp.LogType.Code = logType;

            res = LoadLogEntryTab(false);
            return res;
        }
    }
}
