/*
 * Edits one global detail page definition in a modal window. InitView records the moniker, key,
 * page event name and link moniker in state and adds a component for the moniker under
 * "DetailPage". InitialLoad finds the component's IEventHandler property and binds the formula
 * boxes to it. It then loads the record when the key is positive and shows or hides the
 * bulk-update and log-type controls according to which properties the component's type has. Popup
 * handlers open child applets for the formula, the page setup, the activity and the unit type, and
 * write the chosen values back. OnSave clears an emptied formula, then adds or updates the
 * component and closes the window.
 */
using System;
using System.Reflection;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Data;
using Welririx.EventMaintenance.Types;

namespace Welririx.WorkManagement
{
	public class GlobalDetailPagesEditApplet : ChildVisualApplet
	{
		/// <summary>
		/// This is the ID under which the edited component is kept in CompList; every handler
		/// fetches the component through it.
		/// </summary>
		private const string DetailPageId = "DetailPage";
        private const string BulkUpdateOnlyCheckBoxId = "bulkUpdateOnlyCheckBox";
		private const string DisplayFormulaId = "ebDisplayFormula";
		private const string DisplayFormulaKeyId = "ebDisplayFormulaKey";

		/// <summary>
		/// Gets or sets the moniker of the WO detail page being edited.
		/// </summary>
		private string Moniker
		{
			get { return GetStateValue<string>("Moniker"); }
			set { SaveStateValue("Moniker", value); }
		}

		/// <summary>
		/// The name of the page event (ie. Render, Load) that this formula is being
		/// attached to.
		/// </summary>
		private string FormulaEventName
		{
			get { return GetStateValue<string>("FormulaEventName"); }
			set { SaveStateValue("FormulaEventName", value); }
		}

		/// <summary>
		/// This moniker is passed to both the formula popup and the detail page setup popup. Like
		/// the other properties, it lives in applet state, so it survives postbacks, and
		/// CleanUpStateSettings clears it.
		/// </summary>
		private string LinkToMoniker
		{
			get { return GetStateValue<string>("LinkToMoniker"); }
			set { SaveStateValue("LinkToMoniker", value); }
		}

		/// <summary>
		/// This is the primary key of the record to edit. The value 0, which comes from the
		/// three-argument InitView, means a new definition, and InitialLoad does not load it.
		/// </summary>
		private int DetailPageKey
		{
			get { return GetStateValue<int>("DetailPageKey"); }
			set { SaveStateValue("DetailPageKey", value); }
		}

		/// <summary>
		/// Holds the name of the component's IEventHandler property, found by SetFormulaProperty.
		/// It prefixes the ".HandlerKey" and ".Event.EventKey" paths used when reading and writing
		/// the formula.
		/// </summary>
		private string FormulaProperty
		{
			get { return GetStateValue<string>("FormulaProperty"); }
			set { SaveStateValue("FormulaProperty", value); }
		}

		/// <summary>
		/// Get's the url to the applet's page.
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/GlobalDetailPagesEdit.aspx"; }
		}

        /// <summary>
        /// This overload is used for adding a definition. Key 0 makes InitialLoad skip loading, so
        /// OnSave adds rather than updates while the component is not loaded.
        /// </summary>
        public Result InitView(object moniker, object linkToMoniker, object formulaEventName)
        {
            return InitView(moniker, linkToMoniker, formulaEventName, 0);
        }

		public Result InitView(object moniker, object linkToMoniker, object formulaEventName, object key)
		{
			Moniker = moniker.ToString();
			// Convert.ToInt32 turns a null key into 0, the add case. The ToString calls on the
			// other arguments require those arguments to be non-null.
			DetailPageKey = Convert.ToInt32(key);
			FormulaEventName = formulaEventName.ToString();
			LinkToMoniker = linkToMoniker.ToString();
			string title = LoadLocalString("Title");

			// Build a global detail page component from which the appropriate definition looks
			// like.
			IComponent globalDetailPage = CompList.Add(Moniker, DetailPageId);
			globalDetailPage = CompList.GetByID(DetailPageId);
			
			// The window height grows from 350 to 400 when the component's type has an
			// IsBulkUpdatable property, to make room for the bulk update group.
			int height = 350;
			if (IsBulkUpdateAvailable)
			{
				height += 50;
			}
			
			return OpenModalWindow(PageUrl, 750, height, title);
		}	

