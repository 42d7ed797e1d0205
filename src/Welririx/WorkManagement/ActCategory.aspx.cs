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
	/// Page for admin to manage data in Activity Category set of tables.
	/// </summary>
	public class ActCategory : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Protected fields named as in the page markup are bound to those server controls by
		/// ASP.NET when the page is built; renaming one here breaks that link.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.EditBox ebCatName;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.EditBox EditBox1;
		protected Welririx.UI.Web.Controls.Button button3;

		/// <summary>
		/// Left empty; the header title for this page is set in InitializeComponent instead, before
		/// Load runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		
		}
	
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			// InitializeComponent runs first so the Load handler is attached before base.OnInit
			// starts the page lifecycle.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle="ActivityCode : Activity Code Category";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
