using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;


namespace Welririx.WorkManagement
{
	/// <summary>
	/// WorkOrderCostViewer Page
	/// </summary>
	public class WorkOrderCostLookup : Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		/// <summary>
		/// The tab pane and pages are reached by their IDs, so renaming them in markup must match
		/// these fields.
		/// </summary>
		protected Welririx.UI.Web.Controls.TabPane tpViewer;
		protected Welririx.UI.Web.Controls.TabPage tpSearch;
		protected Welririx.UI.Web.Controls.Button button4;
		protected Welririx.UI.Web.Controls.TabPage tpList;
    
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
			// The Load handler is attached before base.OnInit so that it runs for this request.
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
