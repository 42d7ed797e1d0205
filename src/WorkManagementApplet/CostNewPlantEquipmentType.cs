/*
 * Holds typed references to the server controls of a user control with a usage grid that has cost
 * key and equipment type columns. It also holds operator, equipment type, quantity, rate and
 * comment boxes, charge and work range boxes, and source and destination budget containers. OnInit
 * attaches Page_Load to Load. ASP.NET binds each protected field to the child control with the
 * same ID.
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
  public class CostNewPlantEquipmentType : System.Web.UI.UserControl
	{
		protected EditBox editBoxOperator;
		protected EditBox editBoxEquipmentType;
		protected EditBox editBoxQuantityUsed;
        protected EditBox editBoxComments;
        protected Button buttonAddSelected;
        protected TextButton textButtonAddSelected;
        protected EditBox editboxChargeFrom;
        protected EditBox editboxChargeTo;
        protected GroupBox groupCostPlantEqType1;
        protected Grid gridPlantEqTypeUsage;
        protected GridColumn gcCostKey;
        protected GridColumn gcEquipmentType;
        protected EditBox ebRate;
        protected EditBox editboxWorkFrom;
        protected EditBox editboxWorkTo;
        protected Label lblSourceBudgetNum;
        protected UserControlContainer uccSourceBudgetNum;
        protected Label lblDestBudgetNum;
        protected UserControlContainer uccDestBudgetNum;
    protected GroupBox groupCostPlantEqType2;

		/// <summary>
		/// Called on every request, postbacks included, because InitializeComponent attaches it to
		/// Load during OnInit.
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
