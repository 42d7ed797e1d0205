using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Page that hosts the affected-indexes popup. Its behaviour is driven by
	/// AddAffectedIndexesApplet, and this class only connects the designer's Load handler.
	/// </summary>
	public class AddAffectedIndexesPopup : Welririx.UI.Web.Controls.InfoViewerPage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load handler is attached before
			// the page's load phase.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);	
		}

		public AddAffectedIndexesPopup()
		{
		}
	}
}
