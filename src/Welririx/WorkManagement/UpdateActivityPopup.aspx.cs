/*
 * Code-behind for a popup page that exposes an activity grid with its columns, edit boxes for
 * activity, units and costs, a navigation bar and two buttons as fields. OnInit calls
 * InitializeComponent, which subscribes Page_Load to the Load event, and then lets the base page
 * continue its own initialization.
 */
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Services;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Lets a user update activities.
    /// </summary>
    public class UpdateActivityPopup : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Columns of gdPlanAct; the controls are protected fields so that, under the ASP.NET
        /// code-behind model, server controls with matching IDs in the page markup can be assigned
        /// to them.
        /// </summary>
        protected GridColumn gcPlanActKey;
        protected GridColumn gcPlanActDate;
        protected GridColumn gcPlannedUnits;
        protected GridColumn gcActualUnits;
        protected GridColumn gcUOW;
        protected GridColumn gcPlannedCost;
        protected Grid gdPlanAct;
        protected EditBox ebActivity;
        protected EditBox ebPlannedUnits;
        protected EditBox ebActualUnits;
        protected EditBox ebPlannedCost;
        protected EditBox ebActualCost;
        protected NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected GridColumn gcActualCost;

        /// <summary>
        /// Page Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Initialize the component.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {
            Load += Page_Load;
        }
    }
}
