using Core = Welririx.Core;
using Reporting = Welririx.Reporting;
using Ext = Welririx.ExtensionMethods;
using Meta = Welririx.Meta;
using UI = Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.ApplicationKernel.History;
using Welririx.Core.BLOB;

namespace Welririx.WorkManagement
{
	///<summary>
	///Child Lookup class for GroupPlanLookup (see GroupPlanLookupApplet).
	///</summary>
	public class GroupPlanLookup : System.Web.UI.UserControl
    {
        /// <summary>
        /// Field names must match the control IDs in the .ascx markup so ASP.NET can bind them;
        /// gdSearch is read by name in the applet.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebPlanGroupCode;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;

        /// <summary>
        /// Page.Load event handler for GroupPlanLookup
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// OnInit Handler for LookupPage GroupPlanLookup.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so the Load handler is attached before
            // the page lifecycle continues.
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
