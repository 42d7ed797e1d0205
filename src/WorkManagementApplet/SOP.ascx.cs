using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
namespace WorkManagementApplet
{
	/// <summary>
	///		User control showing standard operating procedures.
	/// </summary>
	public abstract class SOP : System.Web.UI.UserControl
	{
		/// <summary>
		/// Controls are bound from the markup by matching ID; renaming a field breaks that binding.
		/// </summary>
		protected GroupBox StdOpProcedures;
		protected HTMLComments HTMLComments1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		protected override void OnInit(EventArgs e)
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

		
}

}
