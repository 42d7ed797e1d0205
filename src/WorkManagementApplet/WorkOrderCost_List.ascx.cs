using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.CRM;
using Welririx.WorkManagement;

namespace WorkManagementApplet
{
	/// <summary>
	///		Summary description for WorkOrderCostViewer_List.
	/// </summary>
	public partial class WorkOrderCostViewer_List : System.Web.UI.UserControl
	{
		/// <summary>
		/// Must match the grid's ID in the markup, or this field stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		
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
			// The Load handler is wired before the base initializes the control.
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
