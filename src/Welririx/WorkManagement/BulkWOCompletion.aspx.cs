/*
 * Code-behind page declaring the completion form's controls as fields (quantity, condition,
 * result, down time, hours, completed by, completion date and time, major failure); its only logic
 * wires an empty Load handler during Init.
 */
namespace Welririx.WorkManagement
{
    using System;
    using Core;
    using Core.Business;
    using Core.AccessControl;

    /// <summary>
    /// Summary description for BulkWOCompletion.
    /// </summary>
    public class BulkWOCompletion : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// ASP.NET binds each protected field to the markup control with the same ID, so renaming a
        /// field means renaming that control's ID too.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.CheckBox cbMajorFailure;
        protected Welririx.UI.Web.Controls.EditBox EditBox1;
        protected Welririx.UI.Web.Controls.EditBox ebQuantity;
        protected Welririx.UI.Web.Controls.EditBox ebCondition;
        protected Welririx.UI.Web.Controls.EditBox ebResult;
        protected Welririx.UI.Web.Controls.EditBox ebDownTime;
        protected Welririx.UI.Web.Controls.EditBox ebHours;
        protected Welririx.UI.Web.Controls.EditBox ebCompletedBy;
        protected Welririx.UI.Web.Controls.EditBox ebCompletedDateTime;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        override protected void OnInit(EventArgs e)
        {
            // Subscribing here, before base.OnInit, puts Page_Load on the Load event ahead of the
            // Load phase.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
