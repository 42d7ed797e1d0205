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
	/// Code-behind for the add inspection popup. It has no page logic and only declares the
	/// controls from the markup.
	/// </summary>
	public class AddInspectionPopup : Page 
	{
		protected Welririx.UI.Web.Controls.EditBox ebAssetType;
		protected Welririx.UI.Web.Controls.EditBox ebInspectionType;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.DropDownBox ddbCategory;
		

	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load handler is attached before
		/// the page raises Load.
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
