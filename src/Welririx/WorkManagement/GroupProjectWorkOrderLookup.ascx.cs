/*
 * Declares the controls of a work order lookup form as protected fields: a result grid and its
 * columns, text boxes, search ranges, drop-downs, an asset control, a map coordinator and a delete
 * command. There is no search logic here. OnInit runs InitializeComponent, which attaches the
 * empty Page_Load to the Load event, and then calls the base OnInit.
 */
using System;
using Welririx.WorkManagement.DataAccess;
using Welririx.WorkManagement.DataContracts;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Logging;
using Welririx.Core.Utils;
using Welririx.Common.WorkManagement;
using Welririx.Common.WorkManagement.DataContracts;
using Welririx.Util.SystemParameters;
using Welririx.Util.SystemParameters.Service;
using Welririx.Util.SystemParameters.DataContracts;
using Welririx.AddressApplet;
using Welririx.Security.Authorization;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Data;
using Welririx.Localization;


namespace Welririx.WorkManagement
{
	/// <summary>
	/// The class is abstract and adds no logic, so it only provides the field declarations and the
	/// Load wiring to whatever inherits it.
	/// </summary>
	public abstract class GroupProjectWorkOrderLookup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Each field is expected to match the ID of a control in the form's markup, so renaming a
		/// field without its control breaks that match.
		/// </summary>
		protected Grid gdSearch;
		protected GridColumn gridColumn1;
		protected GridColumn gridColumn2;
		protected NavigationBar NavigationBar1;
		protected EditBox ebProject;
		protected EditBox ebArea;
		protected EditBox ebMap;
		protected EditBox ebWONumber;
		protected EditBox ebActivity;
		protected EditBox ebProblem;
		protected EditBox ebMaintType;
		protected EditBox ebPriority;
		protected EditBox ebCrew;
		protected EditBox ebInitiatedby;
		protected EditBox ebAssignedTo;
		protected EditBox ebCompletedBy;
		protected SearchRange srScheduled;
		protected SearchRange srStarted;
		protected SearchRange srCompleted;
		protected SearchRange srInitiated;
		protected SearchRange srDue;
		protected GridColumn gcWorkOrderKey;
		protected GridColumn gcScheduledOn;
		protected GridColumn gcStartedOn;
		protected GridColumn gcDueOn;
		protected GridColumn gcCompletedOn;
		protected GridColumn gcMaintType;
		protected GridColumn gcPriority;
		protected GridColumn gcProblem;
		protected GridColumn gcArea;
		protected GridColumn gcSubArea;
		protected AssetControl AssetControl1;		
		protected UserControlContainer UserControlContainer1;
		protected Label lblAddress;		
		protected SearchGridLayout SearchGridLayout1;
		protected Button button1;
		protected MenuCommand mcDeleteWorkOrders;
		protected GroupBox GroupBox1;
		protected EditBox ebReferenceNumber;
		protected EditBox ebSubArea; 
		protected EditBox ebRequestNumber;
		protected EditBox ebGroupProject;
		protected DropDownBox ddbAssigned;
		protected DropDownBox ddbInitiated;
		protected DropDownBox ddbScheduled;
		protected DropDownBox ddbStarted;
		protected DropDownBox ddbDue;
		protected DropDownBox ddbCompleted;
		protected GridMapCoordinatorControl GridMapCoordinatorControl1;
		protected EditBox ebMilestone;

		/// <summary>
		/// This handler does nothing, but it runs on every load because InitializeComponent
		/// attaches it during OnInit.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent has to run here, during Init and before the Load phase, or Page_Load
		/// would never be attached to the Load event.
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}
}
