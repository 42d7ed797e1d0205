using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.UI.Web.Events;
using static Welririx.UI.Web.Controls.EditBox;

namespace WorkManagementApplet
{
	/// <summary>
	///		User control showing the supported assets grid.
	/// </summary>
	public abstract class SupportedAssetsGrid : System.Web.UI.UserControl
	{
		
		/// <summary>
		/// These fields bind by ID to controls declared in the user control markup.
		/// </summary>
		protected GridColumn gcActivityAssetKey;
		protected Grid gdLinkedGrid1;
		protected Grid SupportedAssetsGrid1;
		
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
