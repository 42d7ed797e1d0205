namespace WorkManagementApplet.GroupProject {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	
	/// <summary>
	/// User control for recording plant equipment type usage against a budget. Field names must
	/// match the control IDs in the markup, or the fields stay null.
	/// </summary>
	public class GroupProjectCostNewPlantEquipmentType : System.Web.UI.UserControl
	{
		
		// Control declarations
		protected EditBox editBoxOperator;
		protected EditBox editBoxEquipmentType;
		protected EditBox editBoxQuantityUsed;
		protected EditBox editBoxComments;
		protected EditBox ebRate;
		protected EditBox editboxWorkFrom;
		protected EditBox editboxWorkTo;
		protected EditBox editboxChargeFrom;
		protected EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected GroupBox groupCostPlantEqType1;
		protected Grid gridPlantEqTypeUsage;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
		protected GroupBox groupCostPlantEqType2;
		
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
	}
}
