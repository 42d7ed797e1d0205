using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement{
    /// <summary>
    ///		Summary description for ServiceRequestCostPopup.
    /// </summary>
    public class ServiceRequestCostPopup : Page
    {
        protected EditBox ebSubtotal;
        protected EditBox ebSubtotalType;
        protected Grid gdSubGrid;
        protected GridColumn gcUnitID;
        protected Button button1;
        protected NavigationBar NavigationBar1;

        /// <summary>
        /// Left empty. The page does no work when it loads.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent has to run before base.OnInit so that the Load handler is attached
        /// before the page's load stage.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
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
        #endregion
    }
}
