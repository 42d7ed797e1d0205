/*
 * Code-behind for the service request cost viewer's search form. It declares the form's controls
 * as fields and attaches an empty Page_Load handler during init.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Enum;

namespace WorkManagementApplet
{
	/// <summary>
	///		Summary description for ServiceRequestCostViewer_Search.
	/// </summary>
    public class ServiceRequestCostViewer_Search : System.Web.UI.UserControl
    {
        /// <summary>
        /// ASP.NET binds each protected field to the markup control with the same ID, so renaming a
        /// field or an ID breaks that link.
        /// </summary>
        protected Label lblAddress;
        protected UserControlContainer uccSearchAddress;
        protected GroupBox GroupBox1;
        protected AssetControl SearchEdit_AssetControl1;
        protected DropDownBox ddbSubtotalOn;
        protected GroupBox GroupBox2;
        protected SearchRange srResolved;
        protected DropDownBox ddbResolved;
        protected SearchRange srCompleted;
        protected DropDownBox ddbCompleted;
        protected SearchRange srDue;
        protected DropDownBox ddbDue;
        protected SearchRange srStarted;
        protected DropDownBox ddbStarted;
        protected SearchRange srScheduled;
        protected DropDownBox ddbScheduled;
        protected DropDownBox ddbAssigned;
        protected EditBox SearchEdit_ebSubArea;
        protected EditBox SearchEdit_ebArea;
        protected EditBox SearchEdit_ebResp;
        protected EditBox SearchEdit_ebMap;
        protected EditBox SearchEdit_ebSRNum;
        protected SearchRange srAssigned;
        protected Label Label1;
        protected SearchRange srCharged;
        protected SearchGridLayout sglSRSearch;

        /// <summary>
        /// Has no body; the controls need no setup when the page loads.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches Page_Load before the base OnInit runs.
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
