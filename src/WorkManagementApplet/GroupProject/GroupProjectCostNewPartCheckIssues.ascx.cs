namespace WorkManagementApplet.GroupProject {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	
	/// <summary>
	/// User control for recording parts issued from stock. Field names must match the control IDs
	/// in the markup, or the fields stay null.
	/// </summary>
	public class GroupProjectCostNewPartCheckIssues : System.Web.UI.UserControl
	{
		
		// Control declarations
		protected GroupBox groupCostMaterials1;
		protected GroupBox groupCostMaterials2;
        protected TextButton textButtonAddSelected;
        protected Grid gridMaterialsUsage;
		protected EditBox ebQuantity;
		protected EditBox editBoxComments;
        protected EditBox ebRate;
        protected Welririx.UI.Web.Controls.Button buttonAddSelected;
        protected EditBox ebStockArea;
        protected EditBox ebLocationName;
        protected EditBox ebPartNumber;
        protected EditBox ebPartDescription;
        protected GridColumn gcLocation;
        protected GridColumn gcPart;
        protected EditBox editboxChargeFrom;
        protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
        protected UserControlContainer uccSourceBudgetNum;
        protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
        protected UserControlContainer uccDestBudgetNum;
        protected EditBox ebUnitOfIssue;
		
		/// <summary>
		/// Wired to Load in InitializeComponent, so it runs on every request, postbacks included.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so the Load handler is in place before base
			// initialisation continues.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new EventHandler(Page_Load);
		}
        #endregion
        /// <summary>
        /// InitializeComponent does not attach this handler, so it runs only if the markup wires it
        /// to the control.
        /// </summary>
        private void ebQuantity_TextChanged(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// InitializeComponent does not attach this handler, so it runs only if the markup wires it
        /// to the control.
        /// </summary>
        private void ebPartNumber_TextChanged(object sender, System.EventArgs e)
        {

        }
    }
}
