namespace Welririx.WorkManagement
{
	using System;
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
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Planning;

	/// <summary>
	/// Class Declarations
	/// </summary>
	public class CommitPlan : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Designer-declared controls of the commit page; ebCommittedDate is the ID that
		/// PlanCommitPopupApplet looks up and reads.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebCommittedDate;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.Button button3;

		/// <summary>
		/// Called when aspx page is loaded, displays the web page associated with this Activity
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}		

		/// <summary>
		/// The handler is wired before base.OnInit runs, so Load reaches Page_Load.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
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
