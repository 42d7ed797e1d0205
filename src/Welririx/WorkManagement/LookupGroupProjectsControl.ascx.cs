/*
 * Code-behind for the group project lookup control, declaring the controls the markup supplies and
 * attaching an empty Load handler during Init.
 */
namespace Welririx.WorkManagement
{
    using System;

    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.UI.Web.Rdl;
    using Welririx.UI.Web.Search;
    using Welririx.UI.Web.Security;

    using Welririx.Core;
    using Welririx.Core.Collections;
	using Welririx.Core.Business;

    using Welririx.UI.Web.Actions;
    using Welririx.Web.Definitions;
    using Welririx.Utility.Documents;

	public abstract partial class LookupGroupProjectsControl : System.Web.UI.UserControl
	{
        #region data members
        /// <summary>
        /// Protected fields whose names are expected to match control IDs in the markup, so the
        /// page can assign them.
        /// </summary>
        protected NavigationBar NavigationBar1;

        protected EditBox ebDescription;
        protected EditBox ebGroupProjectNumID;
        protected EditBox ebActivity;
        protected AssetControl acAsset;
        protected Grid Grid1;
        protected EditBox EditBox1;
        protected SearchGridLayout SearchGridLayout1;

        #endregion //data members

        #region Private methods
        
        /// <summary>
        /// Attached to Load, but does nothing.
        /// </summary>
        private void  Page_Load(object sender, EventArgs e)
		{
		}
        #endregion //Private methods

        #region Web Form Designer generated code

        /// <summary>
        /// WebControlAdapter kind of Method
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnInit(EventArgs e)
        {
            // The Load handler is attached during Init, before the Load phase in which it would
            // run.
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
        #endregion //Web Form Designer generated code

	}
}
