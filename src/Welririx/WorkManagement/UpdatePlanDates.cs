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
	public class UpdatePlanDates : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Designer controls; srPlanDates is the range that UpdatePlanDatePopupApplet reads and
		/// fills.
		/// </summary>
		protected Welririx.UI.Web.Controls.SearchRange srPlanDates;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;

		/// <summary>
		/// Called when aspx page is loaded, displays the web page associated with this Activity
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}		

		/// <summary>
		/// The handler is wired before base.OnInit, so the empty Page_Load is registered before
		/// Load is raised.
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
