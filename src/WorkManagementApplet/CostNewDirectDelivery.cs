/*
 * Declares the controls of a user control for entering a direct delivery cost. It has item,
 * quantity and comment boxes, a usage grid, rate, work and charge ranges, and add-selected
 * buttons. The only code attaches an empty Page_Load to the Load event when the control
 * initializes.
 */
namespace WorkManagementApplet
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.Exceptions;
	using Welririx.Core.Collections;
	using Welririx.Core.Logging;
    using Welririx.Core.Configuration;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
    using Welririx.Addresses;
	using Welririx.SourceControl;
    using Welririx.AM;
	using Welririx.Planning;
	/// <summary>
	///		Form for entering a direct delivery cost.
	/// </summary>
	public class CostNewDirectDelivery : System.Web.UI.UserControl
	{
		/// <summary>
		/// ASP.NET fills each field from the markup control that has the same ID. Renaming one side
		/// without the other leaves the field null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItem;
		protected Welririx.UI.Web.Controls.EditBox editBoxQuantityUsed;
		protected Welririx.UI.Web.Controls.EditBox editBoxComments;
		/// <summary>
		/// A button and a text button share the add-selected role. Both are declared so that either
		/// markup control can be reached from code.
		/// </summary>
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected Welririx.UI.Web.Controls.TextButton textButtonAddSelected;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeTo;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem1;
		protected Welririx.UI.Web.Controls.Grid gridExtraItemUsage;
		/// <summary>
		/// The charge and work boxes form from/to pairs. The item-level charge pair is declared
		/// separately just above.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox editboxChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.EditBox ebRate;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkTo;
		protected Welririx.UI.Web.Controls.GridColumn gcRate;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem2;

		#region Overrides
	
		#region Web Form Designer generated code

		/// <summary>
		/// Empty handler, so the Load event currently has no effect for this control.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
        /// <summary>
        /// The handler is wired first and the base Init second. The order matters only once
        /// Page_Load does work that relies on the subscription.
        /// </summary>
        protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit (e);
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

		#endregion
	}
}
