using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for Create.
	/// </summary>
	public class PostCreateStandardWorkOrder : Welririx.UI.Web.Controls.Page
	{
		protected NavigationBar NavigationBar1;
		protected SubProcessBox SummarySubProcessBox;
		protected Welririx.UI.Web.Controls.Label lblStandardWorkOrderName;
		protected Welririx.UI.Web.Controls.Label llblNewBlankSWO;
		protected Welririx.UI.Web.Controls.Label lblNewBlankSWOwithSameInformation;
		protected TextTemplate Texttemplate3;
		protected TextTemplate TextTemplate1;
		protected TextTemplate TextTemplate2;
		protected Welririx.UI.Web.Controls.Button button1;
		protected GroupBox GroupBox1;

		private void Page_Load(object sender, EventArgs e)
		{
		}

		#region Web Form Designer generated code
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
			this.ID = "CreateStandardWorkOrder";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
