using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.WebBase;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Code-behind for the plan activities grid: planned and actual units and cost, and unit of
	/// work, per activity type.
	/// </summary>
	public class PlanActivities : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GridColumn gcPlanActivityTypeKey;
		protected Welririx.UI.Web.Controls.GridColumn gcPlannedUnits;
		protected Welririx.UI.Web.Controls.GridColumn gcActualUnits;
		protected Welririx.UI.Web.Controls.GridColumn gcUOW;
		protected Welririx.UI.Web.Controls.GridColumn gcPlannedCost;
		protected Welririx.UI.Web.Controls.GridColumn gcActivity;
		protected Welririx.UI.Web.Controls.Grid gdActivities;
		protected Welririx.UI.Web.Controls.GridColumn gcActualCost;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is wired before the
		/// control's load fires.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
