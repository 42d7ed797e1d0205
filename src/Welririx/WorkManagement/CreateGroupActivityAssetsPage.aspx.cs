/*
 * Code-behind for the "Create Work Order" page, which declares form fields, check boxes, grids and
 * grid columns but adds no logic beyond the title. InitializeComponent attaches Page_Load to Load
 * during Init, and Page_Load then sets the header title on every request, postbacks included.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI;
using Welririx.Core.Configuration;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	public class CreateGroupActivityAssetsPage : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
		protected Welririx.UI.Web.Controls.EditBox ebActivityDescription;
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
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
		protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		/// <summary>
		/// Grid fields are declared here, but nothing in this class fills or reads them.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gridAssets;
		protected Welririx.UI.Web.Controls.EditBox ebProjectDescription;
		protected Welririx.UI.Web.Controls.Grid gridActivitiesAndAssets;
		/// <summary>
		/// These three column fields belong to the page markup; this class never reads or sets
		/// them.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gcKey;
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox4;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		/// <summary>
		/// The title is set here rather than in InitializeComponent, so it is set at Load, after
		/// Init has finished.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			HeaderTitle = "Create Work Order";
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that the Load subscription exists
		/// before the page reaches its Load stage.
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
		
		private void EditBox1_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void ebBudgetNumber_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