		protected override Result InitialLoad() 
		{
			Result result = base.InitialLoad();

			int key = DetailPageKey;
			IComponent detailPage = CompList.GetByID(DetailPageId);
			// SetFormulaProperty throws when no IEventHandler property exists. It runs first
			// because the formula bindings and FormulaProperty are needed by every later formula
			// step.
			SetFormulaProperty(detailPage);
			
			// A key of 0 (the add case) leaves the new component unloaded.
			if( key > 0 )
			{
				// load the component
				detailPage.PrimaryKey = key;
				detailPage.LoadByKey();
			}

			CheckBox checkboxBulkUpdate = GetBulkUpdateOnlyCheckBox();
			// Without an IsBulkUpdatable property, the checkbox is unbound and hidden, so it is
			// neither read nor written.
			if (!IsBulkUpdateAvailable)
			{
				checkboxBulkUpdate.Bind = "";
				checkboxBulkUpdate.Visible = false;
			}
			else
			{
				// The display formula box is enabled only when the page is not bulk updatable: the
				// formula of a page for bulk update only is never evaluated.
				bool isEnabled = !detailPage.GetProperty<bool>("IsBulkUpdatable");
				EnableControl(DisplayFormulaId, isEnabled);
			}

			// For component types without a LogType property, the log type box is unbound, loses
			// its moniker and popup button, and is hidden both by CSS and by Visible.
			if (detailPage.GetType().GetProperty("LogType") == null)
			{
				EditBox ebLogTypeCode = FindControl("ebLogTypeCode") as EditBox;
				ebLogTypeCode.Bind = "";
				ebLogTypeCode.Moniker = "";
				ebLogTypeCode.HasPopupButton = false;
				ebLogTypeCode.Style["display"] = "none";
				ebLogTypeCode.Visible = false;
			}
			result = SetupBulkUpdateSection();
			AlignChildControls("fieldsGroupBox", 14, 10);
			return result;
		}

		/// <summary>
		/// When bulk update applies, this fills the asset type list and shows the stored unit type;
		/// otherwise it hides the bulk update group. It returns the result of loading the asset
		/// types.
		/// </summary>
		private Result SetupBulkUpdateSection()
		{
			Result result = Result.Success;
			if (IsBulkUpdateAvailable)
			{
				result = LoadAssetTypes();
				if (result.IsSuccess)
				{
					// This relies on any component type that has an IsBulkUpdatable property also
					// implementing IGlobalWODetailPage, since UnitType is read from the cast
					// result.
					IGlobalWODetailPage woDetailPage = CompList.GetByID(DetailPageId) as IGlobalWODetailPage;
					SetControlValueContaining("unitTypeEditBox", woDetailPage.UnitType);
				}
			}
			else
			{
				DisableBulkUpdateSection();
			}
			return result;

		}

