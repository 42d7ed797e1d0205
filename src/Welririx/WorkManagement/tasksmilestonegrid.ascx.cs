namespace Welririx.WorkManagement
{
	using System;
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
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
    using Welririx.Addresses;
    using Welririx.AM;
	using Welririx.Security;


	/// <summary>
	///		Grid of the tasks and milestones of an activity.
	/// </summary>
	public abstract class TasksMilestoneGrid : System.Web.UI.UserControl
	{
		/// <summary>
		/// Designer-declared columns and grid; the names must match IDs in the markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gdTaskKey;
		protected Welririx.UI.Web.Controls.GridColumn gcComments;
		protected Welririx.UI.Web.Controls.Grid TasksGrid1;

        /// <summary>
        /// InitializeComponent comes before base.OnInit so the Load handler is attached before Load
        /// is raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit (e);
		}
		#region Overrides
	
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
		#endregion
	}
}
