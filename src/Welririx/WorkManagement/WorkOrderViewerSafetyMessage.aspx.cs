using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.WorkManagement
{
	/// <summary>
	///		Summary description for WorkOrderViewerSafetyMessage.
	/// </summary>
	public class WorkOrderViewerSafetyMessage : System.Web.UI.UserControl
	{
		/// <summary>
		/// The gridColumn fields and their _AssetGrid counterparts are bound by ID from the markup.
		/// Each must match a column declared there.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn6;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn7;
		/// <summary>
		/// Two separate grids are bound here: gdActSafetyMessage and gdAssetSafetyMessage.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdActSafetyMessage;
		protected Welririx.UI.Web.Controls.Grid gdAssetSafetyMessage;
		protected Welririx.UI.Web.Controls.GridColumn gcCode_AssetGrid;
		protected Welririx.UI.Web.Controls.GridColumn gcComments_AssetGrid;
		protected Welririx.UI.Web.Controls.GridColumn gcExpireDate_AssetGrid;
		protected Welririx.UI.Web.Controls.GridColumn gcAssetKey;
		protected Welririx.UI.Web.Controls.GridColumn gcSafetyMessageKey_AssetGrid;
		protected Welririx.UI.Web.Controls.GridColumn gcSortOrder;
		protected Welririx.UI.Web.Controls.GridColumn gcSortOrder_AssetGrid;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn3;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The handler is attached before base.OnInit so that Load fires on it.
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
