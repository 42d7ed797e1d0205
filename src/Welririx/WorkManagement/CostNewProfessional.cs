using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;
using Welririx.UI.DB;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Abstract code-behind for the contractor cost panel. ASP.NET generates a concrete class from
	/// the markup that inherits this one, so it is never instantiated directly.
	/// </summary>
	public abstract class CostNewProfessional : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected EditBox editboxUsage;
		protected Grid gridProfessionalUsage;
		protected GroupBox GroupBoxProfessional1;
		protected GroupBox GroupBoxProfessional2;
		protected EditBox editboxComments;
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
		protected EditBox editboxContractor;
	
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
			// Handlers are attached first, then base.OnInit runs the standard initialisation.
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
