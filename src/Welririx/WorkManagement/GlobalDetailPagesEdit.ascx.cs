/*
 * Declares the server controls of the detail page edit form, with IDs that
 * GlobalDetailPagesEditApplet looks up: a fields group, formula and formula key boxes, and a
 * bulk-update group with its checkbox, asset type drop-down and unit type box. Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Core.Business;
using Welririx.Core.ViewState;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.EventMaintenance.Types;
using Welririx.AssetManagement;
using Welririx.Core.Attribute;

namespace Welririx.WorkManagement
{
	public class GlobalDetailPagesEdit : Welririx.UI.Web.Controls.Page
	{
		protected HtmlForm Form1;
		protected NavigationBar nbDetail;
		protected GroupBox fieldsGroupBox;
		protected EditBox ebDescription;
		protected EditBox ebTitle;
		protected EditBox ebLogTypeCode;
		protected EditBox ebDisplayFormula;
		protected EditBox ClassName;

		protected EditBox ebEffectiveDate;
		protected EditBox ebExpireDate;
		protected EditBox ebDisplayFormulaKey;
		/// <summary>
		/// The applet hides this group and unbinds its searchable controls when the edited
		/// component has no IsBulkUpdatable property.
		/// </summary>
		protected GroupBox bulkUpdateGroupBox;
		protected CheckBox bulkUpdateOnlyCheckBox;
		protected EditBox ebActivityCode;
		protected DropDownBox assetTypesDropDown;
		protected EditBox unitTypeEditBox;
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
