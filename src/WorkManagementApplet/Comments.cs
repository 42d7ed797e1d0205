/*
 * Declares a user control that holds an HTML comments control inside a group box. OnInit attaches
 * an empty Page_Load handler before calling the base initialization, so the page itself adds no
 * loading behavior.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.WorkManagement;

namespace WorkManagementApplet
{
	public abstract class Comments : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
		
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
