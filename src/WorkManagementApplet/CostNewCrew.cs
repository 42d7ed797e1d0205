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
	///		Form for entering a crew cost.
	/// </summary>
	public class CostNewCrew : System.Web.UI.UserControl
	{
		/// <summary>
		/// Designer-declared fields of the crew cost form; the names must match the markup IDs.
		/// </summary>
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected Welririx.UI.Web.Controls.TextButton textButtonAddSelected;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editBoxExtraItemChargeTo;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem1;
		protected Welririx.UI.Web.Controls.Grid gridExtraItemUsage;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeFrom;
		protected Welririx.UI.Web.Controls.EditBox editboxChargeTo;
		protected Welririx.UI.Web.Controls.GridColumn gcRate;
		protected Welririx.UI.Web.Controls.GroupBox groupCostExtraItem2;

        /// <summary>
        /// The handler is wired before base.OnInit runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
		{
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
		#endregion Web Form Designer generated code

		#endregion
	}
}
