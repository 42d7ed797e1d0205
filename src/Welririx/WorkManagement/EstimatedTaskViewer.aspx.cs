/*
 * Declares the server controls of a task-viewer page deriving from InfoViewerPage: edit boxes, tab
 * pages, group box, labels, a check box, buttons and menu commands, held as protected fields so
 * the page markup can reach them by ID. The only behaviour is the init sequence, which attaches an
 * empty Load handler before the base class runs its own initialisation.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Utility;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
    public class EstimatedTaskViewer : InfoViewerPage
    {
        protected NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_Labor;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_Contractor;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_ExtraItem;
        protected Welririx.UI.Web.Controls.TabPage tpgCosts_Tool;
        protected Welririx.UI.Web.Controls.EditBox ebTaskCode;
        protected Welririx.UI.Web.Controls.GroupBox gbCreateTaskDefinition;
        protected Welririx.UI.Web.Controls.TabPane tpnTaskInfo;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        protected Welririx.UI.Web.Controls.TabPage tpgMaterial;
        protected Welririx.UI.Web.Controls.TabPage tpgContractors;
        protected Welririx.UI.Web.Controls.TabPage tpgLabors;
        protected Welririx.UI.Web.Controls.TabPage tpgTools;
        protected Welririx.UI.Web.Controls.TabPage tpgVehicles;
        protected Welririx.UI.Web.Controls.TabPage tpgExtraItems;
        protected Welririx.UI.Web.Controls.TabPage tpgPlantEquipments;
        protected Welririx.UI.Web.Controls.TabPage tpgFleetEquipments;
        protected Welririx.UI.Web.Controls.EditBox ebProbabilityOfUse;
        protected Welririx.UI.Web.Controls.Label Label2;
        protected Welririx.UI.Web.Controls.CheckBox chkBoxFixedCost;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected Welririx.UI.Web.Controls.EditBox ebDueMinutes;
        protected Welririx.UI.Web.Controls.EditBox ebDueHours;
        protected Welririx.UI.Web.Controls.EditBox ebDueDays;
        protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;

        ///////////////////////////////////////////////////////////////////////
        // Event handler for the Load event.
        //
        private void Page_Load(object sender, System.EventArgs e)
        {
		}

		/// <summary>
		/// Runs InitializeComponent first so the Load handler is registered before base.OnInit
		/// raises the Init event; Load fires later in the page life cycle, so the handler is in
		/// place by then.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// The base call raises the Init event for subscribers and must still run after the
			// designer wiring, or InfoViewerPage's own initialisation is skipped.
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
	}
}
