/*
 * Backs a user control holding the gWarranty grid and its key, task key and comments columns.
 * OnInit calls InitializeComponent to attach the empty Page_Load handler to Load before the base
 * init runs.
 */
using System;
using System.Web.UI;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	///		Summary description for WorkOrderRoadwayHistory.
	/// </summary>
	public abstract class WorkOrderRoadwayHistory : System.Web.UI.UserControl
	{
    protected Welririx.UI.Web.Controls.GridColumn gdTaskKey;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
    protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
    protected Welririx.UI.Web.Controls.GridColumn gcKey;
    protected Welririx.UI.Web.Controls.Grid gWarranty;
    protected Welririx.UI.Web.Controls.GridColumn gcComments;

		/// <summary>
		/// PageLoad event handler. Handle initial page load and postback logic here
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Subscribing during Init puts the handler in place before ASP.NET raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);

		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
  }
}
