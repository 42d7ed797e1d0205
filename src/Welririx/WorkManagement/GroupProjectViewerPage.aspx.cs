using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.Logging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.State;

using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for GroupProjectViewerPage.
	/// </summary>
	public class GroupProjectViewerPage : InfoViewerPage
	{
    	protected Welririx.UI.Web.Controls.EditBox EditBox2;
		protected Welririx.UI.Web.Controls.EditBox ebProjectDescription;
		protected Welririx.UI.Web.Controls.TabPane tpGroupProject;
		protected Welririx.UI.Web.Controls.TabPage tpgUsage;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		/// <summary>
		/// Empty handler; the page's behaviour comes from the applet named in InitializeComponent.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			#region Designer generated code

			InitializeComponent();

			#endregion

			// InitializeComponent must run before base.OnInit so that the Applet name is set when
			// the base class loads it.
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support -  do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			//
			// Ensure the right Applet get's loaded for this page.
			//
			this.Applet = "GroupProjectViewerApplet";
			//
			// Ensure the page load methods are called.
			//
			this.Load += new System.EventHandler(this.Page_Load);      
		}
	}
}
