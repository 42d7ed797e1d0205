/*
 * Code-behind for a user control that only declares the edit boxes, buttons, grid, labels,
 * containers and group boxes of its markup and attaches an empty Load handler, holding no logic of
 * its own.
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

namespace WorkManagementApplet.GroupProject
{
	public class GroupProjectCostNewExtraItem : System.Web.UI.UserControl
	{
		/// <summary>
		/// ASP.NET fills each protected field with the markup control whose ID equals the field
		/// name; a field with no matching ID stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItem;
		protected Welririx.UI.Web.Controls.EditBox editBoxQuantityUsed;
		protected Welririx.UI.Web.Controls.EditBox editBoxComments;
		protected Welririx.UI.Web.Controls.EditBox ebRate;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkTo;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected Welririx.UI.Web.Controls.TextButton textButtonAddSelected;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem1;
		protected Welririx.UI.Web.Controls.Grid gridExtraItemUsage;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem2;

		/// <summary>
		/// Empty, so loading the control adds nothing beyond what the markup sets up.
		/// </summary>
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
			// InitializeComponent runs before base.OnInit, so the Load handler is attached before
			// the Load event fires.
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
		#endregion

	}
}
