/*
 * Code-behind for a user control that declares fields for its markup's edit boxes, two grids, a
 * grid column, budget labels and containers and group boxes. It attaches a Load handler and two
 * TextChanged handlers. All three handlers have empty bodies, so the control takes no action of
 * its own on load or on a text change.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.BaseControls;
using Welririx.UI.Web.Controls;
using Welririx.AssetManagement;
using Welririx.ResourcesManager.Cost;

namespace WorkManagementApplet 
{
	public class GroupProjectCostNewContractedServices : System.Web.UI.UserControl
	{
		/// <summary>
		/// Each field is bound to the markup control with the same ID; gcRate is typed as a single
		/// GridColumn rather than a whole grid.
		/// </summary>
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected Welririx.UI.Web.Controls.TextButton textButtonAddSelected;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeTo;
		protected Welririx.UI.Web.Controls.Grid gridExtraItemUsage;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.EditBox ebRate;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkTo;
		protected Welririx.UI.Web.Controls.GridColumn gcRate;
		protected Welririx.UI.Web.Controls.Grid gridProfessionalUsage;
		protected Welririx.UI.Web.Controls.EditBox ebContractor;
		protected Welririx.UI.Web.Controls.EditBox ebUsage;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
		protected Welririx.UI.Web.Controls.EditBox editboxComments;
		protected Welririx.UI.Web.Controls.EditBox ebSection;
		protected Welririx.UI.Web.Controls.EditBox ebSubsection;
		protected Welririx.UI.Web.Controls.EditBox ebReference;
		protected Welririx.UI.Web.Controls.EditBox ebContract;
		protected Welririx.UI.Web.Controls.GroupBox GroupBoxProfessional1;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem2;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent dereferences ebUsage and editboxChargeFrom, so the markup must
			// contain controls with those IDs or OnInit throws a NullReferenceException. Running
			// it before base.OnInit attaches the handlers before Load fires.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ebUsage.TextChanged += new System.EventHandler(this.ebUsage_TextChanged);
			this.editboxChargeFrom.TextChanged += new System.EventHandler(this.editboxChargeFrom_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
        /// <summary>
        /// Attached to editboxChargeFrom.TextChanged in InitializeComponent; empty, so a change of
        /// text triggers nothing here.
        /// </summary>
        private void editboxChargeFrom_TextChanged(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Attached to ebUsage.TextChanged; also empty.
        /// </summary>
        private void ebUsage_TextChanged(object sender, System.EventArgs e)
		{
		}
	}

}
