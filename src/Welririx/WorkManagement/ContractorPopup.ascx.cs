namespace Welririx.WorkManagement
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;

	/// <summary>
	/// User control for the contractor search popup; the search and selection logic is in
	/// ContractorPopupApplet.
	/// </summary>
	public abstract class ContractorPopup : UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			// The Load handler is wired before the base OnInit runs so Page_Load fires during this
			// request.
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
