using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for GroupPlanCreate.
	/// </summary>
	public class GroupPlanCreate : Page
	{
		#region Controls
		/// <summary>
		/// Control fields bound by name to the markup. They are never used in code here.
		/// </summary>
		protected EditBox ebGroupPlan;
		protected EditBox ebDescription;
		protected Button button1;
		protected Button button2;
		protected Button button3;
		protected GridColumn gcPlanCode;
		protected GridColumn gcDescription;
		protected GridColumn gcPlanDateFrom;
		protected GridColumn gcPlanDateTo;
		protected GridColumn gcPGKey;
		protected Grid gdPlans;
		protected NavigationBar NavigationBar1;
		#endregion

		/// <summary>
		/// Does nothing when the page loads.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so that the Load handler is attached
			// before the page's load phase.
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
		#endregion
	}
}
