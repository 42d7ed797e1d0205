using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;


namespace Welririx.WorkManagement{
    /// <summary>
    ///		Summary description for ServiceRequestCosViewer.
    /// </summary>
    public class ServiceRequestCosViewer : Page
    {
        protected TabPane tpViewer;
        protected TabPage tpSearch;
        protected NavigationBar NavigationBar1;
        protected Button button1;
        protected Button button2;
        protected Button button3;
        protected Button button4;
        protected TabPage tpList;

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
