/*
 * Drives a modal status-check window opened from another page, using one status-check component
 * registered in SetDefaultValues under bo_StatusCheck. InitView(object) decides from the key it
 * gets whether the window is in "Add" or "Update" mode, loads the component and stores mode,
 * milestone key and return page in state. CleanUpStateSettings then removes those state values.
 * When the page loads, the HTMLComments1 control is made editable, and saving is handed to the
 * base class.
 */
namespace Welririx.WorkManagement
{
    using System;
    using Welririx.Core;
    using Welririx.UI.Web.Controls;

    public class ActivityStatusCheckApplet
        : WorkManagementBaseApplet
    {
        /// <summary>
        /// Relative page name that PageUrl appends to PagePath to build the window's address.
        /// </summary>
        private static readonly string m_csDefaultPage = @"/MilestoneStatusCheck.aspx";

        public ActivityStatusCheckApplet()
        {
        }

        protected override string PageUrl
        {
            get
            {
                return this.PagePath + m_csDefaultPage;

            }
        }

        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;

            // The base defaults run first; if they fail, the component list is left as it is and
            // the failing result is returned.
            res = base.SetDefaultValues();

            if (res.IsSuccess)
            {
                // The list is emptied so that the single status-check component is the only entry
                // under bo_StatusCheck; the result of Add is not checked.
                res = CompList.Clear();
                if (res.IsSuccess)
                {
                    CompList.Add((IStatusCheck)NewComponent(@"Welririx.WorkManagement.StatusCheck"), bo_StatusCheck);
                }
            }

            return res;
        }

        #region StatusCheck

        /// <summary>
        /// Initial view when we call from another web page.	
        /// </summary>
        /// <returns></returns>
        public override Result InitView()
        {
            // Opens the 606 by 606 window without loading any status check first.
            return this.OpenModalWindow(this.PageUrl, 606, 606);
        }

        /// <summary>
        /// Initial view when we call from another web page with a object
        /// </summary>
        /// <param name="objKeys"></param>
        /// <returns></returns>
        public override Result InitView(object objKeys)
        {
            Result res = null;

            // The component registered by SetDefaultValues; both branches below load into this
            // same instance.
            IStatusCheck obj = (IStatusCheck)CompList.GetByID(bo_StatusCheck);

            #region istatuscheck

            if (objKeys is IStatusCheck)
            {
                IStatusCheck value = (IStatusCheck)objKeys;

                // A key of 0 means a new status check, so the mode is "Add"; any other key, such
                // as 42, gives "Update".
                if (value.StatusCheckKey == 0)
                {
                    //for add		
                    this.SaveStateValue(@"CurrentStatusCheckMode", @"Add");
                }
                else
                {
                    //for update/ detail
                    this.SaveStateValue(@"CurrentStatusCheckMode", @"Update");
                }
                obj.StatusCheckKey = value.StatusCheckKey;
                // Keeps the milestone key of the passed object so the window can use it after this
                // call returns.
                this.SaveStateValue(@"MilestoneKey", value.Milestone.MilestoneKey);

                res = obj.LoadByKey();
            }

            #endregion

            #region int

            // A bare int is taken as the key of an existing status check, so the mode is always
            // "Update".
            if (objKeys is int)
            {
                this.SaveStateValue(@"CurrentStatusCheckMode", @"Update");
                obj.StatusCheckKey = (int)objKeys;
                res = obj.LoadByKey();
            }
            #endregion

            if (res.IsSuccess)
            {
                // The return page is stored only after a successful load, just before the window
                // opens.
                this.SaveStateValue(@"CurrentPage", @"ActivityViewer.aspx");
                res = this.OpenModalWindow(this.PageUrl, 606, 606);
            }

            return res;
        }

        protected override void CleanUpStateSettings()
        {
            // Removes exactly the three state values that InitView(object) writes.
            base.CleanUpStateSettings();
            this.ClearStateValue(@"MilestoneKey");
            this.ClearStateValue(@"CurrentStatusCheckMode");
            this.ClearStateValue(@"CurrentPage");
        }

        /// <summary>
        /// Initial load when we start this applet
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            //Initial Load
            if (result.IsSuccess &&
                this.VContext.Page.ViewPage.ToString().IndexOf(@"MilestoneStatusCheck") >= 0)
            {
                HTMLComments obj = (HTMLComments)this.FindControl(@"HTMLComments1");
                if (obj != null)
                {
                    // All three settings are needed for the comment box to be editable; a missing
                    // control is skipped.
                    obj.DisabledCanEdit = false;
                    obj.ReadOnly = false;
                    obj.Enabled = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Additional key for InitialLoad.
        /// </summary>
        /// <param name="sType"></param>
        /// <returns></returns>
        protected override Result InitialLoad(string sType)
        {
            Result result = Result.Success;
            IStatusCheck obj = (IStatusCheck)CompList.GetByID(bo_StatusCheck);

            // Only a null type enables the comment control; any other string returns Success and
            // changes nothing.
            if (sType == null)
            {
                HTMLComments oHTMLComments = (HTMLComments)this.FindControl(@"HTMLComments1");
                if (oHTMLComments != null)
                {
                    oHTMLComments.DisabledCanEdit = false;
                    oHTMLComments.ReadOnly = false;
                    oHTMLComments.Enabled = true;
                }
            }

            return result;
        }

        public override Result OnStatusCheckSave()
        {
            Result res = Result.Success;

            #region Workorder StatusCheck

            string mode = (string)this.GetStateValue(@"CurrentStatusCheckMode");

            // The result comes from the base save.
            res = base.OnStatusCheckSave();
            #endregion

            return res;
        }
        #endregion
    }
}
