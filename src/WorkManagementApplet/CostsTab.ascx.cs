/*
 * Code-behind for a web user control whose fields hold the controls declared in its markup. OnInit
 * attaches the empty Page_Load handler to the Load event through InitializeComponent, then runs
 * the base initialization.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace WorkManagementApplet
{
    public abstract class WorkOrderInfoPanel : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA1;
        protected Welririx.UI.Web.Controls.GroupArea Grouparea2;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
        protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
        protected Welririx.UI.Web.Controls.GroupBox InfoPanelComments1;
        protected Welririx.UI.Web.Controls.Label label2;

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler is already attached
        /// when the Load event fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
