using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Request;
using Welririx.Core;
using Welririx.WorkManagement;
using Welririx.DataProvider;
using Welririx.UI.Web.Controls.WebControls;
using Welririx.UI.Web.Controls;

namespace WorkManagementApplet
{
  /// <summary>
  ///		Summary description for MilestoneGrid.
  /// </summary> 
  public abstract class MilestoneGrid : System.Web.UI.UserControl
  {
    protected Welririx.UI.Web.Controls.GridColumn gcExpirationDate;
    protected Welririx.UI.Web.Controls.GridColumn gcActivityGroup;
    /// <summary>
    /// Grid that lists milestones; its columns are declared above and below.
    /// </summary>
    protected Welririx.UI.Web.Controls.Grid MilestoneGrid1;
    protected Welririx.UI.Web.Controls.GridColumn gcOrder;
    protected Welririx.UI.Web.Controls.GridColumn gcActivityKey;
    private void Page_Load(object sender, System.EventArgs e)
    {
      // Put user code to initialize the page here
    }

    /// <summary>
    /// Wires Page_Load before base initialization; keep this order when adding handlers.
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
