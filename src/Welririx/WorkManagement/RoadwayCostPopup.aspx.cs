using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Popup page declaring the subtotal edit boxes and grid. It adds no code-behind logic.
	/// </summary>
	public class RoadwayCostPopup : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebSubtotalType;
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
			// Page_Load is attached before base.OnInit, so any code added to it runs on every
			// load.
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
