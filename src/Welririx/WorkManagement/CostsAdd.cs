using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Exceptions;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Data;
using Welririx.UI.Web.Utils;
using Welririx.UI.DB;
using Welririx.UI.Security;
using System.Web.SessionState;
using Welririx.UI.Security.Admin;
using Welririx.UI.Security.FM;
using Welririx.UI.Application;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Host page for the cost panels. The cost type drop-down and the user control container
	/// determine which panel is shown.
	/// </summary>
	public class CostsAdd : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
    protected Welririx.UI.Web.Controls.Button button1;
    protected Welririx.UI.Web.Controls.Button button2;
    protected Welririx.UI.Web.Controls.Tree treeActivities;
    protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
    protected Welririx.UI.Web.Controls.DropDownBox DropDownBoxCostType;
		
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
			// Wiring happens before base.OnInit so the page ID and Load handler are set early.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "a";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
