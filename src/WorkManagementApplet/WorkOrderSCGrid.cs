using System;
using System.Web.UI;
using Welririx.UI.Web.Controls;
using Welririx.Core;
namespace WorkManagementApplet
{
  /// <summary>
  /// Summary description for WorkOrderSCGrid.
  /// </summary>
  public abstract class WorkOrderSCGrid : System.Web.UI.UserControl
  {
    /// <summary>
    /// Condition grid fields, bound by control ID from the markup.
    /// </summary>
    protected Welririx.UI.Web.Controls.GridColumn gcIsSatisfied;
    protected Welririx.UI.Web.Controls.Grid WorkOrderSCGrid1;
    protected Welririx.UI.Web.Controls.GridColumn gcMilestoneCode;

		/// <summary>
		/// PageLoad event handler. Handle initial page load and postback logic here
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Handler wiring comes before base.OnInit, following the designer pattern.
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
