namespace Welririx.WorkManagement
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Planning;
	using Welririx.Core;
	using Welririx.Security;
	using Welririx.Core.Business;
	using Welririx.Configuration;
	using Welririx.Configuration.OfflineApplicationObjects;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Core.Utilities;
	using Welririx.UI.Web.Resources;
	using Welririx.UI.Skins;
	using Welririx.UI.Web.Data;

	/// <summary>
	/// Code-behind for duplicating a plan. The code, description and date range controls are
	/// declared but not handled here.
	/// </summary>
	public class DuplicatePlan : Page 
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.SearchRange srPlanDate;
		protected Welririx.UI.Web.Controls.EditBox ebPlanCode;
		protected Welririx.UI.Web.Controls.GroupArea GroupArea1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The handler wiring in InitializeComponent has to precede base.OnInit.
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
