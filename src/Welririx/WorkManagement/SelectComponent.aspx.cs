using System;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for SelectComponent.
	/// </summary>
	public class SelectComponent : Welririx.UI.Web.Controls.Page
	{
		private void Page_Load(object sender, EventArgs e)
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
			this.HeaderTitle = "Select Component";  
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
