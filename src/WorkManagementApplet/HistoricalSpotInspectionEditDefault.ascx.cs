using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx;

namespace WorkManagementApplet
{
	/// <summary>
	/// Abstract code-behind for the default variant of the historical spot inspection edit control.
	/// Its fields are bound from the markup.
	/// </summary>
	public abstract class HistoricalSpotInspectionEditDefault : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GridColumn gcDesc;
		protected Welririx.UI.Web.Controls.GridColumn gcComments;
		protected Welririx.UI.Web.Controls.Grid gActivitySpotGrid;
		protected Welririx.UI.Web.Controls.GridColumn gcCode;
		protected Welririx.UI.Web.Controls.GridColumn gcActivitySpotKey;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		
		#region Web Form Designer generated code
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
