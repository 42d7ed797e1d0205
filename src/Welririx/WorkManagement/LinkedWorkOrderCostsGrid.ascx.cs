using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Code-behind for the linked work order costs grid. It exposes the grid, its group box and the
	/// units and ordinal columns declared in the markup.
	/// </summary>
	public class LinkedWorkOrderCostsGrid : System.Web.UI.UserControl
	{
		protected Grid gdCostsGrid;
		protected GroupBox groupCostMaterials1;
		protected GridColumn gcUnits;
		protected GridColumn gcOrdinal;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Attaches Page_Load before base.OnInit runs, so the handler is in place before the Load
		/// phase.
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
