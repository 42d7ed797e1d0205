/*
 * Declares the code-behind for a work order search user control. It holds protected fields for a
 * search grid and its columns, edit boxes, date search ranges, drop-down boxes, a map drawer, an
 * asset control and a grid/map coordinator. OnInit calls InitializeComponent, which attaches
 * Page_Load to the Load event, and then runs the base UserControl init. The class holds no search
 * logic of its own. Its fields receive control instances only when the markup declares controls
 * with matching IDs, and nothing in this class reads them.
 */
using System;
using System.Web.UI;
using Welririx.UI.Web.Controls;
using Welririx.Core;
namespace Welririx.WorkManagement
{
  /// <summary>
  /// Summary description for WorkOrderLookup.
  /// </summary>
  public abstract class WorkOrderLookup : System.Web.UI.UserControl
  {
    /// <summary>
    /// gdSearch and the grid columns below get their instances from the markup by matching ID. A
    /// field whose ID has no matching control is left null.
    /// </summary>
    protected Welririx.UI.Web.Controls.Grid gdSearch;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
    protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
    protected Welririx.UI.Web.Controls.EditBox ebProject;
    protected Welririx.UI.Web.Controls.EditBox ebArea;
    protected Welririx.UI.Web.Controls.EditBox ebMap;
    protected Welririx.UI.Web.Controls.EditBox ebProblem;
    protected Welririx.UI.Web.Controls.EditBox ebPriority;
    protected Welririx.UI.Web.Controls.EditBox ebInitiatedby;
    protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
    protected Welririx.UI.Web.Controls.EditBox ebCompletedBy;
    /// <summary>
    /// These SearchRange names line up with DropDownBox fields further down, such as srScheduled
    /// and ddbScheduled, but no code in this class links them.
    /// </summary>
    protected Welririx.UI.Web.Controls.SearchRange srScheduled;
    protected Welririx.UI.Web.Controls.SearchRange srStarted;
    protected Welririx.UI.Web.Controls.SearchRange srCompleted;
    protected Welririx.UI.Web.Controls.SearchRange srInitiated;
    protected Welririx.UI.Web.Controls.SearchRange srDue;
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
    protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
    protected Welririx.UI.Web.Controls.Label lblAddress;
    protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
    protected Welririx.UI.Web.Controls.Button button1;
    protected Welririx.UI.Web.Controls.MenuCommand mcDeleteWorkOrders;
    protected Welririx.UI.Web.Controls.EditBox ebMilestone;
    protected Welririx.UI.Web.Controls.MapDrawer MapDrawer1;
    protected Welririx.UI.Web.Controls.EditBox ebRequestNumber;
    /// <summary>
    /// ddbAssigned and the other DropDownBox fields are typed fields only; their choices are not
    /// set anywhere in this class.
    /// </summary>
    protected Welririx.UI.Web.Controls.DropDownBox ddbAssigned;
    protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
    protected Welririx.UI.Web.Controls.EditBox ebWONumber;
    protected Welririx.UI.Web.Controls.EditBox ebCrew;
    protected Welririx.UI.Web.Controls.EditBox ebActivity;
    protected Welririx.UI.Web.Controls.EditBox ebMaintType;
    protected Welririx.UI.Web.Controls.AssetControl AssetControl1;
    protected Welririx.UI.Web.Controls.DropDownBox ddbInitiated;
    protected Welririx.UI.Web.Controls.EditBox ebGroupProject;
    protected Welririx.UI.Web.Controls.DropDownBox ddbScheduled;
    protected Welririx.UI.Web.Controls.DropDownBox ddbStarted;
    protected Welririx.UI.Web.Controls.DropDownBox ddbDue;
    protected Welririx.UI.Web.Controls.DropDownBox ddbCompleted;
    protected Welririx.UI.Web.Controls.EditBox ebSubArea;
    protected Welririx.UI.Web.Controls.EditBox ebReferenceNumber;
    protected Welririx.UI.Web.Controls.GridColumn gcAssetFrom;
    protected Welririx.UI.Web.Controls.GridColumn gcAssetTo;
    protected Welririx.UI.Web.Controls.GridMapCoordinatorControl GridMapCoordinatorControl1;

  		private void Page_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler is attached during
		/// Init, ahead of the Load event that follows Init in the page lifecycle.
		/// </summary>
		override protected void OnInit(EventArgs e)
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
  }
}
