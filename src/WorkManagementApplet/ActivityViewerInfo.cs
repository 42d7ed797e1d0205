using System;
using Welririx.UI.Web.Controls;

namespace WorkManagementApplet
{
	/// <summary>
	///		Summary description for ActivityViewerInfo.
	/// </summary>
	public abstract class ActivityViewerInfo : System.Web.UI.UserControl
	{
		#region Declarations
		/// <summary>
		/// Field names match the control IDs in the markup so ASP.NET can wire each declared
		/// control to its instance; renaming one without the markup leaves it null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebSWU;
		protected Welririx.UI.Web.Controls.EditBox ebAPPWO;
		protected Welririx.UI.Web.Controls.EditBox ebAPPWOUnits;
		protected Welririx.UI.Web.Controls.EditBox ebSUWUnits;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.EditBox ebADPUOM;
		protected Welririx.UI.Web.Controls.EditBox ebADPValue;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.EditBox ebDueHours;
		protected Welririx.UI.Web.Controls.EditBox ebDueDays;
		protected Welririx.UI.Web.Controls.EditBox ebActivityType;
		protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
		protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
		protected GridColumn gcExpirationDate;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected GridColumn gcActivityGroup;
		#endregion

		/// <summary>
		/// Page_Load is empty, so this control does no work of its own on load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// page lifecycle raises Load.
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
