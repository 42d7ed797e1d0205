namespace Welririx.WorkManagement
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;


	/// <summary>
	///		Contains the code for the group project cost distribution summary popup
	/// </summary>
	public class DistributionSummary : Welririx.UI.Web.Controls.Page
	{

        /// <summary>
        /// The field names match the control IDs. The applet looks up "grdDistSummary" and
        /// "lblDescription" by name, so these IDs must stay unchanged.
        /// </summary>
        protected NavigationBar navBarBill;
        protected GroupArea gaDistGrid;
        protected GridColumn gcUID;
        protected Label lblDescription;
        protected GridColumn gcMeasure;
        protected GridColumn gcUOM;
        protected GridColumn gcSummaryCost;
        protected Grid grdDistSummary;


        /// <summary>
        /// Called when the page is first loaded
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Load handler is wired before the
        /// page loads.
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
