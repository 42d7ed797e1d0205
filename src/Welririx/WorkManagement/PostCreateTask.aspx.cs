/*
 * Shows a confirmation page after task creation, displaying the message passed in the request's
 * query string.
 */
using System;
using System.Web;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using static Welririx.UI.Web.Controls.EditBox;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Confirmation page shown after a task has been created.
	/// </summary>
	public class PostCreateTask : Page
    {
		protected NavigationBar NavigationBar1;
		protected Label Label1;
		protected Label lbMessage;
		protected Welririx.UI.Web.Controls.SubProcessBox SummarySubProcessBox;
		protected Label lbTaskID;
		protected Label lbCreateNewTaskMessage;
		protected Label lbMessage2;
		protected GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Msg comes straight from the request, so it is HTML-encoded to show any markup as
			// plain text.
			lbMessage.Text = HttpUtility.HtmlEncode(Request.QueryString["Msg"]);			

		}

		protected override void OnInit(EventArgs e)
		{
			// Sets the page ID and Load handler before base initialization runs.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.ID = "PostCreateTask";
			this.Load += new System.EventHandler(this.Page_Load);
		}
    }
}
