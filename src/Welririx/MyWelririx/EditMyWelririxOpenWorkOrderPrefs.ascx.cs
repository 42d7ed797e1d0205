using System;
using System.Web.UI;
using Welririx.UI.Web.Controls;

namespace Welririx.MyWelririx
{
	/// <summary>
	/// Code-behind for the open work orders preference form. The fields match the control IDs that
	/// the preference applet looks up by name.
	/// </summary>
	public abstract class EditMyWelririxOpenWorkOrderPrefs : UserControl
	{
		protected EditBox eb_DashboardTitle;
		protected ColorSelector BkColor;
		protected Label BkColorLabel;
		protected EditBox eb_DashboardRefresh;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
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
	}
}
