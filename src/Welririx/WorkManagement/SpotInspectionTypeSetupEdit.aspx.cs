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
	/// Summary description for SpotInspectionTypeSetupEdit.
	/// </summary>
	public class SpotInspectionTypeSetupEdit : Welririx.UI.Web.Controls.Page
	{
        #region Web Controls

        /// <summary>
        /// Control IDs here must match the names used by SpotInspectionTypeSetupEditApplet, such as
        /// ebLength, ebUOM, ebDecimals, ebMoniker, ebCode and the drop-down ddlFormatType, which the
        /// applet looks up by that substring.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar	nbDetail;
        protected Welririx.UI.Web.Controls.EditBox		ebCode;
        protected Welririx.UI.Web.Controls.EditBox		ebDescription;
        protected Welririx.UI.Web.Controls.EditBox		ebUOM;
        protected Welririx.UI.Web.Controls.EditBox		ebEffective;
        protected Welririx.UI.Web.Controls.EditBox		ebExpires;
        protected Welririx.UI.Web.Controls.EditBox		ebLength;
        protected Welririx.UI.Web.Controls.DropDownBox	ddlFormatType;
        protected Welririx.UI.Web.Controls.GroupBox		GroupBox1;
        protected Welririx.UI.Web.Controls.HTMLComments	hcComments;
        protected Welririx.UI.Web.Controls.EditBox		ebMoniker;
        protected Welririx.UI.Web.Controls.GroupBox		Groupbox2;
        protected Welririx.UI.Web.Controls.EditBox		ebDecimals;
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
