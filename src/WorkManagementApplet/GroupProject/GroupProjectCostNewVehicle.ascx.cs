namespace WorkManagementApplet.GroupProject {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	
	/// <summary>
	/// User control for recording vehicle usage against a budget, with a total cost box. Field
	/// names must match the control IDs in the markup, or the fields stay null.
	/// </summary>
	public class GroupProjectCostNewVehicle : System.Web.UI.UserControl
	{
		
		// Control declarations
		protected EditBox ebVehicleID;
		protected EditBox editBoxOperator;
		protected EditBox editBoxQuantityUsed;
		protected EditBox editBoxComments;
		protected EditBox ebRate;
		protected EditBox editboxWorkFrom;
		protected EditBox editboxWorkTo;
		protected EditBox editboxChargeFrom;
		protected EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected GroupBox groupCostType1;
		protected Grid gridVehicleUsage;
		protected EditBox editBoxTotalCost;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
		
		protected
		GroupBox        groupCostVeh2;


        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent is defined in the region below, and it must run before base.OnInit
        /// so its handlers are attached in time.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion
		#region
		
		/// <summary>
		/// Wired to Load in InitializeComponent, so it runs on every request, postbacks included.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.Web.UI.WebControls.TextBox)this.editBoxTotalCost).TextChanged += new System.EventHandler(this.editBoxTotalCost_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Attached in InitializeComponent through a cast to TextBox, so EditBox must stay a
		/// TextBox subclass or the cast throws during OnInit.
		/// </summary>
		private void editBoxTotalCost_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
