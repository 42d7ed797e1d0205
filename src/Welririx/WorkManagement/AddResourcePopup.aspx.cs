/*
 * Code-behind for a popup that declares a category drop-down with four items, a resource-type edit
 * box, three buttons and a navigation bar. The class adds no behaviour of its own: the load
 * handler is empty, and initialisation only wires that handler to the Load event. What the
 * controls show and do comes from the page markup and the base Page class.
 */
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

	public class AddResourcePopup : Page 
	{
		protected Welririx.UI.Web.Controls.DropDownBox ddbCategory;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem1;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem2;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem3;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem4;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.EditBox ebResourceType;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.Button button2;
	
		/// <summary>
		/// Empty, so a load or postback runs nothing beyond what the base class does.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load is attached before any later
		/// page phase can raise Load.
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
