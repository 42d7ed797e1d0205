using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Code-behind for the schedules panel. It has separate Add All and Add Selected buttons, each
	/// with a text button, over a schedule grid and a resource usage grid.
	/// </summary>
	public class CostNewSchedules : System.Web.UI.UserControl
	{
	  protected GroupBox GroupBox1;
    protected GroupBox GroupBox2;
	  protected GridColumn gridColumn18;
    protected Button ButtonAddSelected;
	  protected TextButton TextButtonAddAll;
	  protected Button ButtonAddAll;
	  protected TextButton TextButtonAddSelected;
	  protected EditBox editboxPayType;
    protected GroupBox GroupBox3;
    protected GridColumn gcType;
    protected DropDownItem dropDownItem1;
	  protected GridColumn gcJobClass;
	  protected GridColumn gcTotalUsage;
    protected Grid gridSchedules;
    protected EditBox ebUsage;
	  protected GridColumn gcScheduleKey;
    protected Grid gridResourceUsage;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			//CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// The Load subscription must precede base.OnInit for Page_Load to run.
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
