namespace Welririx.WorkManagement
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;


	/// <summary>
	/// Contains the code for the work order delete confirmation popup
	/// </summary>
	public class DeleteWorkOrderConfirmPage : Welririx.UI.Web.Controls.Page
	{
        /// <summary>
        /// These fields are bound to the markup controls with the same IDs, so renaming one means
        /// renaming the control too.
        /// </summary>
        protected NavigationBar NavigationBar1;
        protected TextButton tbDeleteConfirm;
        protected GroupBox GroupBox1;


        /// <summary>
        /// Called when the page is first loaded
        /// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

        #region Controls

        /// <summary>
        /// Gets an instance of the Confirm Delete Label control
        /// </summary>
        public TextButton ConfLabel
        {
            // The applet writes the confirmation question into this button's Text, so the property
            // must keep returning tbDeleteConfirm.
            get { return this.tbDeleteConfirm; }
        }

        #endregion

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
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
