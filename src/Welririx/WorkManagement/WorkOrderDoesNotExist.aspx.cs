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
	/// Message page shown when no matching work order exists, offering to create one.
	/// </summary>
	public class WorkOrderDoesNotExist : Welririx.UI.Web.Controls.Page
	{
        protected EditBox btnScheduleStart;
        protected EditBox btnScheduleEnd;
        protected Welririx.UI.Web.Controls.Button btnEdit;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Label lblMsg;
        protected GroupArea GroupArea1;
        protected NavigationBar NavigationBar1;
	
        private void Page_Load(object sender, System.EventArgs e)
        {
		
    		
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent must run before base.OnInit so the Load handler is attached.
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
	}
}
