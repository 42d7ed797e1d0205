/*
 * Declares the server controls of a work order cost search form as protected fields, which ASP.NET
 * fills from markup controls with matching IDs: date search ranges with drop-down boxes, edit
 * boxes for numbers, people, location and classification criteria, an asset control, a subtotal
 * drop-down and a navigation bar. Its only wiring is in OnInit, where InitializeComponent attaches
 * the Load handler and three TextChanged handlers before base initialization. All four handlers
 * have empty bodies, so the class holds the controls without acting on their values.
 */
using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.CRM;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace WorkManagementApplet
{
	/// <summary>
	/// Summary description for WorkOrderCostViewer_Search.
	/// </summary>
	public partial class WorkOrderCostViewer_Search : UserControl
	{
		protected Welririx.UI.Web.Controls.DropDownBox ddbSubtotalOn;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;

		#region fields

		/// <summary>
		/// Each search range except srCharged is declared next to a drop-down box of the same stem.
		/// </summary>
		protected SearchRange srCharged;
		protected SearchRange srCompleted;
		protected DropDownBox ddbCompleted;
		protected SearchRange srDue;
		protected DropDownBox ddbDue;
		protected SearchRange srStarted;
		protected DropDownBox ddbStarted;
		protected SearchRange srScheduled;
		protected DropDownBox ddbScheduled;
		protected SearchRange srInitiated;
		protected DropDownBox ddbInitiated;
		protected Welririx.UI.Web.Controls.DropDownBox ddbAssigned;
		protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
		protected Welririx.UI.Web.Controls.Label lblAddress;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		/// <summary>
		/// These edit boxes and SearchEdit_AssetControl1 share the SearchEdit_ prefix; three of
		/// them get TextChanged handlers in InitializeComponent.
		/// </summary>
		protected EditBox SearchEdit_ebMilestone;
		protected EditBox SearchEdit_ebActivity;
		protected EditBox SearchEdit_ebWONumber;
		protected EditBox SearchEdit_ebInitiatedby;
		protected EditBox SearchEdit_ebAssignedTo;
		
		protected EditBox SearchEdit_ebGroupProject;
		protected EditBox SearchEdit_ebMap;
		protected EditBox SearchEdit_ebSubArea;
		protected EditBox SearchEdit_ebArea;
		
		protected EditBox SearchEdit_ebReferenceNumber;

		protected EditBox SearchEdit_ebProject;
		protected EditBox SearchEdit_ebCrew;
		protected EditBox SearchEdit_ebPriority;
		protected EditBox SearchEdit_ebProblem;
		protected EditBox SearchEdit_ebMaintType;
		protected EditBox SearchEdit_ebCompletedBy;
		protected Welririx.UI.Web.Controls.Button button1;

		protected AssetControl SearchEdit_AssetControl1;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected GroupBox GroupBox1;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the handlers are attached before Load
		/// fires; the three edit box fields it subscribes to must already be set here.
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.SearchEdit_ebMaintType.TextChanged += new System.EventHandler(this.ebMaintType_TextChanged);
			this.SearchEdit_ebGroupProject.TextChanged += new System.EventHandler(this.SearchEdit_ebGroupProject_TextChanged);
			this.SearchEdit_ebCompletedBy.TextChanged += new System.EventHandler(this.ebCompletedBy_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// The three TextChanged handlers are empty, so editing these boxes triggers no work in
		/// this class.
		/// </summary>
		private void ebMaintType_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void ebCompletedBy_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void SearchEdit_ebGroupProject_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
