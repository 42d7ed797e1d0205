/*
 * Declares the controls of a search form as protected fields bound by ID from the markup, among
 * them search ranges, drop-down boxes and edit boxes. InitializeComponent is called from OnInit
 * before the base OnInit. It casts two edit boxes to TextBox to subscribe their TextChanged events
 * and hooks Page_Load to Load. The handlers and Page_Load all have empty bodies, so the control
 * itself changes no state.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Layout;
using Welririx.UI.Web.Util;
using Welririx.UI.Search;

namespace WorkManagementApplet
{
	/// <summary>
	/// Summary description for InspectionCostViewer_Search.
	/// </summary>
	public class InspectionCostViewer_Search : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupArea GroupArea1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.SearchRange srCompleted;
		protected Welririx.UI.Web.Controls.SearchRange srStarted;
		protected Welririx.UI.Web.Controls.SearchRange srScheduled;
		protected Welririx.UI.Web.Controls.DropDownBox ddbCompleted;
		protected Welririx.UI.Web.Controls.DropDownBox ddbStarted;
		protected Welririx.UI.Web.Controls.DropDownBox ddbScheduled;
		protected Welririx.UI.Web.Controls.DropDownBox ddbAssigned;
		protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
		protected Welririx.UI.Web.Controls.Label lblAddress;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebInspectionNum;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebMap;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebSubArea;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebArea;
		protected Welririx.UI.Web.Controls.AssetControl SearchEdit_AssetControl1;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebInspectionGroupProject;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebResponsibililty;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox SearchEdit_ebCompletedBy;
		protected Welririx.UI.Web.Controls.DropDownBox ddbSubtotalOn;
		protected Welririx.UI.Web.Controls.SearchRange srCharged;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// The event wiring must happen before base.OnInit so the handlers are in place for the
		/// later Load and postback change events.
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
			((System.Web.UI.WebControls.TextBox)(this.SearchEdit_ebInspectionNum)).TextChanged += new System.EventHandler(this.SearchEdit_ebInspectionNum_TextChanged);
			((System.Web.UI.WebControls.TextBox)(this.SearchEdit_ebAssignedTo)).TextChanged += new System.EventHandler(this.ebAssignedTo_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void EditBox6_TextChanged(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Attached in InitializeComponent to SearchEdit_ebAssignedTo, not to a field named
		/// ebAssignedTo; its body is empty, so a changed value on postback triggers no action here.
		/// </summary>
		private void ebAssignedTo_TextChanged(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Attached to the TextChanged event of SearchEdit_ebInspectionNum; its body is also empty.
		/// </summary>
		private void SearchEdit_ebInspectionNum_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
