/*
 * User control for the roadway cost list; it holds the search grid and hooks an empty Page_Load
 * handler during OnInit.
 */
namespace WorkManagementApplet
{
  public class RoadwayCostViewer_List : System.Web.UI.UserControl
  {
    protected Welririx.UI.Web.Controls.Grid gdSearch;

    private void Page_Load(object sender, System.EventArgs e)
    {
    }

    protected override void OnInit(System.EventArgs e)
    {
      this.InitializeComponent();
      base.OnInit(e);
    }

    private void InitializeComponent() => this.Load += new System.EventHandler(this.Page_Load);
  }
}
