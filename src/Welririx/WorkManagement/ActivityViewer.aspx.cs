/*
 * Code-behind for a web page that shows activity information. It declares control fields that
 * match the page markup and attaches Page_Load to the Load event while the page initializes. The
 * header title is set twice: to "Activity Type" during Init, then to "Activity InfoViewer" on
 * Load.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	public class ActivityViewer : Welririx.UI.Web.Controls.InfoViewerPage
	{
		/// <summary>
		/// These fields are protected so the page built from the markup can bind its controls to
		/// them by matching ID.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
		protected Welririx.UI.Web.Controls.GroupBox gbCreateActivityDefinition;
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.TabPane tpnActivityInfo;
		protected Welririx.UI.Web.Controls.TabPage tpgCosts_Labor;
		protected Welririx.UI.Web.Controls.TabPage tpgCosts_Contractor;
		protected Welririx.UI.Web.Controls.TabPage tpgCosts_ExtraItem;
		protected Welririx.UI.Web.Controls.TabPage tpgCosts_Tool;
		protected Welririx.UI.Web.Controls.EditBox ebDetailPage;
		protected Welririx.UI.Web.Controls.TabPage tpgWorkFlowItems;
		protected Welririx.UI.Web.Controls.TabPage tpgSOP;
		protected Welririx.UI.Web.Controls.TabPage tpgDetails;
		protected Welririx.UI.Web.Controls.TabPage tpgStatusChecks;
		protected Welririx.UI.Web.Controls.TabPage tpgMilestones;
		protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Load runs after Init, so this assignment comes after the "Activity Type" set in
			// InitializeComponent.
			base.HeaderTitle = "Activity InfoViewer";
		}

		/// <summary>
		/// InitializeComponent must run here, or Page_Load is never attached and the Load-time
		/// title is never set.
		/// </summary>
		protected override void OnInit(System.EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "Activity Type";
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
