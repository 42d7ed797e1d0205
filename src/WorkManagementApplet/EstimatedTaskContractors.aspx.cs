using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace WorkManagementApplet
{
	/// <summary>
	/// User control for the contractors tab; SwapTabPaneRule loads it, and SetTabPermissions
	/// disables GridTaskContractor when the task is locked.
	/// </summary>
	public class EstimatedTaskContractors : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.Grid GridTaskContractor;
        protected GroupBox ContractorGroupBox;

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
			// InitializeComponent runs first so the Load handler is attached before the base
			// OnInit runs.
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
