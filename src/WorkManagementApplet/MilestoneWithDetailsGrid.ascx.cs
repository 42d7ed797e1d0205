/*
 * Code-behind for an abstract user control that declares two grids, one for license details and
 * one for milestone details, along with their column fields. OnInit calls InitializeComponent
 * before base.OnInit, which attaches Page_Load to the Load event before that event is raised.
 * Page_Load itself does nothing, so the control adds no behaviour of its own beyond what the
 * markup and base classes provide.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.Core.Business;
using Welririx.Core.State;
using Welririx.Core.Emailer;
using Welririx.Core.AccessControl;
using Welririx.WorkManagement;

namespace WorkManagementApplet
{
    public abstract class MilestoneWithDetailsGrid : System.Web.UI.UserControl
    {
        #region Protected Variables
        /// <summary>
        /// These protected fields are filled by ASP.NET from controls in the markup whose IDs match
        /// the field names; a field with no matching control stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.GridColumn gcCondition;
        protected Welririx.UI.Web.Controls.GridColumn gcConditionKey;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.Grid gridLicenseDetails;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn7;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn8;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn9;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn11;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn12;
        protected Welririx.UI.Web.Controls.Grid gridMilestoneDetails;
        protected Welririx.UI.Web.Controls.GridColumn gcMilestoneCode;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        
        #endregion

        #region Control Variables

        #endregion

        #region Public Methods
        

        #endregion

        #region Protected Methods
        /// <summary>
        /// An empty handler, so loading the control adds no work here.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {

        }
        protected override void OnInit(System.EventArgs e)
        {			
            // Runs before base.OnInit so the Load handler is attached before the page reaches its
            // load phase.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
