using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ViewState;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// User control shown in place of a work order viewer. It has no behaviour of its own;
	/// everything it shows comes from its markup.
	/// </summary>
	public abstract class WorkOrderViewerNoAccess : UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Wires the empty Load handler before the base class raises Init, so the handler is
		/// attached before the Load phase.
		/// </summary>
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
