using System;
using System.Web;
using Welririx.UI.Web.Controls;
using Welririx.Common;
using Welririx.Common.DBServices;
using Welririx.ELog.Exceptions;
using Welririx.Common.Validation;
using Welririx.ObjectModel;
using Welririx.DBServices;
using Welririx.DBServices.Common;
using Welririx.DBServices.QueryBuilder;
using Welririx.Web.Session;
using Welririx.UI.Web.Controls.Tooltip;
using Welririx.UI.Web.Controls.Validation.Util;
using System.Web.UI;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Popup page for admin to manage data in Activity Category set of tables.
	/// </summary>
	public class ActCategoryPopup : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Each field name must match the ID of a control in the popup's markup, or it stays null
		/// at run time.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		/// <summary>
		/// Tree1 holds the activity group, type and category tree that the menu commands act on.
		/// </summary>
		protected Welririx.UI.Web.Controls.Tree Tree1;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityCategory;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddCategory;
		protected Welririx.UI.Web.Controls.MenuCommand mcSaveCategory;
		protected Welririx.UI.Web.Controls.Button btnClear;
		protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The title is set on every request, postbacks included, since this page sets nothing
			// in InitializeComponent.
			base.HeaderTitle = "WorkManagementApplet";
		}

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			// Base initialisation comes after InitializeComponent so Page_Load is already
			// subscribed when Load fires.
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
	}
}
