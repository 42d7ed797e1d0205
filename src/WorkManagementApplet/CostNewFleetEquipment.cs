/*
 * Declares the controls of a user control for entering a fleet equipment cost. It has equipment,
 * operator, quantity, total usage and comment boxes, a usage grid with a rate column, work and
 * charge ranges, and source and destination budget number containers. There is no logic beyond
 * attaching an empty Page_Load to the Load event when the control initializes.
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
	///		Form for entering a fleet equipment cost.
	/// </summary>
	public class CostNewFleetEquipment : System.Web.UI.UserControl
	{
		/// <summary>
		/// ASP.NET fills each protected field from the markup control whose ID equals the field
		/// name. A mismatch leaves the field null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox editBoxOperator;
		protected Welririx.UI.Web.Controls.EditBox editBoxQuantityUsed;
		protected Welririx.UI.Web.Controls.EditBox editBoxComments;
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected Welririx.UI.Web.Controls.TextButton textButtonAddSelected;
		/// <summary>
		/// The two group boxes lay out the fleet equipment inputs. Nothing in this class reads
		/// them.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox groupCostFleetEq1;
		protected Welririx.UI.Web.Controls.Grid gridFleetEqUsage;
		/// <summary>
		/// These reuse the extra-item charge names in this fleet form. They bind only to markup
		/// controls with exactly these IDs.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeTo;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.EditBox ebEquipment;
		protected Welririx.UI.Web.Controls.EditBox editBoxTotalUsage;
		protected Welririx.UI.Web.Controls.EditBox ebRate;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxWorkTo;
		protected Welririx.UI.Web.Controls.GridColumn gcRate;
		/// <summary>
		/// The budget number fields pair a label with a container hosting a nested user control,
		/// once for the source and once for the destination.
		/// </summary>
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected Welririx.UI.Web.Controls.UserControlContainer uccDestBudgetNum;
		protected Welririx.UI.Web.Controls.GroupBox groupCostFleetEq2;

        /// <summary>
        /// Wires the Load handler, then runs the base Init, which raises this control's Init event.
        /// </summary>
        protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit (e);
		}
	
			/// <summary>
			/// Empty handler, so this control performs no work of its own on Load.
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

	}
}
