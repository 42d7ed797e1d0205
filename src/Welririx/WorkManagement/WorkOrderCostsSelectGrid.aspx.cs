using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Page that hosts the work order selection grid for adding costs.
	/// </summary>
	public class WorkOrderCostsSelectGrid : Welririx.UI.Web.Controls.Page
	{
        protected NavigationBar NavigationBar1;
	
	
        private void Page_Load(object sender, System.EventArgs e)
        {
		
    		
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent must run before base.OnInit so the page ID and Load handler are in
        /// place.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ID = "PostCreateTask";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
	}
}
