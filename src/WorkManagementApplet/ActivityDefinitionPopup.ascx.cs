namespace WorkManagementApplet
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Common.Utility;
	using Welririx.Security.Authentication;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Common;
	using Welririx.Common.Exceptions;
	
/// Summary description for ActivityDefinitionPopup.
	public abstract class ActivityDefinitionPopup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Field names must match control IDs in the control's markup for ASP.NET to assign them.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.EditBox ebActivityDefinition;
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
		protected Welririx.UI.Web.Controls.Tree Tree1;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		/// <summary>
		/// InitializeComponent first so Load is subscribed before base initialisation completes.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.

		private void InitializeComponent()
		{
this.Load += new System.EventHandler(this.Page_Load);
		}
		
	}
}
