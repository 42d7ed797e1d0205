using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Codebehind class for the WorkOrderStatusPopup.aspx template
    /// </summary>
    public class WorkOrderStatusPopup : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Controls declared by the status list page. The field names must match the control ids in
        /// the markup.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Tree Tree1;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityCategory;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddCategory;
        protected Welririx.UI.Web.Controls.MenuCommand mcSaveCategory;
        protected Welririx.UI.Web.Controls.Button btnClear;
        protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;

        /// <summary>
        /// The header text is a fixed English string. It is not looked up with LoadLocalString like
        /// the modal titles.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //load the page title
            HeaderTitle = "Work Order Status";
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so that Page_Load is already attached
            // when the Load event is raised.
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
