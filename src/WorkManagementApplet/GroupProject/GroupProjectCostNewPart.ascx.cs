namespace WorkManagementApplet.GroupProject {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	
	/// <summary>
	/// User control for recording part usage against a budget. It has a charge-from box but no work
	/// or charge-to dates.
	/// </summary>
	public class GroupProjectCostNewPart : System.Web.UI.UserControl
	{
		
		// Control declarations
		protected EditBox ebPartNumber;
		protected EditBox EBQuantityUsed;
		protected EditBox editBoxComments;
		protected EditBox ebRate;
		protected EditBox editboxChargeFrom;
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected GroupBox groupCostMaterials1;
		protected Grid gridMaterialsUsage;
		/// <summary>
		/// Bound by ID like the other fields, so the grid column in the markup needs a matching ID.
		/// </summary>
		protected GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
		protected GroupBox groupCostMaterials2;
		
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
