/*
 * Popup applet that opens BulkWOCompletion.aspx in a 625 by 336 window and edits one new WorkOrder
 * component kept in CompList under the key WorkOrder. SetDefaultValues creates and registers that
 * component, and InitialLoad fills in its completed-by employee and completion time.
 * OnCompleteConfirm closes the view handing the component back, while OnCompleteCancel closes
 * without it.
 */
namespace Welririx.WorkManagement
{
    using Core;
    using UI.Web;
    using Core.Business;

    public class BulkWOCompletionPopupApplet : ChildVisualApplet
    {
        /// <summary>
        /// Key shared by SetDefaultValues, which adds the work order, and every lookup of it, so
        /// all uses must match.
        /// </summary>
        protected const string bo_WorkOrder = "WorkOrder";

        public BulkWOCompletionPopupApplet() 
        {}

        protected override string PageUrl
        {
            get { return PagePath + "/BulkWOCompletion.aspx"; }
        }

        public override Result InitView()
        {
            return OpenWindow(PageUrl, 625, 336);
        }
        
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result = base.InitialLoad();

            if (result.IsSuccess)
            {
                IWorkOrder iwo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                // The lookup result is cast and used without a null check, so this depends on
                // SetDefaultValues having already added the work order.
                iwo.CompletedBy.EmployeeID = CurrentUser.Employee.ToString();
                iwo.CompletedDateTime = ServerApplication.GetDateNow();
            }

            return result;
        }

        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                IWorkOrder iwo = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                iwo.AutoLoad = false;
                CompList.Add(iwo, bo_WorkOrder);
            }
            return result;
        }

        public Result OnCompleteCancel()
        {
            return CloseView();
        }

        public Result OnCompleteConfirm()
        {
            Result result = Result.Success;
            IWorkOrder iwo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // The true flag and the one-element array pass the edited work order back to the
            // caller; the cancel path calls CloseView with neither.
            result = CloseView(true, new object[]{iwo});
            return result;
        }
    }
}
