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
  /// Summary description for MilestoneEditDetails.
  /// </summary>	
  public class MilestoneEditDetails : Welririx.UI.Web.Controls.InfoViewerPage
  {
    protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
    protected Welririx.UI.Web.Controls.EditBox ebDescription;
    protected Welririx.UI.Web.Controls.EditBox ebConditionFormula;
    /// <summary>
    /// Holds the selected detail page class; filled by the bSelectPage button.
    /// </summary>
    protected Welririx.UI.Web.Controls.EditBox ClassName;
    protected Welririx.UI.Web.Controls.EditBox ebOrderNo;
    protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
    protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
    protected Welririx.UI.Web.Controls.Button bSelectPage;
    protected Welririx.UI.Web.Controls.NavigationBar nbDetail;

    private void Page_Load(object sender, System.EventArgs e)
    {
      // Put user code to initialize the page here
    }

    /// <summary>
    /// InitializeComponent must run before base.OnInit so the Load handler and header title are set
    /// before the base page starts up.
    /// </summary>
    override protected void OnInit(EventArgs e)
    {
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
      HeaderTitle = "Activity Detail";

      this.Load += new System.EventHandler(this.Page_Load);
    }
  }
}
