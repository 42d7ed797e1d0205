/*
 * Code-behind for a group-project summary page that declares labels, buttons, check boxes and the
 * same work-order edit boxes as the create pages, plus milestone fields. Its Load handler is empty
 * and it sets no header title, so everything shown comes from the page markup and the base Page
 * class.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI;
namespace Welririx.WorkManagement
{
	/// <summary>
	/// Unlike the sibling create pages, this class never assigns HeaderTitle, so the title comes
	/// from whatever the base Page or the markup supplies.
	/// </summary>
	public class CreateGroupProjectSummaryPage : Welririx.UI.Web.Controls.Page	
	{
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.Label lbGroupProjectKey;
		protected Welririx.UI.Web.Controls.Label Message1;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.Button button2;
		/// <summary>
		/// These check boxes and edit boxes repeat the work-order fields of the create pages; this
		/// class neither fills nor reads them.
		/// </summary>
		protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
		protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
		protected Welririx.UI.Web.Controls.EditBox EditBox1;
		protected Welririx.UI.Web.Controls.EditBox ebCrew;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebAuthorization;
		protected Welririx.UI.Web.Controls.EditBox ebProblem;
		protected Welririx.UI.Web.Controls.EditBox ebMaintType;
		protected Welririx.UI.Web.Controls.EditBox ebSource;
		protected Welririx.UI.Web.Controls.EditBox ebProject;
		protected Welririx.UI.Web.Controls.EditBox ebInitiatedBy;
		protected Welririx.UI.Web.Controls.EditBox ebDueDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebInitiatedDateTime;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
		/// <summary>
		/// These milestone fields appear only on this page among the group-project pages shown.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebMilestoneDesc;
		protected Welririx.UI.Web.Controls.EditBox ebMilestone;
		protected Welririx.UI.Web.Controls.EditBox ebActivityDescription;
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.EditBox ebProjectDescription;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// This runs InitializeComponent before base.OnInit so that the empty Page_Load is attached
		/// before Load fires.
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
		#endregion
	}
}
