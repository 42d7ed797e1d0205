using System;

using Welririx.Caching;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Configuration;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Designer-backed user control that hosts the standard operating procedure group and comments.
	/// It carries no logic of its own.
	/// </summary>
	public abstract class ActivitySOP : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupBox StdOpProcedures;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load handler is attached before
			// the control's load phase.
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
	}
}
