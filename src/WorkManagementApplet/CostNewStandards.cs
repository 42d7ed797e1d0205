using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;

namespace WorkManagementApplet
{
	/// <summary>
	/// Code-behind for the standards panel. It follows the same Add All / Add Selected layout as
	/// the schedules panel, with charge and work date boxes added.
	/// </summary>
	public class CostNewStandards : System.Web.UI.UserControl
	{
		protected Grid gridUsageStandards;
    protected Grid gridResourceUsage;
		protected GroupBox GroupBox2;
		protected GridColumn gridColumn18;
		protected Button ButtonAddSelected;
    protected TextButton TextButtonAddAll;
    protected Button ButtonAddAll;
    protected TextButton TextButtonAddSelected;
		protected EditBox editboxPayType;
		protected GroupBox GroupBox3;
		protected EditBox editboxChargeTo;
		protected GridColumn gcType;
    protected EditBox editboxWorkFrom;
    protected EditBox editboxWorkTo;
    protected EditBox editboxChargeFrom;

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
			// InitializeComponent before base.OnInit keeps the Load handler attached in time.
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
