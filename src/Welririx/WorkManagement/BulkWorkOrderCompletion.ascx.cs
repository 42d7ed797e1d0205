/*
 * Code-behind for a work order search user control, declaring its criteria fields (edit boxes,
 * date search ranges and drop-downs), the result grid and its columns, asset and map controls, and
 * a delete menu command. It holds no search or completion logic of its own: OnInit only attaches
 * empty handlers to Load and to the TextChanged events of ebActivity and ebProblem. The class can
 * be abstract because the class ASP.NET generates from the .ascx markup derives from it.
 */
namespace Welririx.WorkManagement
{
    using System;
    using Core;
    using Core.Business;
    using Core.Web;
    using Core.Web.DataBinding;
    using Core.Search;
    using UI.Web;
    using Core.AddressMaster;
    using System.Web.UI.WebControls;
    using Welririx.Core.ValidationTables;
	using UI.Web.Controls;

    /// <summary>
    ///		Summary description for BulkWorkOrderCompletion.
    /// </summary>
    public abstract class BulkWorkOrderCompletion : System.Web.UI.UserControl
    {
        /// <summary>
        /// ASP.NET binds each field to the markup control with a matching ID; a field whose control
        /// is absent from the markup stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.EditBox ebProject;
        protected Welririx.UI.Web.Controls.EditBox ebSubArea;
        protected Welririx.UI.Web.Controls.EditBox ebArea;
        protected Welririx.UI.Web.Controls.EditBox ebMap;
        protected Welririx.UI.Web.Controls.EditBox ebWONumber;
        protected Welririx.UI.Web.Controls.EditBox ebActivity;
        protected Welririx.UI.Web.Controls.EditBox ebProblem;
        protected Welririx.UI.Web.Controls.EditBox ebMaintType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebInitiatedby;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.SearchRange srScheduled;
        protected Welririx.UI.Web.Controls.SearchRange srStarted;
        protected Welririx.UI.Web.Controls.SearchRange srInitiated;
        protected Welririx.UI.Web.Controls.SearchRange srDue;
        /// <summary>
        /// Columns for the key, scheduled, started, due and completed dates, maintenance type,
        /// priority, problem, area and subarea, each reachable directly through its own field.
        /// </summary>
        protected Welririx.UI.Web.Controls.GridColumn gcWorkOrderKey;
        protected Welririx.UI.Web.Controls.GridColumn gcScheduledOn;
        protected Welririx.UI.Web.Controls.GridColumn gcStartedOn;
        protected Welririx.UI.Web.Controls.GridColumn gcDueOn;
        protected Welririx.UI.Web.Controls.GridColumn gcCompletedOn;
        protected Welririx.UI.Web.Controls.GridColumn gcMaintType;
        protected Welririx.UI.Web.Controls.GridColumn gcPriority;
        protected Welririx.UI.Web.Controls.GridColumn gcProblem;
        protected Welririx.UI.Web.Controls.GridColumn gcArea;
        protected Welririx.UI.Web.Controls.GridColumn gcSubArea;
        protected Welririx.UI.Web.Controls.AssetControl AssetControl1;
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
		protected UI.Web.Controls.Label lblAddress;
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.EditBox ebMilestone;
        protected Welririx.UI.Web.Controls.EditBox ebCrew;
        protected Welririx.UI.Web.Controls.EditBox ebReferenceNumber;
        protected Welririx.UI.Web.Controls.EditBox ebRequestNumber;
        protected Welririx.UI.Web.Controls.EditBox ebGroupProject;
        /// <summary>
        /// These drop-downs share name stems with fields above (Assigned, Initiated, Scheduled,
        /// Started, Due, Mobile), but this class sets up no link between them.
        /// </summary>
        protected Welririx.UI.Web.Controls.DropDownBox ddbAssigned;
        protected Welririx.UI.Web.Controls.DropDownBox ddbInitiated;
        protected Welririx.UI.Web.Controls.DropDownBox ddbScheduled;
        protected Welririx.UI.Web.Controls.DropDownBox ddbStarted;
        protected Welririx.UI.Web.Controls.DropDownBox ddbDue;
        protected Welririx.UI.Web.Controls.DropDownBox ddbMobile;
        protected Welririx.UI.Web.Controls.SearchRange srMobile;
        protected Welririx.UI.Web.Controls.EditBox ebEmployee;
        protected Welririx.UI.Web.Controls.GridMapCoordinatorControl GridMapCoordinatorControl1;
        /// <summary>
        /// No handler is attached to this command in this class.
        /// </summary>
        protected Welririx.UI.Web.Controls.MenuCommand mcDeleteWorkOrders;

        private void Page_Load(object sender, System.EventArgs e)
        {}

        /// <summary>
        /// InitializeComponent runs during Init, before the Load phase, so the Load and TextChanged
        /// subscriptions are in place for the request.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Needs ebActivity and ebProblem to be already assigned from the markup; if either control
        /// is missing, subscribing throws a NullReferenceException.
        /// </summary>
        private void InitializeComponent()
        {    
            this.ebActivity.TextChanged += new System.EventHandler(this.EditBox5_TextChanged);
            this.ebProblem.TextChanged += new System.EventHandler(this.EditBox8_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void DropDownBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {}

        private void Editbox17_TextChanged(object sender, System.EventArgs e)
        {}

        private void Editbox15_TextChanged(object sender, System.EventArgs e)
        {}

        /// <summary>
        /// Attached to ebActivity's TextChanged despite its name; the body is empty, so edits in
        /// that box trigger no work here.
        /// </summary>
        private void EditBox5_TextChanged(object sender, System.EventArgs e)
        {}

        /// <summary>
        /// Attached to ebProblem's TextChanged; like the ebActivity handler it does nothing.
        /// </summary>
        private void EditBox8_TextChanged(object sender, System.EventArgs e)
        {}
    }
}
