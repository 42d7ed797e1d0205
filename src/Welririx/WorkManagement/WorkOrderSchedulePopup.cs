using System;
using System.Web.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for WorkOrderSchedulePopup.
	/// </summary>
  public class WorkOrderSchedulePopup : Welririx.UI.Web.Controls.Page
  {
    /// <summary>
    /// These are edit boxes despite the btn prefix. They hold the scheduled start and end dates
    /// shown in the pop-up.
    /// </summary>
    protected Welririx.UI.Web.Controls.EditBox btnScheduleStart;
    protected Welririx.UI.Web.Controls.EditBox btnScheduleEnd;
    protected Welririx.UI.Web.Controls.Button btnEdit;
    protected Welririx.UI.Web.Controls.Button button1;
    protected Welririx.UI.Web.Controls.Button button2;
    /// <summary>
    /// WorkOrderSchedulePopApplet.InitialLoad looks this label up by the ID "lblMsg" to show the
    /// localized message.
    /// </summary>
    protected Welririx.UI.Web.Controls.Label lblMsg;
    protected Welririx.UI.Web.Controls.GroupArea GroupArea1;
    protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
  
    /// <summary>
    /// Empty. Loading and the date checks are handled by WorkOrderSchedulePopApplet.
    /// </summary>
    private void Page_Load(object sender, System.EventArgs e)
    {
    }

		/// <summary>
		/// InitializeComponent must run before base.OnInit so Page_Load is registered.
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
	}
}
