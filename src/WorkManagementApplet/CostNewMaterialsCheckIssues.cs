/*
 * Holds typed references to the server controls of a user control with a materials usage grid that
 * has location and part columns. It also holds part, stock area, quantity, unit, date, employee
 * and transaction boxes, rate and charge boxes, and budget boxes and containers. OnInit attaches
 * Page_Load to Load. ASP.NET fills each field from the child control whose ID equals the field
 * name.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;
using Welririx.UI.DB;
using Metaframe.Data;

namespace WorkManagementApplet
{
	public class CostNewMaterialsCheckIssues : System.Web.UI.UserControl
	{
		protected Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected EditBox ebEmployee;
		protected EditBox ebRecEmployee;
	  protected EditBox ebDate;
		protected EditBox ebQuantity;
		protected EditBox ebUnitOfIssue;
		protected EditBox ebTransactionLocation;
		/// <summary>
		/// Budget numbers appear twice: as the ebSourceBudgetNo and ebDestBudgetNo edit boxes, and
		/// as the lbl and ucc budget pairs below. Each field binds to a different control ID.
		/// </summary>
		protected EditBox ebSourceBudgetNo;
		protected EditBox ebDestBudgetNo;
		protected EditBox ebResTransNumber;
		protected GroupBox gbAdditionalInfo;
		protected EditBox ebStockArea;
		protected EditBox ebPartNumber;
		protected EditBox ebPartDescription;
		protected EditBox editBoxComments;
		protected EditBox ebLocationName;
		protected GroupBox groupCostMaterials1;
		protected Grid gridMaterialsUsage;
		protected EditBox ebRate;
		protected EditBox editboxChargeFrom;
		protected GridColumn gcLocation;

		protected GridColumn gcPart;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
    protected GroupBox groupCostMaterials2;
	  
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
