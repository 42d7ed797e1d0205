/*
 * Declares the server controls of the popup page that MilestoneDetailsPopupApplet opens: a
 * navigation bar, three buttons, a grid and its columns. The page does no work of its own, since
 * Page_Load is empty; the applet fills and reads the grid through its control name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
    public partial class MilestoneDetailsPopup : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.GridColumn intName;
        protected Welririx.UI.Web.Controls.NavigationBar PageNavBar;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        /// <summary>
        /// The applet finds this grid by the ID "DetailTypeGrid", both to add rows and to read the
        /// selection.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid DetailTypeGrid;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;

        #region Initialization Functions

        private void Page_Load( object sender, EventArgs e )
        {
        }

        protected override void OnInit( EventArgs e )
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent( );
            // InitializeComponent runs before base.OnInit, so the Load handler is attached before
            // the base class's init work.
            base.OnInit( e );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent( )
        {
            this.Load += new System.EventHandler( this.Page_Load );

        }

        #endregion
    }
}
