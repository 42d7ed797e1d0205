using System;
using Welririx.Core;
using Welririx.Core.Configuration;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.State;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Base Page object. Works passed on to SpotInspectionTypeSetupEdit.aspx in applet
	/// SpotInspectionTypeSetupEdit.aspx.cs.
	/// </summary>
	public class SpotInspectionTypeSetup : Welririx.UI.Web.Controls.Page
	{
        #region Web Controls

	    /// <summary>
	    /// gSpotInspTypes must keep this ID because SpotInspectionTypeSetupApplet finds the grid
	    /// state by that name.
	    /// </summary>
	    protected NavigationBar NBSpotInspectionDetail;
	    protected Welririx.UI.Web.Controls.Button	btnSpacer;
        protected Welririx.UI.Web.Controls.Button	btnClose;

        /// <summary>
        /// This is the main grid for the SpotInspectionTypeSetup.aspx
        /// </summary>
        protected Grid gSpotInspTypes;

        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Load handler is attached before base.OnInit so Page_Load runs in the normal lifecycle.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
