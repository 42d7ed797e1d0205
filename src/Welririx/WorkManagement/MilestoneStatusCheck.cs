using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Request;
using Welririx.UI.Web;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for MilestoneStatusCheck.
	/// </summary>
  public class MilestoneStatusCheck : Welririx.UI.Web.Controls.Page {
    protected Welririx.UI.Web.Controls.EditBox ebPlanCheckTitle;
    protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
    protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
    /// <summary>
    /// Navigation bars for the plan-check and building-check groups; the matching title boxes are
    /// below.
    /// </summary>
    protected Welririx.UI.Web.Controls.NavigationBar nbPlanProcessStateStatusCheck;
    protected Welririx.UI.Web.Controls.GroupBox GroupBox4;
    protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
    protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
    protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
    protected Welririx.UI.Web.Controls.EditBox ebBldgCheckTitle;
    protected Welririx.UI.Web.Controls.NavigationBar nbStatusCheck;
    protected Welririx.UI.Web.Controls.EditBox ebFormula;
    protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

    /// <summary>
    /// InitializeComponent runs before base.OnInit so Page_Load is attached before the page
    /// lifecycle continues.
    /// </summary>
    override protected void OnInit(EventArgs e) {
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
	}
}
