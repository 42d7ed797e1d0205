namespace Welririx.WorkManagement {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	
	/// <summary>
	/// User control for adding costs from schedules. It sits in a different namespace from most
	/// sibling controls, so the Inherits attribute in its markup must use this namespace.
	/// </summary>
	public class GroupProjectCostNewSchedules : System.Web.UI.UserControl
	{
		
		// Control declarations
		protected Grid gridResourceUsage;
		protected GroupBox GroupBox1;
		protected GroupBox GroupBox2;
		protected GridColumn gridColumn18;
		protected Welririx.UI.Web.Controls.Button ButtonAddSelected;
		protected TextButton TextButtonAddAll;
		protected Welririx.UI.Web.Controls.Button ButtonAddAll;
		protected TextButton TextButtonAddSelected;
		protected EditBox editboxPayType;
		protected GroupBox GroupBox3;
		protected GridColumn gcType;
		protected EditBox ebUsage;
		protected DropDownItem dropDownItem1;
		protected GridColumn gcJobClass;
		protected GridColumn gcTotalUsage;
        protected Grid gridSchedules;
		
		/// <summary>
		/// Wired to Load in InitializeComponent, so it runs on every request, postbacks included.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so the Load handler is in place before base
			// initialisation continues.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new EventHandler(Page_Load);
		}
		#endregion
	}
}
