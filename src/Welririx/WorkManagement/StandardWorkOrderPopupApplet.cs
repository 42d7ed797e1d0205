/*
 * Shows a modal popup that searches standard work orders. The InitView overloads save an optional
 * name and activity code in state and then open the window. InitialLoad copies the name into the
 * search box and searches. PerformSearch unions three sets, each filtered by name when one is set:
 * orders whose activities carry the activity code, orders tied to that code through an activity
 * definition, and orders with no row in the order-activity table. OnSelect returns the key and
 * name of the single selected row. OnCodeChanged, ClearForm and CleanUpStateSettings each clear
 * the saved name.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Exceptions;
using static Welririx.Core.ServerApplication;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;
using ControlTypes = Welririx.UI.Web.ControlTypes;

namespace Welririx.WorkManagement
{
    public class StandardWorkOrderPopupApplet : SearchApplet
    {
        private const string _standardWorkOrderMoniker = "Welririx.WorkManagement.StandardWorkOrder";
        private const string _standardWorkOrder = "StandardWorkOrder";
        /// <summary>
        /// State keys for the name and the activity code that PerformSearch filters on.
        /// </summary>
        private const string _currNameId = "swoName";
        private const string _currActivityCode = "ActivityCode";
        /// <summary>
        /// Id of the name edit box that InitialLoad fills from the saved name.
        /// </summary>
        private const string _swoNameCtrlId = "SearchEdit_EBName";

        #region protected members...
        protected override string PageUrl
        {
            get 
            {
                return PagePath + "/StandardWorkOrder/StandardWorkOrderPopup.aspx";
            }
        }

        private string CurrentStandardWorkOrderName
        {
            get 
            {
                return (string)GetStateValue(_currNameId); 
            }
            set 
            {
                this.SaveStateValue(_currNameId, value);
            }
        }

        private string CurrentActivity
        {
            get
            {
                return (string)GetStateValue(_currActivityCode);
            }
            set
            {
                this.SaveStateValue(_currActivityCode, value);
            }
        }
        #endregion

        public StandardWorkOrderPopupApplet()
        {
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }

        protected override Result RetrieveStateSettings()
        {
            return base.RetrieveStateSettings();
        }

        /// <summary>
        /// Removes both saved filters so they are not carried into the next use of the applet.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(_currNameId);
            this.ClearStateValue(_currActivityCode);
        }

        /// <summary>
        /// The component is created for CurrentUser before the base defaults run; it is added to
        /// CompList only if the "as" cast gives a non-null value.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            IStandardWorkOrder _standardWorkOrder = NewComponent(_standardWorkOrderMoniker, CurrentUser) as IStandardWorkOrder;
            result += base.SetDefaultValues();
            if (_standardWorkOrder != null)
            {
                CompList.Add(_standardWorkOrder, StandardWorkOrderPopupApplet._standardWorkOrder);
            }
            return result;
        }

        #region public methods...

        /// <summary>
        /// Opens the 800 by 636 modal window with the localized title and saves no name or
        /// activity.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;
            string strTitle = "";
            ServerApplication.Strings.LoadLocalString(ref strTitle, this, "StandardWorkOrderPopupTitle");
            result += OpenModalWindow(PageUrl, 800, 636, strTitle);
            return result;
        }

        /// <summary>
        /// Saves the name so that InitialLoad and PerformSearch can read it after the window loads.
        /// </summary>
        public Result InitView(string standardWorkOrderName)
        {
            Result result = Result.Success;
            CurrentStandardWorkOrderName = standardWorkOrderName;
            string strTitle = "";
            ServerApplication.Strings.LoadLocalString(ref strTitle, this, "StandardWorkOrderPopupTitle");

            result += OpenModalWindow(PageUrl, 800, 636, strTitle);
            return result;
        }

        /// <summary>
        /// Saves both filters before the window opens; PerformSearch compares CurrentActivity in
        /// its first two branches.
        /// </summary>
        public Result InitView(string standardWorkOrderName, string activityCode)
        {
            Result result = Result.Success;
            CurrentStandardWorkOrderName = standardWorkOrderName;
            CurrentActivity = activityCode;
            string strTitle = "";
            ServerApplication.Strings.LoadLocalString(ref strTitle, this, "StandardWorkOrderPopupTitle");
            result += OpenModalWindow(PageUrl, 800, 636, strTitle);
            return result;
        }

        /// <summary>
        /// The saved name is shown in the name box, and only a non-empty name triggers the first
        /// search.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            if (CurrentStandardWorkOrderName != null
                && CurrentStandardWorkOrderName.Length > 0)
            {
                EditBox standardWorkOrderName = (EditBox)FindControl(_swoNameCtrlId);
                if (standardWorkOrderName != null)
                {
                    standardWorkOrderName.Text = CurrentStandardWorkOrderName;
                    result += this.PerformSearch();
                }
            }
            result += PerformSearch();
            return result;
        }

        public override Result PerformSearch()
        {
            Result result = Result.Success;
            MaxRecords = 0;
            // The query uses the user's default provider. ActivityDefinition is added to it for
            // the second branch, whose free-form clause joins ACTDEFN to STANDARDWORKORDER on the
            // order key.
            SqlBuilder sqlBuilder = new SqlBuilder(Context.CurrentUser.UsersDefaultProvider);
            DBOperativeCollection wcActivity = new DBOperativeCollection();
            DBOperativeCollection wcActivityDefn = new DBOperativeCollection();
            DBOperativeCollection wcNotExist = new DBOperativeCollection();

            sqlBuilder.AddTableToQuery("WorkManagement", "ActivityDefinition.StandardWorkOrder");
            // Matches orders whose linked activities have the saved activity code.
            wcActivity.Add(new IDOperativeByCommonID("WorkManagement", "StandardWorkOrder.Activities.Activity.ActivityCode", ComparisonOperator.EqualTo, this.CurrentActivity));
            wcActivityDefn.Add(new IDOperativeByCommonID("WorkManagement", "ActivityDefinition.ActivityCode", ComparisonOperator.EqualTo, this.CurrentActivity));
            wcActivityDefn.Add(new IDOpFreeForm(" AND ACTDEFN.STANDARDWORKORDERKEY = STANDARDWORKORDER.STANDARDWORKORDERKEY"));
            //standard work order not exists in stdwworkoreder and activity table yet
            wcNotExist.Add(new IDOpFreeForm("STANDARDWORKORDER.STANDARDWORKORDERKEY NOT IN ( SELECT STANDARDWORKORDERKEY FROM WORKMANAGEMENT.STANDARDWORKORDERACTIVITY )"));


            // The same name filter (IncludingText) is added to all three branches, so every part
            // of the union is narrowed in the same way.
            if (this.CurrentStandardWorkOrderName != null && this.CurrentStandardWorkOrderName.Length > 0)
            {
                wcActivity.Add(new IDOperativeByCommonID("WorkManagement", "StandardWorkOrder.Name", ComparisonOperator.IncludingText, this.CurrentStandardWorkOrderName));
                wcActivityDefn.Add(new IDOperativeByCommonID("WorkManagement", "StandardWorkOrder.Name", ComparisonOperator.IncludingText, this.CurrentStandardWorkOrderName));
                wcNotExist.Add(new IDOperativeByCommonID("WorkManagement", "StandardWorkOrder.Name", ComparisonOperator.IncludingText, this.CurrentStandardWorkOrderName));
            }
            // The three sets are combined with UnionAll and run through the base search with this
            // builder.
            UnionList unionList = new UnionList();
            unionList.Add(wcActivity, UnionType.UnionAll);
            unionList.Add(wcActivityDefn, UnionType.UnionAll);
            unionList.Add(wcNotExist, UnionType.UnionAll);
            result = PerformSearch(unionList, sqlBuilder);
            return result;
        }
        #endregion

        #region helper methods...
        /// <summary>
        /// Acts only when exactly one row is selected. The key cell is unboxed to int, and true,
        /// the key and the name are returned to the caller.
        /// </summary>
        public Result OnSelect()
        {
            Result result = Result.Success;
            GridState grid = (GridState)GetControlValueContaining("sGrid");
            if (grid != null && grid.SelectedRows.Count == 1)
            {
                int standardWorkOrderKey = (int)grid.SelectedRows[0].Cells["StandardWorkOrder.StandardWorkOrderKey"].Value;
                string standWrkOrderName = ((grid.SelectedRows[0].Cells["StandardWorkOrder.Name"].Value)).ToString();
                result += CloseModalView(true, standardWorkOrderKey, standWrkOrderName);
            }
            return result;
        }

        /// <summary>
        /// Drops the saved name, so a later search is not filtered by it.
        /// </summary>
        public void OnCodeChanged()
        {
            this.ClearStateValue(_currNameId);
        }

        /// <summary>
        /// Drops the saved name before the base clears the form, so the next search is not filtered
        /// by it.
        /// </summary>
        public override Result ClearForm()
        {
            this.ClearStateValue(_currNameId);
            return base.ClearForm();
        }
        #endregion
    }
}
