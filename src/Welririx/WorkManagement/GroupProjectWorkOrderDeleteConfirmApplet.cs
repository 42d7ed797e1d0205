namespace Welririx.WorkManagement
{
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// Contains the code for the work order delete details modal popup
    /// </summary>
    public class GroupProjectWorkOrderDeleteConfirmApplet : ChildVisualApplet
    {
        /// <summary>
        /// State key for the number of selected work orders. InitialLoad casts it straight to int,
        /// so InitView must run first.
        /// </summary>
        private const string SVCOUNT = "count";

        /// <summary>
        /// Gets the page URL (relative to the local path)
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/GroupProject/DeleteWorkOrderConfirm.aspx"; }
        }


        /// <summary>
        /// Constructor for the GroupProjectWorkOrderDeleteConfirmApplet applet
        /// </summary>
        public GroupProjectWorkOrderDeleteConfirmApplet()
        {
        }

        /// <summary>
        /// Called when the applet is unloaded
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            this.ClearStateValue(SVCOUNT);

            base.CleanUpStateSettings();
        }

        /// <summary>
        /// Stores the number of selected work orders and opens the modal window
        /// </summary>
        public Result InitView(int count)
        {
            Result result = Result.Success;

            // The count is saved before the window opens because the page's InitialLoad reads it
            // back.
            this.SaveStateValue(SVCOUNT, count);

            OpenModalWindow(this.PageUrl, 340, 146, "Confirm Feature Delete");

            return result;
        }

        /// <summary>
        /// Called when the page is loaded
        /// </summary>
        protected override Result InitialLoad()
        {
            Result r = Result.Success;

            DeleteWorkOrderConfirmPage page = this.Page as DeleteWorkOrderConfirmPage;
            int count = (int)this.GetStateValue(SVCOUNT);

            // A count of 1 gives "...the 1 selected work order?". Any other count, including 0,
            // takes the plural, for example "...the 3 selected work orders?".
            page.ConfLabel.Text = "Are you sure you wish to delete the " + count + " selected work order" + (count == 1 ? "?" : "s?");

            return r;
        }



        /// <summary>
        /// Closes the popup confirming the deletion
        /// </summary>
        public Result ConfirmDeleteWorkOrders()
        {

            // The caller tells confirm from cancel only by the strings "Confirmed" and
            // "Cancelled".
            return this.CloseModalView(true, "Confirmed");
        }

        public Result CancelDeleteWorkOrders()
        {
            return this.CloseModalView(true, "Cancelled");
        }

    }

}
