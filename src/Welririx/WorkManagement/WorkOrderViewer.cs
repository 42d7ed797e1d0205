using System;

using Welririx.Core;
using Welririx.DocTrack;
using Welririx.Reports;
using Welririx.AssetManagement;
using Welririx.StatusChecks;
using Welririx.UI.Web.Controls;
using Welririx.Util;
using Welririx.Property;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Info viewer page for a single work order; the controls are declared for the page markup.
	/// </summary>
	public class WorkOrderViewer : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
		protected Welririx.UI.Web.Controls.TabPage tpgLog;
		protected Welririx.UI.Web.Controls.TabPage tpgStatusChecks;
		protected Welririx.UI.Web.Controls.TabPage tpgLinkedActivities;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.UserControlContainer uccViewer;
		protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.HeaderTitle = "Work Order InfoViewer";
		}

		/// <summary>
		/// InitializeComponent hooks Page_Load, and it must run before base.OnInit so the handler
		/// is in place when the page lifecycle raises Load.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
