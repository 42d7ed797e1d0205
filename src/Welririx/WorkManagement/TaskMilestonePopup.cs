namespace Welririx.WorkManagement
{
	using System;
    using System.Diagnostics;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.Exceptions;
	using Welririx.Core.Collections;
	using Welririx.Core.Logging;
    using Welririx.Core.Configuration;
    using Welririx.Addresses;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
    using Welririx.AM;
	using Welririx.Security;

	/// <summary>
	///		Popup listing the task milestones of an activity.
	/// </summary>
	public class TaskMilestonePopup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Designer-declared controls of the milestone popup; the names must match the IDs in
		/// TaskMilestonePopup.ascx.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar nbKitPartLookup;
		protected Welririx.UI.Web.Controls.EditBox ebPartDescription;
		protected Welririx.UI.Web.Controls.Grid ActivityDetails;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;

        /// <summary>
        /// The handler is wired before base.OnInit, so Load reaches Page_Load.
        /// </summary>
        protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit (e);
		}

		#region Overrides

		/// <summary>
		/// Called when aspx page is loaded, displays the web page associated with this Activity
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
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

		#endregion Overrides
	}
}
