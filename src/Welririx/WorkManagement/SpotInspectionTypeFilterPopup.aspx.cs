using System;
using Welririx.Core.Configuration;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.State;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for SpotInspectionTypeFilterPopup.
	/// </summary>
    public class SpotInspectionTypeFilterPopup : Welririx.UI.Web.Controls.Page
	{
        #region Web Controls

        /// <summary>
        /// Fields bind by ID to the controls in SpotInspectionTypeFilterPopup.aspx;
        /// gFilterCodePopup must match gridPopup in the applet.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar	navSpotCodeFilter;
        protected Welririx.UI.Web.Controls.Button		btnPrint;
        protected Welririx.UI.Web.Controls.Button		btnSpacer;
        protected Welririx.UI.Web.Controls.Grid			gFilterCodePopup;
        protected Welririx.UI.Web.Controls.EditBox		ebCode;
        protected Welririx.UI.Web.Controls.EditBox		ebDesc;
        protected Welririx.UI.Web.Controls.Button		btnSave;
        protected Welririx.UI.Web.Controls.Button		btnClose;
        protected Welririx.UI.Web.Controls.Button		btnSelect;
        protected Welririx.UI.Web.Controls.CheckBox		cbEffectiveOnly;
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code

        /// <summary>
        /// Load handler is attached before base.OnInit so it fires in the normal lifecycle.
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
