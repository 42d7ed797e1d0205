/*
 * Shows a confirmation page after a work order is submitted; on load it sets the page header to a
 * localized title.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using static Welririx.UI.Web.Controls.EditBox;
using Welririx.Resources;


namespace Welririx.WorkManagement
{
	/// <summary>
	/// Confirmation page shown after a work order has been submitted.
	/// </summary>
	public class PostSubmitWO : Page
    {
		protected NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.SubProcessBox SummarySubProcessBox;
		protected Label lbWorkOrderNo;
		protected Label lbWOwithNewActivityMessage;
		protected Label lbWOwithSameActivityMessage;
		protected Welririx.UI.Web.Controls.TextTemplate Texttemplate3;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate2;
		protected Welririx.UI.Web.Controls.Button button1;
		protected GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The title is the localized CreateWorkOrder string tied to CreateWorkOrderApplet, so
			// this page uses that applet's heading text.
			this.HeaderTitle=ServerApplication.Strings.LoadLocalString("CreateWorkOrder",typeof(CreateWorkOrderApplet));

		}
		
		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit so the Load handler that sets the title
			// is attached.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.ID = "PostSubmitWO";
			this.Load += new System.EventHandler(this.Page_Load);
		}
    }
}
