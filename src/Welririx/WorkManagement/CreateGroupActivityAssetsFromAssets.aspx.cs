/*
 * Code-behind for a group-project page that only declares its server controls and sets the header
 * title to "Create Group Project" during initialization. The page holds no data handling of its
 * own, and its Load handler does nothing.
 */
using System;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	public class CreateGroupActivityAssetsFromAssets : Welririx.UI.Web.Controls.Page	
	{
		protected Grid			gridGroupAssets;
		protected CheckBox		cbPotentialServiceRequest;
		protected CheckBox		cbOutofService;
		protected EditBox ebCrew;
		protected EditBox ebAssignedTo;
		protected EditBox ebAuthorization;
		protected EditBox ebProblem;
		protected EditBox ebMaintType;
		protected EditBox ebSource;
		protected EditBox ebProject;
		protected EditBox ebInitiatedBy;
		protected EditBox ebDueDateTime;
		protected EditBox ebScheduledDateTime;
		protected EditBox ebInitiatedDateTime;
		protected GroupBox GroupBox1;
		protected EditBox ebActivityDescription;
		protected EditBox ebActivityCode;
		protected EditBox ebProjectDescription;
		protected NavigationBar NavigationBar1;
		protected GroupBox GroupBox2;
		protected EditBox ebPriority;
		
		
		/// <summary>
		/// Left empty; the header title is already set in InitializeComponent, so nothing remains
		/// to do at load time.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the title and the Load handler are both
		/// in place well before the Load event fires.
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
			this.HeaderTitle = "Create Group Project";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
