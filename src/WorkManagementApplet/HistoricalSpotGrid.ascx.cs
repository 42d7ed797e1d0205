namespace WorkManagementApplet 
{
    using System;

    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web;
    using Welririx.Core;

    /// <summary>
    /// Abstract user control holding the historical spot grid. Each protected GridColumn and Grid
    /// field binds by name to a control declared in the markup.
    /// </summary>
    public abstract class HistoricalSpotGrid : System.Web.UI.UserControl
    {
        #region Fields

        protected GridColumn gcDesc;
        protected GridColumn gcValue;
        protected GridColumn gcUOM;
        protected GridColumn gcObserved;
        protected Grid gHistoricalSpotGrid;
        protected GridColumn gcCode;
        protected GridColumn gcHistorySpotKey;

        #endregion

        #region Page Load

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #endregion

        #region Web Form Designer generated code

        /// <summary>
        /// InitializeComponent runs first so that Page_Load is subscribed before base.OnInit
        /// continues the control lifecycle.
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

        #endregion
    }
}
