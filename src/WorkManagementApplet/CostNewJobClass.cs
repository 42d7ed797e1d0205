using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;

namespace WorkManagementApplet
{
	/// <summary>
	/// Code-behind for the job class cost panel. Each protected field must match a control ID in
	/// the markup, including the odd casing of Editbox1 and GroupBoxJobClass1.
	/// </summary>
	public class CostNewJobClass : System.Web.UI.UserControl
	{
		protected EditBox editboxJobClassification;
		protected EditBox editboxPayType;
		protected EditBox editboxHoursWorked;
		protected EditBox editboxComments;
		protected GroupBox GroupBoxJobClass1;
		protected Grid gridJobClassUsage;
		protected EditBox Editbox1;
		protected EditBox editBoxExtraItemChargeFrom;
		protected EditBox editBoxExtraItemChargeTo;
		protected Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
		protected EditBox editboxChargeFrom;
		protected EditBox editboxChargeTo;
    protected EditBox ebRate;
		protected EditBox editboxWorkFrom;
		protected EditBox editboxWorkTo;
		protected Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
    protected GroupBox GroupBoxJobClass2;
		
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
			// Handlers are wired first, then base.OnInit continues the normal control
			// initialisation.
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
