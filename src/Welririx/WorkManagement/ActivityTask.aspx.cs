/*
 * Code-behind for a task page that derives from InfoViewerPage. Its protected fields are bound by
 * name to controls in the page markup for task code, due time, costs, resource tabs and menu
 * commands. At init, Page_Load is attached to the Load event and then the base init runs.
 * Page_Load does nothing, so all behaviour on this page comes from the base class and its
 * controls.
 */
namespace Welririx.WorkManagement
{
    using System;

    public class ActivityTask : Welririx.UI.Web.Controls.InfoViewerPage
    {
        /// <summary>
        /// ASP.NET fills each field with the markup control that has the same ID; renaming a field
        /// without its control leaves the field null.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_Labor;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_Contractor;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_ExtraItem;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_Tool;
        protected Welririx.UI.Web.Controls.EditBox ebTaskCode;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.GroupBox gbCreateTaskDefinition;
        protected Welririx.UI.Web.Controls.TabPane tpnTaskInfo;
        protected Welririx.UI.Web.Controls.EditBox ebDueHours;
        protected Welririx.UI.Web.Controls.EditBox ebDueDays;
        protected Welririx.UI.Web.Controls.EditBox ebDueMinutes;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        protected Welririx.UI.Web.Controls.TabPage tpgMaterial;
        protected Welririx.UI.Web.Controls.TabPage tpgContractors;
        protected Welririx.UI.Web.Controls.TabPage tpgLabors;
        protected Welririx.UI.Web.Controls.TabPage tpgTools;
        protected Welririx.UI.Web.Controls.TabPage tpgVehicles;
        protected Welririx.UI.Web.Controls.TabPage tpgExtraItems;
        protected Welririx.UI.Web.Controls.TabPage tpgPlantEquipments;
        protected Welririx.UI.Web.Controls.TabPage tpgFleetEquipments;
        protected Welririx.UI.Web.Controls.TabPage tpgSafetyMessages;
        protected Welririx.UI.Web.Controls.EditBox ebProbabilityOfUse;
        protected Welririx.UI.Web.Controls.Label Label2;
        protected Welririx.UI.Web.Controls.CheckBox chkBoxFixedCost;
        protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;

        /// <summary>
        /// Empty, so the page shows nothing beyond what InfoViewerPage gives.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
        }

        #region Web Form Designer generated code

        /// <summary>
        /// Raises the Init event.
        /// </summary>
        /// <param name="e">Event descriptor.</param>
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The Load handler is attached before base.OnInit raises the Init event, so it is in
            // place when Load fires later.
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
