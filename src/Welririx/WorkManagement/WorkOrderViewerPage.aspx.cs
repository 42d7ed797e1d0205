using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Search;
using Welririx.UI.Web.Layout;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.RoadWaySketch;
using Welririx.WorkManagement.Consts;


namespace Welririx.WorkManagement
{
	/// <summary>
	///		Summary description for WorkOrderViewerPage.
	/// </summary>
    public abstract class WorkOrderViewerPage : System.Web.UI.UserControl
	{
		/// <summary>
		/// Field names must match control IDs in the markup for the page to bind them.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPlannedQty;
		protected Welririx.UI.Web.Controls.EditBox ebProductionUOM;
		protected Welririx.UI.Web.Controls.EditBox ebWorkOrderNumber;
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.EditBox EditBox2;
		protected Welririx.UI.Web.Controls.EditBox ebMilestone;
		protected Welririx.UI.Web.Controls.EditBox EditBox3;
		protected Welririx.UI.Web.Controls.AssetControl AssetControl1;
		protected Welririx.UI.Web.Controls.Button btnInfo;
		protected Welririx.UI.Web.Controls.TabPane tpnWorkOrderInfo;
		protected Welririx.UI.Web.Controls.Label lblMobileInfo;

		private void Page_Load(object sender, System.EventArgs e)
		{ }

		#region Web Form Designer generated code
		/// <summary>
		/// Wires Page_Load ahead of the base initialization.
		/// </summary>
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
