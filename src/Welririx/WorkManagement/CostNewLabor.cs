/*
 * Holds typed references to the server controls of a user control (edit boxes, group boxes, a
 * usage grid with a key column, add buttons and budget-number labels and containers) and attaches
 * Page_Load to the Load event during OnInit. ASP.NET fills each protected field from the child
 * control whose ID matches the field name, so renaming a field without its control leaves the
 * field null.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;

namespace Welririx.WorkManagement
{
	public class CostNewLabor : System.Web.UI.UserControl
	{
		protected EditBox editboxEmployee;
	protected EditBox editboxJobClassification;
    protected EditBox editboxPayType;
		protected EditBox editboxHoursWorked;
		protected GroupBox GroupBoxLabor1;
    protected GroupBox GroupBoxLabor2;
		protected Grid gridLaborUsage;
		protected EditBox editBoxExtraItemChargeFrom;
		protected EditBox editBoxExtraItemChargeTo;
		protected Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected EditBox editboxChargeFrom;
		protected EditBox editboxChargeTo;
		protected GridColumn gcCostKey;
    protected EditBox ebRate;
		protected EditBox editboxWorkFrom;
		protected EditBox editboxWorkTo;
		protected Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
		protected EditBox editboxComments;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			//CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, which raises the Init event, so the
			// Load handler is already attached when other Init listeners run.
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
