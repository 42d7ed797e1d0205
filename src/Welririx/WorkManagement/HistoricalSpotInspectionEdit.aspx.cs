using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Configuration;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.State;
using Button = Welririx.UI.Web.Controls.Button;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Page class for the historical spot inspection edit screen. The protected fields are wired by
    /// ASP.NET to controls with the same IDs in the markup, so renaming one breaks that binding.
    /// </summary>
    public class HistoricalSpotInspectionEdit : InfoViewerPage
    {
        protected NavigationBar nbHistorySpot;
        protected Button btnSave;
        protected Button btnSpacer;
        protected GroupBox gbHistorySpot;
        protected EditBox ebCode;
        protected EditBox ebDescription;
        protected Button btnClose;

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Load handler is attached before
        /// the page lifecycle raises Load.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {   
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
