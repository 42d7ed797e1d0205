/*
 * Code-behind for the page whose URL ActivityDefnPopupApplet builds in its PageUrl property. It
 * declares the tree, activity code edit box, clear button, menu commands and navigation controls
 * from the markup, and sets the header title on load.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Common.Utility;
	using Welririx.Security.Authentication;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Common;
	using Welririx.Common.P2KManagement.WM;
	using Wm.Common.WM;
	using Welririx.WorkManagement;
	
	public class ActivityDefinitionPopup : Welririx.UI.Web.Controls.Page
	{
		#region Html_Generated_Code
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button			button1;
		protected Welririx.UI.Web.Controls.Button			button2;

		protected Welririx.UI.Web.Controls.Tree					Tree1;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
		/// <summary>
		/// Field names must match control IDs in the markup, since ASP.NET binds them by ID; the
		/// applet also reads and writes ebActivityCode by that name.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityCategory;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddCategory;
		protected Welririx.UI.Web.Controls.MenuCommand mcSaveCategory;
		protected Welririx.UI.Web.Controls.Button btnClear;
		protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
		#endregion
		#region Constructors
	public ActivityDefinitionPopup()
		{
		}
		#endregion
		/// <summary>
		/// Sets the title on every request, postbacks included.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Assign the title of the page here
			this.HeaderTitle = "Activity Definition Popup";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Page_Load is hooked up during Init so it runs at the Load stage.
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
