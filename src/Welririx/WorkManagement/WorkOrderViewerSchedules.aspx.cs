using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.WorkManagement
{
	/// <summary>
	///		Summary description for WorkOrderViewerSchedules.
	/// </summary>
	public abstract class WorkOrderViewerSchedules : System.Web.UI.UserControl
	{
		/// <summary>
		/// Each grid and column here is bound by its markup ID.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gdTaskKey;

		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
		protected Welririx.UI.Web.Controls.GridColumn gcKey;
		protected Welririx.UI.Web.Controls.Grid gEmpSchedule;
		protected Welririx.UI.Web.Controls.Grid gFeqSchedule;
		protected Welririx.UI.Web.Controls.Grid gPeqSchedule;
		protected Welririx.UI.Web.Controls.Grid gVehSchedule;
		protected Welririx.UI.Web.Controls.GridColumn gcComments;

		private void Page_Load(object sender, System.EventArgs e)
		{ }

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs first so the Load handler is already wired when base
		/// initialization happens.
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
