/*
 * Holds typed references to the server controls of a user control with two usage areas, one with
 * an activity tree and a usage grid and one with a second usage grid. It also holds operator,
 * type, quantity, rate and comment boxes, charge and work range boxes, and source and destination
 * budget containers. OnInit attaches Page_Load to Load, and ASP.NET fills each field from the
 * child control with the same ID.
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
	public class CostNewFleetEquipmentType : System.Web.UI.UserControl
	{
		protected Tree treePlantEqTypeActivities;
		protected EditBox editBoxOperator;
		protected EditBox editBoxEquipmentType;
		protected EditBox editBoxQuantityUsed;
		protected EditBox editBoxComments;
		protected Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		/// <summary>
		/// This control carries three charge-from and charge-to pairs, prefixed editBoxPlantEqType,
		/// editBoxExtraItem and editbox. Field names are case sensitive and each pair binds to its
		/// own control ID, so keep the exact casing when referring to them.
		/// </summary>
		protected EditBox editBoxPlantEqTypeChargeFrom;
		protected EditBox editBoxPlantEqTypeChargeTo;
		protected GroupBox groupCostPlantEqType1;
		protected Grid gridPlantEqTypeUsage;
		protected GroupBox groupCostFleetEqType1;
		protected Grid gridFleetEqTypeUsage;
		protected GroupBox groupCostFleetEqType2;
		protected EditBox editBoxExtraItemChargeFrom;
		protected EditBox editBoxExtraItemChargeTo;
		protected EditBox editboxChargeFrom;
		protected EditBox editboxChargeTo;
		protected GridColumn gcEquipmentType;
		protected GridColumn gcOperator;
		protected EditBox ebRate;
		protected EditBox editboxWorkFrom;
		protected EditBox editboxWorkTo;
		protected Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
    protected GroupBox groupCostPlantEqType2;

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
