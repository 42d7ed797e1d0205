/*
 * Abstract user control holding the activity detail controls, including code, description, due and
 * expiry fields, service flags, comments and a safety message grid. Each field binds by name to a
 * control in the markup. Page_Load is attached at init but is empty, so derived code or the markup
 * supplies the behaviour.
 */
namespace WorkManagementApplet
{
    using System;

    /// <summary>
    /// Abstract, so the markup must inherit from it through a derived type rather than instantiate
    /// it directly.
    /// </summary>
    public abstract class ActivityInfo : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GridColumn gcExpirationDate;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
        /// <summary>
        /// The field name HTMLComments1 matches the control ID that the status-check applet looks
        /// up with FindControl.
        /// </summary>
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
        protected Welririx.UI.Web.Controls.EditBox ebDetailPage;
        protected Welririx.UI.Web.Controls.GridColumn gcEditOption;
        protected Welririx.UI.Web.Controls.GridColumn gcCreateOption;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.EditBox ebDueDays;
        protected Welririx.UI.Web.Controls.EditBox ebDueHours;
        protected Welririx.UI.Web.Controls.EditBox ebADPValue;
        protected Welririx.UI.Web.Controls.EditBox ebADPUOM;
        protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
        protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected Welririx.UI.Web.Controls.EditBox ebSWU;
        protected Welririx.UI.Web.Controls.EditBox ebAPPWO;
        protected Welririx.UI.Web.Controls.EditBox EditBox3;
        protected Welririx.UI.Web.Controls.EditBox EditBox4;
        protected Welririx.UI.Web.Controls.Grid gdSafetyMessage;
        protected Welririx.UI.Web.Controls.GridColumn gcActivityGroup;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code

        /// <summary>
        /// Raises the Init event.
        /// </summary>
        /// <param name="e">Event descriptor.</param>
        protected override void OnInit(System.EventArgs e)
        {
            // The Load handler is attached before the base init runs.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
