using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.WebBase;
using System.Web.UI;
using Welririx.Core;
using Welririx.AssetManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Code-behind for the plan inspections grid: planned and actual units and cost per asset type
	/// and inspection type.
	/// </summary>
	public class PlanInspections : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.Grid gdInspections;
		protected Welririx.UI.Web.Controls.GridColumn gcPlanInspectionTypeKey;
		protected Welririx.UI.Web.Controls.GridColumn gcAssetType;
		protected Welririx.UI.Web.Controls.GridColumn gcCategory;
		protected Welririx.UI.Web.Controls.GridColumn gcInspectionType;
		protected Welririx.UI.Web.Controls.GridColumn gcPlannedUnits;
		protected Welririx.UI.Web.Controls.GridColumn gcActualUnits;
		protected Welririx.UI.Web.Controls.GridColumn gcUnitOfWork;
		protected Welririx.UI.Web.Controls.GridColumn gcPlannedCost;
		protected Welririx.UI.Web.Controls.GridColumn gcActualCost;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Handlers are wired in InitializeComponent before base.OnInit runs.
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
