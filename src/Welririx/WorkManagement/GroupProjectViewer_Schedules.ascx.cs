using System;
using Welririx.WorkManagement.DataAccess;
using Welririx.WorkManagement.DataContracts;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Logging;
using Welririx.Core.Utils;
using Welririx.Common.WorkManagement;
using Welririx.Common.WorkManagement.DataContracts;
using Welririx.Util.SystemParameters.Service;
using Welririx.Util.SystemParameters.DataContracts;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Data;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Code-behind for the schedules view; the fields are bound by name to controls declared in the
	/// markup, so renaming one without the markup leaves it null.
	/// </summary>
	public abstract class GroupProjectViewer_Schedules : System.Web.UI.UserControl
	{
		protected GridColumn gdTaskKey;
		protected GridColumn gridColumn1;
		protected GridColumn gridColumn2;
		protected GridColumn gridColumn3;
		protected GridColumn gcKey;
		protected Grid gEmpSchedule;
		protected Grid gFeqSchedule;
		protected Grid gPeqSchedule;
		protected Grid gVehSchedule;
		protected GridColumn gcComments;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is wired before the
		/// control's init and load events fire.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
	}
}