		private Result LoadAssetTypes()
		{
			Result result = Result.Success;
			DropDownBox assetTypesDropDown = FindControl("assetTypesDropDown") as DropDownBox;
			if (assetTypesDropDown != null)
			{
				IAssetTypeCollection collAssetTypes = NewComponent<IAssetTypeCollection>();
				// The ordering result and the load result are combined with +=, and the list is
				// filled only when the combined result is a success.
				result = collAssetTypes.SetOrderBy("Description", OrderByDirection.Ascending);
				result += collAssetTypes.Load();
				if (result.IsSuccess)
				{
					IGlobalWODetailPage woDetailPage = CompList.GetByID(DetailPageId) as IGlobalWODetailPage;
					// A first "none" item with an empty value is selected by default.
					// OnAssetTypesDropDown_SelectChange maps that empty value to
					// NullDefault.IntDefault.
					assetTypesDropDown.AddItem(new DropDownItem(LoadLocalString("AssetTypeDropDownNoneDisplayText"), "", ""));
					assetTypesDropDown.SelectedIndex = 0;
					string selectedAssetValue = "";
					DropDownItem ddi;
					foreach (IAssetType at in collAssetTypes)
					{
						// Only asset types with a purchased license family are listed. The
						// component's current asset type is pre-selected only if it passes this
						// filter; otherwise the "none" item stays selected.
						if (at.HasPurchasedLicenseFamily())
						{
							ddi = new DropDownItem(at.Description, at.AssetType.ToString(), "");
							assetTypesDropDown.AddItem(ddi);
							if (woDetailPage.AssetType.AssetType == at.AssetType)
							{
								selectedAssetValue = at.AssetType.ToString();
							}
						}
					}
					if (!string.IsNullOrEmpty(selectedAssetValue))
					{
						assetTypesDropDown.SelectedValue = selectedAssetValue;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Unbinds every searchable control in the bulk update group, turns off HasPopupButton
		/// wherever it exists, and hides the group. It has an effect only when
		/// IsBulkUpdateAvailable is false.
		/// </summary>
		private void DisableBulkUpdateSection()
		{
			if (!IsBulkUpdateAvailable)
			{
				GroupBox gb = FindControl("bulkUpdateGroupBox") as GroupBox;
				foreach (object ctrl in gb.Controls)
				{
					if (ctrl is ISearchableControl)
					{
						ISearchableControl iCtrl = ctrl as ISearchableControl;
						iCtrl.Bind = "";
						iCtrl.Moniker = "";
						// Reflection is used because HasPopupButton is not part of
						// ISearchableControl; controls without that property are only unbound.
						PropertyInfo prop = iCtrl.GetType().GetProperty("HasPopupButton");
						if (prop != null)
						{
							prop.SetValue(iCtrl, false, null);
						}
					}
				}
				gb.Visible = false; // do not process updatable on detail page setup
			}
		}

		/// <summary>
		/// This is true when the component's runtime type has a public IsBulkUpdatable property,
		/// whatever that property's value is. It is computed by reflection on every call.
		/// </summary>
		private bool IsBulkUpdateAvailable
		{
			get
			{
				IComponent detailPage = CompList.GetByID(DetailPageId);
				return detailPage.GetType().GetProperty("IsBulkUpdatable") != null;
			}
		}

		/// <summary>
		/// The lookup tries the exact ID first and then falls back to GetControlValContaining. It
		/// returns null if neither gives a CheckBox.
		/// </summary>
		private CheckBox GetBulkUpdateOnlyCheckBox()
		{
			CheckBox bulkUpdateOnlyBox = null;
			bulkUpdateOnlyBox = FindControl(BulkUpdateOnlyCheckBoxId) as CheckBox;
			bulkUpdateOnlyBox = bulkUpdateOnlyBox ?? GetControlValContaining(BulkUpdateOnlyCheckBoxId) as CheckBox;
			return bulkUpdateOnlyBox;
		}

		/// <summary>
		/// Returns the parsed handler key of the formula property, e.g. "42" gives 42. Unparsable
		/// text gives 0, not the initial 1, because TryParse overwrites its out value on failure.
		/// </summary>
		private int GetFormulaKey(IComponent detailPage)
		{
			int formulaKey = 1; // None
			int.TryParse(detailPage.GetProperty(FormulaProperty + ".HandlerKey").ToString(), out formulaKey);
			return formulaKey;
		}

		/// <summary>
		/// Retrieves IEventHandler property from detailpage and sets the
		/// editbox bind properties
		/// </summary>
		/// <param name="detailPage"></param>
		private void SetFormulaProperty(IComponent detailPage)
		{
			// When several properties have type IEventHandler, the last one returned by
			// GetProperties wins, and the order GetProperties returns is not guaranteed.
			string formulaProperty = "";

			PropertyInfo[] detailProps = detailPage.GetType().GetProperties();
			foreach(PropertyInfo prop in detailProps)
			{
				if (prop.PropertyType == typeof(IEventHandler))
				{
					formulaProperty = prop.Name;
				}
			}

			// Throws a ResultException naming the moniker when no such property exists, so
			// InitialLoad fails before any binding is made.
			if (string.IsNullOrEmpty(formulaProperty))
			{
				throw new ResultException(new Result(-1, ResultSeverity.Error, string.Format("Unable to find required property with return value of IEventHandler on {0}", GetStateValue("Moniker"))));
			}
			FormulaProperty = formulaProperty;

			EditBox ebDisplayFormula = FindControl(DisplayFormulaId) as EditBox;
			EditBox ebFormulaKey = FindControl(DisplayFormulaKeyId) as EditBox;
			// The binding paths are DetailPage.<property>.HandlerDisplayName and
			// DetailPage.<property>.HandlerKey; for a property named X, the key box binds to
			// DetailPage.X.HandlerKey.
			ebDisplayFormula.Bind = string.Format("DetailPage.{0}.HandlerDisplayName", FormulaProperty);
			ebFormulaKey.Bind = string.Format("DetailPage.{0}.HandlerKey", FormulaProperty);
		}

		public Result OnFormulaPopup()
		{
			Result result = Result.Success;
			string eventName = FormulaEventName; 
			IComponent detailPage = CompList.GetByID(DetailPageId);
			string moniker = LinkToMoniker;
			int key = GetFormulaKey(detailPage);
			// Key 1 (the "None" default) is sent to the popup as 0, and other keys pass through
			// unchanged: 1 becomes 0, while 7 stays 7.
			key = key == 1 ? 0 : key;
			object[] paramArray = new object[] {true, moniker, eventName, key, 0, "Select a formula", 0, 0, 0 };
			EventDelegate eventDelegate = new EventDelegate(OnFormulaPopup_Closed);
            result = CallChildApplet("Welririx.EventMaintenance.FormulaPopupApplet", eventDelegate, paramArray);
            return result;
		}

		public Result OnFormulaPopup_Closed(params object[] values)
		{
			Result result = Result.Success;
			// Only a two-value result counts as a selection. values[0] is parsed as the new
			// handler key, and unparsable text gives 0 because TryParse overwrites the 1.
			if (values.Length == 2)
			{
				IComponent detailPage = CompList.GetByID(DetailPageId);
				if (detailPage != null)
				{
					int formulaKey = 1;
					int.TryParse(values[0].ToString(), out formulaKey);
					detailPage.SetProperty(FormulaProperty + ".HandlerKey", formulaKey);
				}
			}
			return result;
		}

		public Result EnableFormula(string formulaEditBox, string enableValue)
		{
			Result result = Result.Success;
			// Null is treated as empty, so any value other than "true" in any letter case disables
			// the control.
			enableValue = enableValue ?? "";

			bool enable = enableValue.ToLower() == "true";
			return EnableControl(formulaEditBox, enable);
		}

		public Result OnDetailPageSetupPopup()
		{
			Result result = Result.Success;
			IComponent detailPageComponent = CompList.GetByID(DetailPageId);
			string linkToMoniker = LinkToMoniker;
			EventDelegate eventDelegate = new EventDelegate(OnDetailPageSetupPopup_Closed);
			// Passes the component and the link moniker to the setup applet; when it closes, the
			// first returned value becomes ClassName.
			result = CallChildApplet("Welririx.Core.DetailPageSetup.DetailPageSetupApplet", eventDelegate, detailPageComponent, linkToMoniker);
			return result;
		}

		public Result OnDetailPageSetupPopup_Closed(params object[] values)
		{
			Result result = Result.Success;

			// Exceptions from SetProperty are returned as an error result instead of propagating
			// to the caller.
			try
			{
				if(values.Length > 0)
				{
					IComponent detailPageComponent = CompList.GetByID(DetailPageId);
					detailPageComponent.SetProperty("ClassName", values[0]);
				}
			}	
			catch(Exception ex)
			{
				result = new Result(-1, ResultSeverity.Error, ex);
			}	

			return result;
		}

		public Result OnActivityPopup()
		{
			Result result = Result.Success;
			// Takes the value of the control that raised the event (VContext.SourceID) and hands
			// it to the activity popup.
			string activityEditBoxId = GetControlValContaining<string>(this.VContext.SourceID);
			object[] values = new object[] { activityEditBoxId };
			result = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(OnActivityPopup_Closed), values);
			return result;
		}

		public Result OnActivityPopup_Closed(params object[] values)
		{
			Result result = Result.Success;
			if(values.Length > 0)
			{
				// The first returned value is written into the activity code box.
				string activity = values[0].ToString();
				result = SetControlValueContaining("ebActivityCode", activity);
			}
			return result;
		}

		public Result OnAssetTypesDropDown_SelectChange()
		{
			Result result = Result.Success;
			// An empty value (the "none" item) stores NullDefault.IntDefault. Otherwise the value
			// is parsed, and unparsable text gives 0.
			string selectedAssetType = GetControlValContaining<string>("assetTypesDropDown");
			IGlobalWODetailPage woDetailPage = CompList.GetByID(DetailPageId) as IGlobalWODetailPage;
			if (!string.IsNullOrEmpty(selectedAssetType))
			{
				int selectedAssetTypeInt = 0;
				int.TryParse(selectedAssetType, out selectedAssetTypeInt);
				woDetailPage.AssetType.AssetType = selectedAssetTypeInt;
			}
			else
			{
				woDetailPage.AssetType.AssetType = NullDefault.IntDefault;
			}
			return result;

		}

		public Result OnUnitTypeEditBoxPopup()
		{
			Result result = Result.Success;
			string selectedAssetType = GetControlValContaining<string>("assetTypesDropDown");
			// If the value is empty or "none" in any letter case, the user is asked to pick an
			// asset type first, and no search window opens.
			if (!string.IsNullOrEmpty(selectedAssetType) && selectedAssetType.ToLower()!="none")
			{
				string assetMoniker = BaseClassUtil.GetAssetMonikerFromTypeCode(Converter.CastToInt(selectedAssetType));
				// The property path is the last dot-separated segment of the asset moniker plus
				// ".UnitType.Code"; for example, "A.B.Pump" gives "Pump.UnitType.Code".
				string property = assetMoniker.Substring(assetMoniker.LastIndexOf(".") + 1) + ".UnitType.Code";
				result = OpenGenericSearchWindow(new EventDelegate(OnUnitTypeEditBoxPopup_Closed), true, true, assetMoniker, property);
			}
			else
			{
				result = OpenMessageBox(LoadLocalString("UnitTypeNoAssetTypeSelected"), CmdShowMessageBox.MessageBoxType.Ok);
			}
			return result;
		}

		public Result OnUnitTypeEditBoxPopup_Closed(params object[] values)
		{
			Result result = Result.Success;
			// Only a GridState with at least one selected row and one cell is used. The first cell
			// of the first selected row is taken as the unit type and written both to the box and
			// to the component.
			if (values.Length > 0 && values[0] is GridState)
			{
				var gs = values[0] as GridState;
				if (gs.SelectedRows.Count > 0 && gs.SelectedRows[0].Cells.Count > 0)
				{
					string selectedUnitType = gs.SelectedRows[0].Cells[0].Value.ToString();
					IGlobalWODetailPage woDetailPage = CompList.GetByID(DetailPageId) as IGlobalWODetailPage;
					SetControlValueContaining("unitTypeEditBox", selectedUnitType);
					woDetailPage.UnitType = selectedUnitType;
				}
			}
			return result;
		}

		public Result OnSave()
		{
			Result result = Result.Success;
			IComponent detailPage = CompList.GetByID(DetailPageId);

			// An empty display formula box means no formula: the handler key is set to null and
			// Event.EventKey is set to 1 before saving.
			string displayFormula = GetControlValContaining<string>(DisplayFormulaId);
			if (string.IsNullOrEmpty(displayFormula))
			{
				detailPage.SetProperty(FormulaProperty + ".HandlerKey", null);
				detailPage.SetProperty(FormulaProperty + ".Event.EventKey", 1);
			}

			// A loaded component (opened with a positive key) is updated, and any other is added.
			// The window closes only on success and stays open on failure.
			if (detailPage.IsLoaded)
				result = (Result)detailPage.Update();
			else
				result = (Result)detailPage.Add();

			if (result.IsSuccess)
				result = CloseModalView();

			return result;
		}
		

		/// <summary>
		/// Clears every state value written by the properties above, so this list must be kept in
		/// step whenever a new state property is added.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("Moniker");
			ClearStateValue("DetailPageKey");
			ClearStateValue("FormulaEventName");
			ClearStateValue("FormulaProperty");
			ClearStateValue("LinkToMoniker");
		}

	}
}
