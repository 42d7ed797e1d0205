using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;

namespace WorkManagementApplet
{
	/// <summary>
	/// Code-behind for the tool cost panel. Field names must match the markup IDs, including the
	/// budget number label and container pairs.
	/// </summary>
	public class CostNewTool : System.Web.UI.UserControl
	{
		protected EditBox editBoxTool;
		protected EditBox editBoxQuantityUsed;
    protected EditBox editBoxComments;
    protected Button buttonAddSelected;
    protected TextButton textButtonAddSelected;
    protected EditBox editboxChargeTo;
    protected GroupBox groupCostTool1;
    protected Grid gridToolUsage;
    protected GridColumn gcTaskToolKey;
    protected EditBox ebRate;
    protected EditBox editboxWorkFrom;
    protected EditBox editboxWorkTo;
    protected EditBox editboxChargeFrom;
    protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
    protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
    protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
    protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
    protected GroupBox groupCostTool2;
	  
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Event wiring first, then base initialisation.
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
