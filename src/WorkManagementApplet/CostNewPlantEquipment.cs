using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.DB;
using Welririx.UI.Web.Utils;
using Welririx.UI.Exceptions;
using Welririx.UI.Data;
using Metaframe.Data;

namespace WorkManagementApplet
{
	/// <summary>
	/// Code-behind for the plant equipment cost panel. It adds a total cost box alongside the rate
	/// box, and every field name must match a markup control ID.
	/// </summary>
	public class CostNewPlantEquipment : System.Web.UI.UserControl
	{
		protected EditBox editBoxOperator;
		protected EditBox editBoxQuantityUsed;
		protected EditBox editBoxTotalCost;
		protected EditBox editBoxComments;
		protected EditBox editboxChargeFrom;
		protected EditBox editboxChargeTo;
		protected Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected GroupBox groupCostPlantEq1;
		protected Grid gridPlantEqUsage;
		protected EditBox ebEquipment;
		protected EditBox ebRate;
		protected EditBox editboxWorkFrom;
		protected EditBox editboxWorkTo;
		protected Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
    protected GroupBox groupCostPlantEq2;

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
			// InitializeComponent first, so Page_Load is attached before the base OnInit.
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
