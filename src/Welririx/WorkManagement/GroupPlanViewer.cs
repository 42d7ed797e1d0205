using Core = Welririx.Core;
using Reporting = Welririx.Reporting;
using Ext = Welririx.ExtensionMethods;
using UI = Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.ApplicationKernel.History;
using Welririx.Core.BLOB;

namespace Welririx.WorkManagement
{
	///<summary>
	///Child Page class for GroupPlanViewer(Standard).
	///</summary>
	public class GroupPlanViewer : Welririx.UI.Web.Controls.Page
	{

        /// <summary>
        /// Field names must match the control IDs in the .aspx markup for ASP.NET to bind them.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebGroupPlanCode;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        protected Welririx.UI.Web.Controls.EditBox ebPlannedCost;
        protected Welririx.UI.Web.Controls.EditBox ebActualCost;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.TabPane tpGroupPlan;
        protected Welririx.UI.Web.Controls.TabPage tpgPlans;
        protected Welririx.UI.Web.Controls.TabPage tpgResources;
        protected Welririx.UI.Web.Controls.TabPage tpgActivities;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.EditBox ebDateFrom;
        protected Welririx.UI.Web.Controls.EditBox ebDateTo;
        protected Welririx.UI.Web.Controls.TabPage tpgInspections;


        /// <summary>
        /// Page.Load event handler for GroupPlanViewer
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
		}
		/// <summary>
		/// OnInit Handler for ChildViewPage GroupPlanViewer.
		/// </summary>
		protected override void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the handlers are attached before the
			// page lifecycle continues.
			base.OnInit(e);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.Web.UI.WebControls.TextBox)this.ebDescription).TextChanged += new System.EventHandler(this.ebDescription_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }

		private void ebDescription_TextChanged(object sender, System.EventArgs e)
		{

		}

	}
}
