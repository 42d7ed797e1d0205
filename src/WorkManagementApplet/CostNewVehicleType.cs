/*
 * Holds typed references to the server controls of a user control with a vehicle type usage grid
 * that has vehicle key, vehicle type and comp key columns. It also holds type, operator, quantity,
 * rate and comment boxes, charge and work range boxes, and budget containers. OnInit attaches
 * Page_Load to Load. Each protected field is filled by ASP.NET from the child control whose ID
 * matches it.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;

namespace WorkManagementApplet
{
	public class CostNewVehicleType : System.Web.UI.UserControl
	{
		protected EditBox editBoxVehicleType;
		protected EditBox editBoxOperator;
		protected EditBox editBoxQuantityUsed;
    protected EditBox editBoxComments;
    protected EditBox editboxChargeFrom;
    protected EditBox editboxChargeTo;
    protected Button buttonAddSelected;
    protected TextButton textButtonAddSelected;
    protected GroupBox groupCostVehType1;
    protected Grid gridVehicleTypeUsage;
    protected GridColumn gcCostVehicleKey;
    protected GridColumn gcVehicleType;
    protected GridColumn gcCompKey;
    protected EditBox ebRate;
    protected EditBox editboxWorkFrom;
    protected EditBox editboxWorkTo;
    protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
    protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
    protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
    protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
    protected GroupBox groupCostVehType2;

		/// <summary>
		/// Runs during the Load phase of each request, postbacks included, after the child controls
		/// have been bound to these fields.
		/// </summary>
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
