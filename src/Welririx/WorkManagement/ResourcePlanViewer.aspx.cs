#region System Imports
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.WorkManagement.Business;
using Welririx.WorkManagement.Common;
using Welririx.UI.Web.Controls;
using System.Drawing.Drawing2D;
using Welririx.Core;
using Welririx.Search;
using Welririx.Common;
#endregion // System Imports

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Info viewer page for a resource plan.
	/// </summary>
	public class ResourcePlanViewer : Welririx.UI.Web.Controls.InfoViewerPage
	{
		/// <summary>
		/// Control fields are wired to the markup by matching control IDs; renaming a field without
		/// renaming its control leaves it null at run time.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.SearchRange srPlanDate;
		protected Welririx.UI.Web.Controls.EditBox ebActualCost;
		protected Welririx.UI.Web.Controls.EditBox ebPlannedCost;
		protected Welririx.UI.Web.Controls.EditBox ebCommittedDate;
		protected Welririx.UI.Web.Controls.EditBox ebPlanCode;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.TabPane TabPane1;
		protected Welririx.UI.Web.Controls.TabPage tpgActivities;
		protected Welririx.UI.Web.Controls.TabPage tpgInspections;
		protected Welririx.UI.Web.Controls.MenuCommand mcCommit;
		protected Welririx.UI.Web.Controls.Button button4;
		protected Welririx.UI.Web.Controls.Button button3;
	
		/// <summary>
		/// Empty handler: every value shown here is filled by the InfoViewerPage base class, not by
		/// this page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// page raises Load; attaching it later would mean Page_Load never runs.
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
		#endregion
	}
}
