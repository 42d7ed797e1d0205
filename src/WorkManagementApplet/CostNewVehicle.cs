/*
 * Holds typed references to the server controls of a user control with a vehicle usage grid keyed
 * by a cost key column. It also holds vehicle, operator, quantity, rate, total cost and comment
 * boxes, charge and work range boxes, and budget containers. OnInit attaches Page_Load to Load.
 * ASP.NET fills each field from the child control with the same ID, so a rename must be matched in
 * both places.
 */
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
	public class CostNewVehicle : System.Web.UI.UserControl
	{
		protected EditBox editBoxOperator;
		protected EditBox editBoxQuantityUsed;
    protected EditBox editBoxComments;
    protected EditBox editboxChargeFrom;
    protected EditBox editboxChargeTo;
    protected Button buttonAddSelected;
    protected TextButton textButtonAddSelected;
    protected GroupBox groupCostType1;
    protected Grid gridVehicleUsage;
    protected GridColumn gcCostKey;
    protected EditBox ebVehicleID;
    protected EditBox ebRate;
    protected EditBox editboxWorkFrom;
    protected EditBox editboxWorkTo;
    protected EditBox editBoxTotalCost;
    protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
    protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
    protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
    protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
    protected GroupBox groupCostVeh2;
	  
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
			// base.OnInit raises the Init event; calling it after InitializeComponent keeps the
			// handler wiring in place before any Init subscriber runs.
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
