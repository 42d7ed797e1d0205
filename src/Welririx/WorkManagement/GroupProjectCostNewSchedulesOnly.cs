/*
 * Declares the server controls of a project cost form for new schedules only: activity, crew,
 * budget, project and date edit boxes, two check boxes, a selected-assets grid and a navigation
 * bar. It has no logic of its own. OnInit attaches the empty Page_Load to the Load event, and the
 * framework fills the fields from the markup.
 */
namespace Welririx.WorkManagement
{
	using System;
    using System.Diagnostics;
	using System.Web;
	using System.Web.UI;
	using System.Web.SessionState;
	using System.Web.Security;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Security;
	using Welririx.Core.Data;
	using Welririx.Core.Logging;
	using Welririx.Core.Exceptions;
	using Welririx.Core.Configuration;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Text;
	using Welririx.Components.Client;
	using Welririx.Search;
	using Welririx.AM;
	using Welririx.SourceControl;

	using Welririx.Planning;
	using Welririx.Accounting.GeneralLedger;
	using Welririx.CustomerRequest;

	/// <summary>
	/// Class Declarations
	/// </summary>
	public class GroupProjectCostNewSchedulesOnly : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Each protected field is filled by ASP.NET from the markup control whose ID matches the
		/// field name. A field renamed without renaming that control stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.EditBox ebActivityDescription;
		protected Welririx.UI.Web.Controls.Grid gridSelectedAssets;
		protected Welririx.UI.Web.Controls.EditBox EditBox1;
		protected Welririx.UI.Web.Controls.EditBox ebCrew;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebAuthorization;
		protected Welririx.UI.Web.Controls.EditBox ebProblem;
		protected Welririx.UI.Web.Controls.EditBox ebMaintType;
		protected Welririx.UI.Web.Controls.EditBox ebSource;
		protected Welririx.UI.Web.Controls.EditBox ebBudgetNumber;
		protected Welririx.UI.Web.Controls.EditBox ebProject;
		protected Welririx.UI.Web.Controls.EditBox ebInitiatedBy;
		protected Welririx.UI.Web.Controls.EditBox ebDueDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebInitiatedDateTime;
		/// <summary>
		/// The two group boxes and the navigation bar are layout controls that no code in this
		/// class reads.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.EditBox ebProjectDescription;
		protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
		protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		/// <summary>
		/// Called when aspx page is loaded, displays the web page associated with this Activity
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}		

		/// <summary>
		/// Subscribes the Load handler before the base Init runs, so the handler is in place when
		/// the page raises Load later in the lifecycle.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent only wires Page_Load, which is empty, so removing this call
			// changes no visible behaviour.
			InitializeComponent();
			base.OnInit (e);
		}

		#region Web Form Designer generated code
		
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
