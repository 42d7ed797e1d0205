namespace WorkManagementApplet.GroupProject
{
    using System;
    
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.UI.Web.Rdl;
    using Welririx.UI.Web.Search;
    using Welririx.UI.Web.Security;

    using Welririx.Core;
    using Welririx.Core.Business;

    using Welririx.UI.Web.Actions;

	public partial class GroupProjectCostsTab : System.Web.UI.UserControl
	{
        
        #region Private methods
        
        private void  Page_Load(object sender, EventArgs e)
		{
		}
        #endregion //Private methods

        #region Web Control Adapter 

        //Needs to be in the ASCX.CS file, readonly in the app.
        protected UserControlContainer uccCostsGrid; //For WebControlAdapter usage

        /// <summary>
        /// WebControlAdapter kind of Method
        /// </summary>
        /// <param name="e">The event args.</param>
		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent must run before base.OnInit so that the Load handler is attached
			// before the control initializes.
			InitializeComponent();
			base.OnInit(e);
		}

        #endregion //Web Control Adapter 

        #region Web Form Designer generated code

        /// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion //Web Form Designer generated code

	}
}
