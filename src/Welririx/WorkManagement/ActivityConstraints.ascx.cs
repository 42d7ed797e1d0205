namespace Welririx.WorkManagement
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Security.Authentication;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Common;
	using Welririx.Common.Utility;
	using Welririx.Common.Exceptions;
	using WorkManagementApplet;
///
/// Summary description for ActivityConstraintsGrid.
///
	public abstract class ActivityConstraintsGrid : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GridColumn gdTaskKey;
		protected Welririx.UI.Web.Controls.Grid ActivityViewerWorkflowGrid;
		protected Welririx.UI.Web.Controls.GridColumn gcComments;
		
		/// <summary>
		/// Load handler is wired in InitializeComponent; the grid and its columns are bound by the
		/// control's markup, so nothing is set here.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// base class raises Init for this control.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.

		private void InitializeComponent()
		{
this.Load += new System.EventHandler(this.Page_Load);
		}
		
	}
}
