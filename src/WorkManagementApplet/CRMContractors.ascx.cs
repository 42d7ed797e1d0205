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
	///		User control showing the task contractors.
	/// </summary>
	public class TaskContractors : System.Web.UI.UserControl
	{
		/// <summary>
		/// Bound by ID to the markup's group box and grid; names must stay in step with it.
		/// </summary>
		protected GroupBox ContractorGroupBox;
		protected Grid GridTaskContractor;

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
