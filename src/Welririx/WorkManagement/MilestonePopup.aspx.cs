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
  /// Summary description for MilestonePopup.
  /// </summary>
  public class MilestonePopup : Welririx.UI.Web.Controls.Page
  {
    protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
    protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
    protected Welririx.UI.Web.Controls.Button button1;
    protected Welririx.UI.Web.Controls.Button button2;
    protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
    protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
    protected Welririx.UI.Web.Controls.Button btnSelect;
    protected Welririx.UI.Web.Controls.EditBox ebMStoneCode;
    /// <summary>
    /// The popup applet finds this grid by this exact ID, so renaming the control breaks loading
    /// and selection.
    /// </summary>
    protected Welririx.UI.Web.Controls.Grid ActivityMilestonesGrid1;
    protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;

    private void Page_Load(object sender, System.EventArgs e)
    {
      // Put user code to initialize the page here
    }

    /// <summary>
    /// Wiring happens before base.OnInit, the designer-required order for Web Forms pages.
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
      this.Load += new System.EventHandler(this.Page_Load);
    }
  }
}
