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
	/// Code-behind for the materials cost panel. Unlike the labor panel it declares only a
	/// charge-from box; any control added to the markup needs a matching protected field here to be
	/// reachable.
	/// </summary>
	public class CostNewMaterials : System.Web.UI.UserControl
	{
		protected EditBox editBoxExtraItemChargeFrom;
		protected EditBox editBoxExtraItemChargeTo;
		protected GridColumn gcCostKey;
		protected GroupBox groupCostMaterials1;
    protected GroupBox groupCostMaterials2;
		protected EditBox ebPartNumber;
		protected EditBox EBQuantityUsed;
		protected EditBox editBoxComments;
    protected EditBox ebRate;
		protected EditBox editboxChargeFrom;
		protected Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected Grid gridMaterialsUsage;
		protected Label lblSourceBudgetNum;
	  protected UserControlContainer uccSourceBudgetNum;
	  protected Label lblDestBudgetNum;
	  protected UserControlContainer uccDestBudgetNum;
		protected GridColumn gridColumn1;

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
			// Keep the call order: handlers are attached before the base initialisation runs.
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
