/*
 * Code-behind for a standard work order lookup user control: it declares protected fields for its
 * grid, edit boxes, columns, map and layout controls, and wires an empty Page_Load handler during
 * initialization. It has no lookup logic of its own. Because the class is abstract, only a derived
 * class, such as the one ASP.NET builds from the markup, is instantiated.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using System.Resources;

namespace Welririx.WorkManagement
{
    public abstract class StandardWorkOrderLookup : System.Web.UI.UserControl
    {
        #region Controls Defined

        /// <summary>
        /// Each field is filled at run time by the markup control with the same ID; a field with no
        /// matching control stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.EditBox ebProject;
        protected Welririx.UI.Web.Controls.EditBox ebProblem;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebInitiatedby;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebCompletedBy;
        protected Welririx.UI.Web.Controls.GridColumn gcMaintType;
        protected Welririx.UI.Web.Controls.GridColumn gcPriority;
        protected Welririx.UI.Web.Controls.GridColumn gcProblem;
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
        protected Welririx.UI.Web.Controls.Label lblAddress;
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;        
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.MenuCommand mcDeleteWorkOrders;
        protected Welririx.UI.Web.Controls.EditBox ebMilestone;
        protected Welririx.UI.Web.Controls.MapDrawer MapDrawer1;
        protected Welririx.UI.Web.Controls.EditBox ebRequestNumber;
        protected Welririx.UI.Web.Controls.DropDownBox ddbAssigned;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.EditBox ebWONumber;
        protected Welririx.UI.Web.Controls.EditBox ebCrew;
        protected Welririx.UI.Web.Controls.EditBox ebActivity;
        protected Welririx.UI.Web.Controls.EditBox ebMaintType;
        protected Welririx.UI.Web.Controls.AssetControl AssetControl1;
        protected Welririx.UI.Web.Controls.EditBox ebReferenceNumber;
        protected Welririx.UI.Web.Controls.GridColumn gcAssetFrom;
        protected Welririx.UI.Web.Controls.GridColumn gcAssetTo;
        protected Welririx.UI.Web.Controls.GridMapCoordinatorControl GridMapCoordinatorControl1;
        #endregion

        #region Event Handlers Section

        /// <summary>
        /// Empty, so loading the control runs no code of its own.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {

        }

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so that Page_Load is attached before the
            // Load event is raised.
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
        #endregion Event Handlers Section
    }
}
