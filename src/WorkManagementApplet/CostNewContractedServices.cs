/*
 * Declares the controls of a user control used to enter a contracted services cost. These include
 * contract, contractor, section and reference boxes, a usage grid, rate and work and charge
 * ranges, and source and destination budget number containers. There is no logic beyond wiring the
 * empty Page_Load to the Load event during Init.
 */
namespace WorkManagementApplet
{
	using System;
    using System.Diagnostics;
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
	///		Form for entering a contracted services cost.
	/// </summary>
	public class CostNewContractedServices : System.Web.UI.UserControl
	{
		/// <summary>
		/// ASP.NET assigns each protected field from the markup control with the same ID when the
		/// control is built. A field whose name does not match a markup ID stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeTo;
		/// <summary>
		/// The gcRate field is a grid column, not a top-level control. It is bound the same way
		/// through its ID.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gcRate;
		protected Welririx.UI.Web.Controls.TextButton textButtonAddSelected;
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkTo;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkFrom;
		protected Welririx.UI.Web.Controls.EditBox ebRate;
		protected Welririx.UI.Web.Controls.EditBox editboxComments;
		/// <summary>
		/// The budget number fields come in pairs: a container that hosts a nested user control,
		/// and a label beside it. One pair is for the source and one for the destination.
		/// </summary>
		protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		/// <summary>
		/// The group box fields are layout containers for the related inputs. No code here reads
		/// them.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox GroupBoxProfessional1;
		protected Welririx.UI.Web.Controls.EditBox ebReference;
		protected Welririx.UI.Web.Controls.EditBox ebSubsection;
		protected Welririx.UI.Web.Controls.EditBox ebSection;
		protected Welririx.UI.Web.Controls.EditBox ebContractor;
		protected Welririx.UI.Web.Controls.EditBox ebContract;
		protected Welririx.UI.Web.Controls.Grid gridProfessionalUsage;
		protected Welririx.UI.Web.Controls.EditBox ebUsage;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem2;

        /// <summary>
        /// Hooks up the Load handler before the base Init runs. Base Init raises this control's
        /// Init event, and Load follows later in the page lifecycle.
        /// </summary>
        protected override void OnInit(EventArgs e)
		{
			// Removing this call would only drop the empty Page_Load subscription.
			InitializeComponent();
			base.OnInit (e);
		}

		#region Overrides

		/// <summary>
		/// Called when aspx page is loaded, displays the web page associated with this Activity
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#endregion Overrides
	}
}
