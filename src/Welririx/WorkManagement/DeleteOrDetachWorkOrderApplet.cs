namespace Welririx.WorkManagement
{
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// Contains the code for the Delete or Detach work order modal popup
    /// </summary>
    public class DeleteOrDetachWorkOrderApplet : ChildVisualApplet
    {
        /// <summary>
        /// State keys for the activity and asset shown in the radio labels. They are cleared on
        /// unload so the next opening never shows the previous pair.
        /// </summary>
        private const string SVACTIVITY = "activity";
        private const string SVASSET = "asset";

        /// <summary>
        /// Gets the page URL (relative to the local path)
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/GroupProject/DeleteOrDetachWorkOrder.aspx"; }
        }


        /// <summary>
        /// Constructor for the DeleteOrDetachWorkOrderApplet applet
        /// </summary>
        public DeleteOrDetachWorkOrderApplet()
        {
        }

        /// <summary>
        /// Called when the applet is unloaded
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(SVACTIVITY);
            this.ClearStateValue(SVASSET);
        }

        /// <summary>
        /// Stores the activity and asset and opens the modal window
        /// </summary>
        public Result InitView(string act, string asset)
        {
            Result result = Result.Success;
            this.SaveStateValue(SVACTIVITY, act);
            this.SaveStateValue(SVASSET, asset);
            // The values are saved before the window opens because InitialLoad reads them back
            // from state when the page loads.
            OpenModalWindow(this.PageUrl, 540, 176, "Delete or Detach Work Order");

            return result;
        }

        protected override Result InitialLoad()
        {
            DeleteOrDetachPage page = this.Page as DeleteOrDetachPage;
            // Both radio labels share this text. For activity "A1" on asset "P7" the delete label
            // reads "Delete work order for activity A1 on asset P7".
            string suffix = " work order for activity " + (string)this.GetStateValue(SVACTIVITY) + " on asset " + (string)this.GetStateValue(SVASSET);
            page.DetachRadio.Text = "Detach" + suffix;
            page.DeleteRadio.Text = "Delete" + suffix;
            return base.InitialLoad();
        }

        public Result OnNavSelect()
        {
            // The caller tells the two choices apart only by the close strings "Deleted" and
            // "Detached".
            bool Delete = (bool)this.GetControlValue("rbDelete");
            if (Delete)
            {
                return CloseModalView(true, "Deleted");
            }
            else
            {
                return CloseModalView(true, "Detached");
            }
        }

        /// <summary>
        /// Called when the cancel button is selected
        /// </summary>
        public Result OnCancel()
        {
            // Cancel closes without a result string, so the caller sees neither "Deleted" nor
            // "Detached".
            return CloseModalView(true);
        }



    }
}
