/*
 * Code-behind for a popup page that holds an inspection grid with its columns, edit boxes for
 * inspection type, category, asset type, units and costs, a navigation bar and two buttons, and
 * attaches its load handler during initialization.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Services;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Lets a user update inspections.
	/// </summary>
	public class UpdateInspections : Welririx.UI.Web.Controls.Page
	{
		protected EditBox ebInspectionType;
		protected EditBox ebCategory;
		protected EditBox ebPlannedCost;
		protected EditBox ebAssetType;
		protected EditBox ebPlannedUnits;
		protected EditBox ebActualUnits;
		protected Grid gdPlanInsp;
		protected GridColumn gcPlanInspectionKey;
		protected GridColumn gcAssetType;
		protected GridColumn gcCategory;
		protected GridColumn gcInspectionType;
		protected GridColumn gcPlannedUnits;
		protected GridColumn gcActualUnits;
		protected GridColumn gcUOW;
		protected GridColumn gcPlannedCost;
		protected GridColumn gcActualCost;
		protected NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected EditBox ebActualCost;

		/// <summary>
		/// Page Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Initialize the component.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// The Load subscription is added before base.OnInit runs, so it is in place before the
			// page reaches its Load phase.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Called once per page instance from OnInit, so Page_Load is attached to Load once for
		/// each request.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
