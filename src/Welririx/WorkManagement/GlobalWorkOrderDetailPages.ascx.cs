/*
 * Declares the grid of global work order detail page definitions and its key, title, description,
 * formula, effective date, expiry date and formula key columns. GlobalSettingsApplet renders this
 * control into its work orders tab and refreshes the grid by the ID
 * "GlobalWorkOrderDetailPagesGrid".
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Core.Business;
using Welririx.Core.ViewState;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Applets;
using Welririx.LicensedProduct;
using Welririx.Workflow;
using Welririx.WorkManagement;
using Welririx.WMCommon;
using Welririx.EventMaintenance.Types;

namespace Welririx.WorkManagement
{
	public class GlobalWorkOrderDetailPages : System.Web.UI.UserControl
	{
		protected Grid GlobalWorkOrderDetailPagesGrid;

		#region gridcolumn definitions
		
		protected GridColumn gcKey;
		protected GridColumn gridTitle;
		protected GridColumn gridDescription;
		protected GridColumn gridFormula;
		protected GridColumn gridEffectiveDate;
		protected GridColumn gridExpireDate;
		protected GridColumn gridFormulaKey;

        #endregion gridcolumn definitions

        protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
