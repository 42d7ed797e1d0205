using System;
using Welririx.UI.Web.Controls;
using Welririx.Property;
namespace WorkManagementApplet
{
	/// <summary>
	///		Summary description for AddressInfo.
	/// </summary>
	public abstract class AddressInfo : System.Web.UI.UserControl
	{
		#region Declarations
		/// <summary>
		/// Field names must match the control IDs in the markup, or these fields stay null at
		/// runtime.
		/// </summary>
		protected GridColumn gcExpirationDate;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected GridColumn gcActivityGroup;
		protected AddressControl uccWorkOrderAddressControl;
		protected Welririx.UI.Web.Controls.UCCBindOverride uccBindOverride1;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The Load handler is wired here before base.OnInit runs, so it is attached in time for
		/// Load.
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
