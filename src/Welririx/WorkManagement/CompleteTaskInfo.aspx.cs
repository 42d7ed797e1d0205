namespace Welririx.WorkManagement
{
	using System;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web;

	/// <summary>
	/// Page that hosts the complete-task form opened by CompleteTaskInfoApplet.
	/// </summary>
	public class CompleteTaskInfo : Welririx.UI.Web.Controls.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.HeaderTitle = "Complete Estimated Task Info";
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
