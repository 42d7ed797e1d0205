using System;
using Welririx.CRM;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;


namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for WorkOrderCostPopup.
	/// </summary>
	public class WorkOrderCostPopup : Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebSubtotalType;
		/// <summary>
		/// gdSubGrid, ebSubtotalType and ebSubtotal must keep these IDs, because the popup applet
		/// looks them up by name and skips any it cannot find.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdSubGrid;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.EditBox ebSubtotal;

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
			// InitializeComponent runs first so Page_Load is wired before the base raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
