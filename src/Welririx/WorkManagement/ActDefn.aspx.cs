/*
 * Code-behind for an ASP.NET page built on the Welririx page class. It holds protected references
 * to the tree, splitter, group boxes, buttons, menu commands and activity code edit box laid out
 * in the markup. It wires up Page_Load, whose only work is to set the header title.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Data.SqlClient;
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
	using Welririx.Common.P2KManagement;
	using Wm.Common;
	using Welririx.Common.P2KManagement.WM;
	using Wm.Common.WM;
	using Welririx.WorkManagement;
	
/// Summary description for ActDefn.
	public class ActDefn : Welririx.UI.Web.Controls.Page
	{
		#region Html_Generated_Code
		/// <summary>
		/// ASP.NET binds each protected field to the markup control with the same ID, so a field
		/// and its control must be renamed together.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button			button1;
		protected Welririx.UI.Web.Controls.Button			button2;

		protected Welririx.UI.Web.Controls.Tree					Tree1;
		protected Welririx.UI.Web.Controls.UserControlContainer	UserControlContainer1;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityCategory;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddCategory;
		protected Welririx.UI.Web.Controls.MenuCommand mcSaveCategory;
		protected Welririx.UI.Web.Controls.Splitter Splitter1;
		protected Welririx.UI.Web.Controls.GroupBox gbTree;
		protected Welririx.UI.Web.Controls.GroupBox gbInfoPanel;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
		#endregion
	public ActDefn()
		{
		}
		/// <summary>
		/// Runs on every request, postbacks included, because the title is set without an
		/// IsPostBack check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Assign the title of the page here
			this.HeaderTitle = "Work Order Creation";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Page_Load is attached during Init, so it is in place when the Load stage follows.
			base.OnInit(e);
		}
		
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
