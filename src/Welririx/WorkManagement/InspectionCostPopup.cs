using System;
using System.Xml.Xsl;

using Welririx.Core;
using Welririx.Core.Interface;
using Welririx.UI.Web.Util;
using Welririx.UI.Web.Style;
using Welririx.UI.Web.Events;
using Welririx.AlertsNotification;
using Welririx.AlertsNotification.Alerts;
using Welririx.Users;

using Welririx.UI.Web;
using Welririx.UI.Web.Layout;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for InspectionCostPopup.
	/// </summary>
	public class InspectionCostPopup : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// A popup page rather than a user control. Its fields bind to markup IDs.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebSubtotalType;
		protected Welririx.UI.Web.Controls.EditBox ebSubtotal;
		protected Welririx.UI.Web.Controls.Grid gdSubGrid;
		protected Welririx.UI.Web.Controls.GridColumn gcInspectionSource;
		protected Welririx.UI.Web.Controls.GridColumn gcSortCol;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web Form Designer generated code

		/// <summary>
		/// Attaches Page_Load, then continues base page initialization.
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
