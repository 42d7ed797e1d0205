using System;
using System.Web.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for WorkOrderProjectViewer.
	/// </summary>
  public class WorkOrderProjectViewer : Welririx.UI.Web.Controls.Page
  {
    /// <summary>
    /// Empty handler. The page content comes from the navigation bar and buttons declared in the
    /// markup.
    /// </summary>
    private void Page_Load(object sender, System.EventArgs e)
    {

    }

		/// <summary>
		/// The Load handler is wired before base.OnInit, as the designer requires.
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

    /// <summary>
    /// These fields must keep the IDs used in the page markup to be bound.
    /// </summary>
    protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
    protected Welririx.UI.Web.Controls.Button button1;
    protected Welririx.UI.Web.Controls.Button button2;
  }
}
