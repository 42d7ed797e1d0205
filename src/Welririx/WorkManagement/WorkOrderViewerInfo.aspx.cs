/*
 * Declares, as protected fields, the controls of an abstract user control for a work order's
 * details. ASP.NET fills these fields from the controls with matching IDs in the markup of the
 * class derived from it. The class holds no logic of its own: OnInit hooks Page_Load to the Load
 * event through InitializeComponent and then calls the base OnInit, and Page_Load is empty. Every
 * value shown therefore comes from outside this class.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Util;
using Welririx.Person;
using Welririx.WorkManagement;
using Welririx.Inspections;
using Welririx.Asset;
using Welririx.Asset.Objects;
using Welririx.Core.Business;
using Welririx.UI.Util;
using Welririx.UI.Web;
using Welririx.Shared;
using Welririx.UI.Web.Events;
using Welririx.AlertsNotification;
using Welririx.AlertsNotification.Alerts;
using Welririx.Users;

namespace Welririx.WorkManagement
{
	/// <summary>
	///		Summary description for WorkOrderViewerInfo.
	/// </summary>
    public abstract class WorkOrderViewerInfo : System.Web.UI.UserControl
	{
		/// <summary>
		/// A field is only assigned when the markup declares a control whose ID equals the field
		/// name, so renaming either one alone leaves the field null at run time.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gcExpirationDate;
		protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
		protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
        protected Welririx.UI.Web.Controls.EditBox ebAuthorization;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.EditBox ebStartedDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebCompletedDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebCompletedBy;
        protected Welririx.UI.Web.Controls.EditBox ebHours;
        protected Welririx.UI.Web.Controls.EditBox ebDownTime;
        protected Welririx.UI.Web.Controls.EditBox ebResult;
        protected Welririx.UI.Web.Controls.EditBox ebCondition;
        protected Welririx.UI.Web.Controls.EditBox ebQuantity;

		protected Welririx.UI.Web.Controls.CheckBox cbMajorFailure;
		/// <summary>
		/// EditBox1, EditBox2 and EditBox3 keep their names as they stand, since they must match
		/// the IDs used in the markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox EditBox1;
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.EditBox ebMaintType;
		protected Welririx.UI.Web.Controls.EditBox ebSource;
		protected Welririx.UI.Web.Controls.EditBox ebProject;
		protected Welririx.UI.Web.Controls.EditBox ebInitiatedBy;
		protected Welririx.UI.Web.Controls.EditBox ebDueDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebInitiatedDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebCrew;
		protected Welririx.UI.Web.Controls.EditBox ebProblem;
		protected Welririx.UI.Web.Controls.EditBox EditBox3;
		protected Welririx.UI.Web.Controls.EditBox EditBox2;
		protected Welririx.UI.Web.Controls.EditBox ebRequestNumber;
        protected Welririx.UI.Web.Controls.EditBox ebScheduledFinish;
        protected Welririx.UI.Web.Controls.EditBox ebReferenceNumber;
        protected Welririx.UI.Web.Controls.EditBox ebEstimateCost;
		protected Welririx.UI.Web.Controls.Button btnSchedule;
		protected Welririx.UI.Web.Controls.EditBox ebPlanKey;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox10;
		protected Welririx.UI.Web.Controls.GridColumn gcActivityGroup;

		/// <summary>
		/// Runs on every request, first load and postback alike, after Init; any setup added here
		/// can use the fields above, which are bound by then.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
            
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs first so the Load handler is attached before the Load phase;
		/// without the call Page_Load would never run.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Calling the base raises the Init event for any other subscribers.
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
		#endregion
	}

}
