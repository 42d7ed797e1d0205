/*
 * Totals the costs of roadway work orders for a web search applet and shows them in a grid, either
 * one row per work order or grouped by activity, area, asset, responsibility, maintenance type,
 * problem, project, day or month. OnSearch builds a filter from the base search criteria, the
 * yes/no dropdowns, a linear distance window and, when nothing else has narrowed the search, a
 * charge-date subquery. It then loads the work orders, warning when more than 10,000 come back,
 * and removes those failing the feature-type filter. SendToGrid reads the charge-date range,
 * report unit and distance window into fields and builds grid and DataTable columns that line up
 * by position. For each row or group it sums eight cost categories, scaled by how much of each
 * work order lies inside the window, and divides by roadway and lane length in the chosen unit.
 * The fields are kept in view state between requests, and ZoomRule passes them to a popup applet
 * that shows the detail behind a clicked cell.
 */
using System;
using Welririx;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Configuration;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Design;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Roadway;
using Welririx.Search;
using System.Collections;
using System.Data;
using System.Xml;
using System.Collections.Generic;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Search applet whose results tab is a cost grid rather than a plain record list; every public
	/// Rule_ and On method is driven by the page, and the private helpers share the fields below as
	/// working state for a single search.
	/// </summary>
	public class RoadwayCostViewerApplet : SearchApplet
	{   
		#region Member Variables
		/// <summary>
		/// Path, relative to ServerApplication.Path, of the XML file whose
		/// ROADWAY/UNITSOFMEASURE/UOM nodes list the units offered for reporting.
		/// </summary>
		protected const string CONFIGFILENAME		= @"/AssetManagement.config";

		/// <summary>
		/// Set by GetAdditionalSearchPreferences when either end of the charge-date range is filled
		/// in; while true, work orders whose cost query comes back with no data are left out of the
		/// totals.
		/// </summary>
		private bool m_AllowOnlyValidChargeDate = false;
		/// <summary>
		/// Charge-date bounds used by IsValidChargeDate; NullDefault.DateTimeDefault means that
		/// side of the range is open. They are not saved in view state, so
		/// GetAdditionalSearchPreferences recomputes them before each use.
		/// </summary>
		private DateTime m_dtChargeFrom 			= NullDefault.DateTimeDefault; 
		private DateTime m_dtChargeTo 				= NullDefault.DateTimeDefault;
		/// <summary>
		/// Set to "_" when one of the groups is the placeholder for work orders with a blank
		/// grouping value.
		/// </summary>
		private string m_subTotalTypeValueSpecial 	= "";
		/// <summary>
		/// Foot multiplier of the selected report unit, taken from the ddbReportUnits item value.
		/// Lengths in feet are divided by it, and zero leaves them in feet.
		/// </summary>
		private double m_ReportUnitsMultiplier;
		/// <summary>
		/// Display name of the report unit, recovered from the config by matching the multiplier
		/// and used to label the cost-per-unit columns.
		/// </summary>
		private string m_ReportUnits;
		private string m_subTotalType 				= "";
		/// <summary>
		/// Search window in feet along the roadway. A value of 0 on either side means no limit in
		/// the length and percentage helpers, and -1 is only the initial value before a search is
		/// read.
		/// </summary>
		private double m_srchDistanceFromFt 		= -1;
		private double m_srchDistanceToFt 			= -1;
		/// <summary>
		/// When true, each work order's cost query also pulls costs from work orders on assets
		/// linked to its asset through RWCOMP.
		/// </summary>
		private Boolean m_bAttachedAssets;
		/// <summary>
		/// Asset keys whose linked-asset costs have already been queried in the current SendToGrid
		/// pass; SendToGrid clears it at the start.
		/// </summary>
		private ArrayList m_alAssetKeys;
		#endregion
		//
		// Constructors
		//
		public RoadwayCostViewerApplet(){}
	  
		#region Applet Overrides
	
		/// <summary>
		/// Creates the asset-key list so that SendToGrid can clear it before any state has been
		/// restored.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();
			m_alAssetKeys = new ArrayList();
			return result;
		}

		/// <summary>
		/// Called to get applet state settings from a dataset.  
		/// The dataset that this pulls the settings from is retrieved as part of the
		/// <see cref="Welririx.UI.Web.WebApplet.ViewContext"/>.  It shouldn't be manipulated directly.
		/// </summary>
		/// <returns>A <see cref="Welririx.Core.Result"/> containing the results of the operation.</returns>
		protected override Result RetrieveStateSettings()
		{
			// Restores the nine fields saved by SaveStateSettings. The keys here, in
			// SaveStateSettings and in CleanUpStateSettings must stay identical or a field comes
			// back unset.
			Result result = base.RetrieveStateSettings();
			m_subTotalType = (String)GetStateValue("mSUBTOTALTYPE");
			m_AllowOnlyValidChargeDate = (bool)GetStateValue("mb_CHARGEDATE");
			m_subTotalTypeValueSpecial = (String)GetStateValue("mSUBTOTALTYPEVALUE");
			m_srchDistanceToFt = (double)GetStateValue("mSRCHDISTTOFT");
			m_srchDistanceFromFt = (double)GetStateValue("mSRCHDISTFROMFT");
			m_ReportUnitsMultiplier = (double)GetStateValue("mReportUnitsMultiplier");
			m_ReportUnits = (String)GetStateValue("mReportUnits");
			m_bAttachedAssets = (bool)GetStateValue("mBAttachedAssets");
			// The list is the object that was saved, so it carries the asset keys gathered by the
			// last search.
			m_alAssetKeys = (ArrayList)GetStateValue("mALAssetKeys");				

			return result;
		}

		/// <summary>
		/// Called to save the applet state settings.  This should be called after any changes have
		/// been made to the state settings.
		/// </summary>
		/// <param name="final">Set this to true if the applet state should not be updated any more
		/// during this request cycle.</param>
		protected override void SaveStateSettings(bool final)
		{
			// Writes the same nine keys that RetrieveStateSettings reads back; the charge dates
			// are left out because they are rebuilt from the page controls.
			base.SaveStateSettings(final);
			SaveStateValue("mSUBTOTALTYPE",m_subTotalType);
			SaveStateValue("mb_CHARGEDATE",m_AllowOnlyValidChargeDate);
			SaveStateValue("mSUBTOTALTYPEVALUE",m_subTotalTypeValueSpecial);
			SaveStateValue("mSRCHDISTTOFT",m_srchDistanceToFt);
			SaveStateValue("mSRCHDISTFROMFT",m_srchDistanceFromFt);
			SaveStateValue("mReportUnitsMultiplier",m_ReportUnitsMultiplier);
			SaveStateValue("mReportUnits",m_ReportUnits);
			SaveStateValue("mBAttachedAssets",m_bAttachedAssets);
			SaveStateValue("mALAssetKeys",m_alAssetKeys);
		}

		protected override void CleanUpStateSettings()
		{
			// Removes every key written by SaveStateSettings so no grouping or unit settings carry
			// over once the applet's state is discarded.
			base.CleanUpStateSettings();
			ClearStateValue("mSUBTOTALTYPE");
			ClearStateValue("mb_CHARGEDATE");
			ClearStateValue("mSUBTOTALTYPEVALUE");
			ClearStateValue("mSRCHDISTTOFT");
			ClearStateValue("mSRCHDISTFROMFT");
			ClearStateValue("mReportUnitsMultiplier");
			ClearStateValue("mReportUnits");
			ClearStateValue("mBAttachedAssets");
			ClearStateValue("mALAssetKeys");
		}
   
		public override Result InitView()
		{
			Result result = Result.Success;
			// Every tab of this applet is hosted on the shared cost viewer page; the search and
			// list contents are loaded later by Rule_swpSearch and Rule_swpList.
			result = SetViewPage(PagePath + "/CostViewers/WorkOrderCostViewer.aspx");
			return result;
		}

		/// <summary>
		/// Perform the initial loading of data
		/// </summary>
		/// <param name="id">The record Id</param>
		/// <returns>A Welririx.Core.Result</returns>
		protected override Result InitialLoad (string id)
		{
			Result result = Result.Success;
			// The tab title is set before the base load so it is in place whatever the base class
			// loads.
			result += SetViewTabTitle("Roadway Cost Viewer");
			result += base.InitialLoad(id);
			return result;
		}
		public Result Rule_swpSearch(params object[] keys)
		{
			Result result = Result.Success;
			// keys[0] is the tab id to fill and VContext.SourceID the control that triggered the
			// rule; the search form control is loaded before the dropdown is looked up, because
			// FindControl can only find ddbReportUnits once the form is on the page.
			result = FillTab(VContext.SourceID, (string)keys[0],  PagePath + "/CostViewers/RoadwayCostViewer_Search.ascx");
			
			//Set up any drop downs here...
			DropDownBox oddbReportUnits = (DropDownBox) this.FindControl("ddbReportUnits");
			// Cleared first so that refilling the tab does not add each unit a second time.
			oddbReportUnits.Items.Clear();
			XmlDocument doc = null;
			// If the config cannot be loaded the dropdown stays empty and the failure is returned
			// to the caller.
			result += XmlUtils.LoadXMLDomFromFile(ServerApplication.Path + CONFIGFILENAME, ref doc);
			if(result.IsSuccess)
			{
				XmlNodeList uomNodes = doc.SelectNodes("//ROADWAY/UNITSOFMEASURE/UOM");
				foreach(XmlNode node in uomNodes)
				{
					// Each UOM node names a linear unit; the item shows the unit's name and
					// carries its foot multiplier as the value. GetAdditionalSearchPreferences
					// reverses this by matching the multiplier back to a unit name.
					string name = node.Attributes["name"].Value;
					LinearUnit uom = ServerApplication.UnitsOfMeasureConfig.GetLinearUnit(name);
					string unitName = uom.UnitName;
					string multiplier = uom.FootMultiplier.ToString();
					oddbReportUnits.Items.Add(new DropDownItem(unitName, multiplier.ToString(), ""));
				}
			}


			return result;
		}
		
		public Result Rule_swpList(params object[] keys)
		{
			Result result = Result.Success;
			// The results are always placed on the "tpViewer" tab; keys[0] names the list tab to
			// fill, and SendToGrid passes "tpList".
			result =  FillTab("tpViewer", (string)keys[0], PagePath + "/CostViewers/RoadwayCostViewer_List.ascx");

			return result;
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// Launches the Activity Definition Popup Applet When the Activity Popup Button is Selected.
		/// </summary>
		public Result ActivityDefnPopupSearch()
		{
			Result result = Result.Success;
			object[] p_entityKeys = new object[1];
			string strDefault = null;

			// The current text of the triggering control is passed as the popup's only key, so the
			// popup can open on what the user has already typed.
			strDefault = GetControlValue(VContext.SourceID).ToString();
			p_entityKeys[0] = strDefault;

			// ActvityDefnPopupClosed is registered as the callback, so the code chosen in the
			// popup comes back through it.
			result = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(ActvityDefnPopupClosed), p_entityKeys);
			return  result;
		}

		/// <summary>
		/// Activity Definition Popup Closed, Sets the Activity control accordingly.
		/// </summary>
		/// <param name="val"> Activity Code.</param>
		/// <returns>A <see cref="Welririx.Core.Result"/> containing the results of the operation.</returns>
		public Result ActvityDefnPopupClosed(params object[] val)
		{
			Result result = Result.Success;
			// An empty result means the popup was closed without a choice, and the activity box is
			// left unchanged.
			if(val.Length > 0)
			{
				string activity = (string)val[0];
				
				// Control names are decorated, so the activity box is found by suffix; only the
				// first name ending in "ebActivity" that the enumeration returns is set.
				System.Collections.IDictionaryEnumerator oEnumerator = this.VContext.ControlValues.GetEnumerator();
				while(oEnumerator.MoveNext())
				{
					string keyName = oEnumerator.Key.ToString();
					if(keyName.EndsWith("ebActivity"))
					{
						result = SetControlValue(keyName, activity );
						break;
					}
				}
			}
			return result;
		}

		public Result OnPopupAreaSelected()
		{
			Result result = Result.Success;
			// The asset control's dropdown value is an applet type name; the area popup can only
			// open once an asset kind has been chosen.
			string ddlSelected = (string)GetControlValue(GetDecoratedName("AssetControl1_ddl"));
			string assetKind = "";
			if((ddlSelected != "") && (ddlSelected != "Welririx.AssetManagement.AssetControl_NULLApplet"))
			{
				string productCode = "";
				//Replace the "Welririx.AssetManagement.AssetControl_" part of the string so it
				//doesn't mess up the next step (GetProductFamilyFromTable), also take the "Applet"
				//  off the end, as it will cause discrepencies when used by Applet(s).
				ddlSelected = ddlSelected.Replace("Welririx.AssetManagement.AssetControl_", "");
				// Replace removes every "Applet" in the string, not just a trailing one. For
				// example, "Welririx.AssetManagement.AssetControl_XApplet" becomes "X" here, the
				// product family lookup gives F, and the popup then searches
				// "Welririx.AssetManagement.F.X" on "X.Area.Code".
				assetKind = ddlSelected.Replace("Applet", "");
				productCode = BaseClassUtil.GetProductFamilyFromTable(assetKind);
				
				string paramAssetType = "Welririx.AssetManagement." + productCode + "." + assetKind;
				string paramCodeName = assetKind + ".Area.Code";
				result += SystemPopupSearch(paramAssetType, paramCodeName);
		}
		else
		{
			// With no asset kind chosen, the "SelectAsset" message is shown as a validation
			// message against the area box instead of opening a popup.
			result += DisplayMessage("SelectAsset", "ebArea");
		}
			
		return result;
		}
		
		public Result OnPopupSubAreaSelected()
		{
			Result result = Result.Success;			
			
			string ddlSelected = (string)GetControlValue(GetDecoratedName("AssetControl1_ddl"));
			string assetKind = "";
			// Same derivation of asset kind and type as OnPopupAreaSelected; only the code
			// property and the control that receives the message differ.
			if((ddlSelected != "") && (ddlSelected != "Welririx.AssetManagement.AssetControl_NULLApplet"))
			{
				string productCode = "";
			
				//Replace the "Welririx.AssetManagement.AssetControl_" part of the string so it
				//doesn't mess up the next step (GetProductFamilyFromTable), also take the "Applet"
				//  off the end, as it will cause discrepencies when used by Applet(s).
				ddlSelected = ddlSelected.Replace("Welririx.AssetManagement.AssetControl_", "");
				assetKind = ddlSelected.Replace("Applet", "");

				productCode = BaseClassUtil.GetProductFamilyFromTable(assetKind);
				string paramAssetType = "Welririx.AssetManagement." + productCode + "." + assetKind;
				// Searches on the sub-area code of the derived asset type.
				string paramCodeName = assetKind + ".SubArea.Code";
				result += SystemPopupSearch(paramAssetType, paramCodeName);
		}
		else
		{
			// Attaches the "SelectAsset" validation message to the sub-area box when no asset kind
			// has been chosen.
			result += DisplayMessage("SelectAsset", "ebSubArea");
		}
			
		return result;
		}

		#endregion

		#region DisplayMessage
		/// <summary>
		/// This function calls the LoadLocalstring and AddServerCommand functions to
		/// display the user messages in the javascript alert box.
		/// </summary>
		/// <param name="p_strMsgID">The message id from the local strings file.</param>
		/// <param name="p_strControlID"> The controlid to search for.</param>
		/// <returns> <see cref="Welririx.Core.Result"/>The operation result.</returns>

		private Result DisplayMessage(string p_strMsgID, string p_strControlID)
		{

			Result result = Result.Success;
			string strDefault = NullDefault.StringDefault;

			// The message text comes from the local strings under p_strMsgID; if it cannot be
			// loaded, nothing is shown and the failure is returned.
			result += ServerApplication.Strings.LoadLocalString(ref strDefault, this, p_strMsgID);
			if(result.IsSuccess)
			{
				// Passing NullDefault.StringDefault as the control id shows a message box; any
				// other id shows the text as a validation message on that decorated control.
				if(p_strControlID.Equals(NullDefault.StringDefault))
				{
					result += OpenMessageBox(strDefault, CmdShowMessageBox.MessageBoxType.Exclamation);
				}
				else
				{
					result += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_strControlID),strDefault));
				}
			}

			return  result;
		}

		#endregion

		#region BuildParentGrid
		/// <summary>
		/// Rebuilds the gdSearch columns and returns an empty DataTable whose columns follow the
		/// same order: first the grouping columns, then subtotal, cost per unit, cost per lane unit
		/// and the eight cost categories. AddRowToDataTable fills rows by position, so both
		/// sequences must stay in step.
		/// </summary>
		public Result BuildParentGrid(out DataTable dataTable, string subTotalType)
		{
			Result result = Result.Success;
			dataTable = new DataTable();

			Welririx.UI.Web.Controls.Grid gridSearch = (Welririx.UI.Web.Controls.Grid)FindControl("gdSearch");
			// When the grid is not on the page, the DataTable is returned with no columns.
			if (gridSearch!=null)
			{
				gridSearch.Columns.Clear();
				//Set subtype total
				result += AddSubtotalTypeGridColumns (gridSearch, subTotalType, ref dataTable);
				result += AddCommonGridColumns (gridSearch, ref dataTable);
			}
			return result;
		}

		/// <summary>
		/// Adds the leading column or columns for the chosen grouping and sets the grid to sort
		/// ascending on them. An unrecognised grouping adds no leading column, which leaves only
		/// the common columns.
		/// </summary>
		private Result AddSubtotalTypeGridColumns(Grid gridSearch, string subTotalType, ref DataTable dataTable)
		{			
			Result result = Result.Success;

			string colTitle = "";
			//Sort the subtotal column
			gridSearch.SortAscending = true;

			if (subTotalType == "Activity")
			{
				// Grouping columns are zoom columns: clicking one calls ZoomRule with the cell's
				// own value.
				result += AddSingleColumnToGrid(gridSearch,"gcActivity","Activity", false, true);
				gridSearch.SortColumn = "gcActivity";
				dataTable.Columns.Add ("gcActivity", typeof(String));
			}
			else if (subTotalType == "Area")
			{
				result += AddSingleColumnToGrid(gridSearch,"gcArea","Area", false, true);
				gridSearch.SortColumn = "gcArea";
				dataTable.Columns.Add ("gcArea", typeof(String));
			}
			else if (subTotalType == "Asset")
			{
				result += AddSingleColumnToGrid(gridSearch,"gcAsset","Asset", false, true);
				dataTable.Columns.Add ("gcAsset", typeof(String));
				gridSearch.SortColumn = "gcAsset";
			}
			else if (subTotalType == "Responsibility")
			{
				result += AddSingleColumnToGrid(gridSearch,"gcResponsibility","Responsibility", false, true);
				gridSearch.SortColumn = "gcResponsibility";
				dataTable.Columns.Add ("gcResponsibility", typeof(String));
			}
			else if (subTotalType == "MaintenanceType")		
			{
				result += AddSingleColumnToGrid(gridSearch,"gcMaintenanceType","MaintenanceType", false, true);
				gridSearch.SortColumn = "gcMaintenanceType";
				dataTable.Columns.Add ("gcMaintenanceType", typeof(String));
			}
			else if (subTotalType == "Problem")
			{
				result += AddSingleColumnToGrid(gridSearch,"gcProblem","Problem", false, true);
				gridSearch.SortColumn = "gcProblem";
				dataTable.Columns.Add ("gcProblem", typeof(String));
			}
			else if (subTotalType == "Project")
			{			
				result += AddSingleColumnToGrid(gridSearch,"gcProject","Project", false, true);
				gridSearch.SortColumn = "gcProject";
				dataTable.Columns.Add ("gcProject", typeof(String));
			}
			else if (subTotalType == "Daily")
			{			
				// The day column holds real DateTime values shown as short dates, so the zoom
				// value reaching ZoomRule is a DateTime.
				colTitle = "Daily";
				result += LoadLocalString(ref colTitle, colTitle);
				GridColumn gc = new GridColumn("gcDaily",colTitle);
				gc.Width = 150;
				gc.DataType = DataType.Date;
				gc.Format = EditBox.TextFormats.ShortDate;
				gc.ZoomRule = "ZoomRule";
				gc.ZoomColumn = "gcDaily";
				gridSearch.Columns.Add(gc);

				gridSearch.SortColumn = "gcDaily";
				dataTable.Columns.Add ("gcDaily", typeof(System.DateTime));				
			}

			else if (subTotalType == "Monthly")
			{			
				colTitle = "Monthly";
				result += LoadLocalString(ref colTitle, colTitle);
				// The visible month column holds a text label such as "March / year", while
				// zooming reads the hidden date column. This lets ZoomRule receive the first day
				// of the month and not the label.
				GridColumn gc = new GridColumn("gcMonthly",colTitle);
				gc.Width = 150;
				gc.ZoomRule = "ZoomRule";
				gc.ZoomColumn = "gcMonthlyHidden";
				gridSearch.Columns.Add(gc);

				// Never shown; it carries the month's first day for zooming, and DataTable column
				// order must match the order in which AddRowToDataTable supplies the label and
				// then the date.
				gc = new GridColumn("gcMonthlyHidden","MonthlyHide");
				gc.DataType = DataType.Date;
				gc.HideAlways = true;
				gc.Format = EditBox.TextFormats.ShortDate;
				gridSearch.Columns.Add(gc);

				gridSearch.SortColumn = "gcMonthly";
				dataTable.Columns.Add ("gcMonthly", typeof(String));
				dataTable.Columns.Add ("gcMonthlyHidden", typeof(System.DateTime));				
			}
			else if (subTotalType == "None")
			{
				// With no grouping, each row is one work order, with five leading columns in the
				// order of the values FormatSubTotalTypeNone passes: number, activity, asset type,
				// unit id and completed date.
				colTitle = "WorkOrderNum";
				result += LoadLocalString(ref colTitle, colTitle);
				GridColumn gc = new GridColumn("gcWorkOrderNum", colTitle);
				gc.Width = 150;
				// The work order number opens the work order viewer applet directly instead of
				// going through ZoomRule.
				gc.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";
				gc.ZoomColumn = "gcWorkOrderNum";
				gc.DataType = DataType.String;
				gridSearch.Columns.Add(gc);
				dataTable.Columns.Add ("gcWorkOrderNum", typeof(String));

				result += AddSingleColumnToGrid(gridSearch,"gcActivity","Activity", false, false);
				dataTable.Columns.Add ("gcActivity", typeof(String));

				result += AddSingleColumnToGrid(gridSearch,"gcAssetType","AssetType", false, false);
				dataTable.Columns.Add ("gcAssetType", typeof(String));
								
				result += AddSingleColumnToGrid(gridSearch,"gcUnitID","UnitID", false, false);
				dataTable.Columns.Add ("gcUnitID", typeof(String));
				
				colTitle = "Completed";
				result += LoadLocalString(ref colTitle, colTitle);
				gc = new GridColumn("gcCompleted",colTitle);
				gc.DataType = DataType.Date;
				gc.Format = EditBox.TextFormats.ShortDate;
				gridSearch.Columns.Add(gc);
				dataTable.Columns.Add ("gcCompleted", typeof(System.DateTime));
				
				gridSearch.SortColumn = "gcWorkOrderNum";
			}
			return result;
		}

		/// <summary>
		/// Adds the eleven columns common to every layout. The order of the eight cost columns
		/// (contractor, labor, material, tool, vehicle, extra item, plant equipment, fleet
		/// equipment) matches the index 0 to 7 that GetCostDataForSingleWorkOrder gives its cost
		/// tables.
		/// </summary>
		private Result AddCommonGridColumns(Grid gridSearch, ref DataTable dataTable)
		{
			Result result = Result.Success;
			string colTitle = "Subtotal";

			result += LoadLocalString(ref colTitle, colTitle);
			GridColumn gc = new GridColumn("gcSubTotal",colTitle);
			gc.Width = 160;
			gc.Format = EditBox.TextFormats.Currency;
			gc.DataType = DataType.Decimal;
			gc.DecimalPlaces = 2;
			gridSearch.Columns.Add(gc);
			dataTable.Columns.Add ("gcSubTotal", typeof(String));
			
			
			colTitle = "CostPerUOM";
			// The per-unit headings are format strings filled with the report unit name, so they
			// follow the unit chosen for the search.
			result += LoadLocalString(ref colTitle, colTitle, m_ReportUnits);
			gc = new GridColumn("gcCostPerFt",colTitle);
			gc.Width = 160;
			gc.Format = EditBox.TextFormats.Currency;
			gc.DataType = DataType.Decimal;
			gc.DecimalPlaces = 2;
			gridSearch.Columns.Add(gc);
			dataTable.Columns.Add ("gcCostPerFt", typeof(String));

			colTitle = "CostPerLaneUOM";
			result += LoadLocalString(ref colTitle, colTitle, m_ReportUnits);

			gc = new GridColumn("gcCostPerLaneFt",colTitle);
			gc.Width = 160;
			gc.Format = EditBox.TextFormats.Currency;
			gc.DataType = DataType.Decimal;
			gc.DecimalPlaces = 2;
			gridSearch.Columns.Add(gc);
			dataTable.Columns.Add ("gcCostPerLaneFt", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcContractorCost", "ContractorCost", true, false);
			dataTable.Columns.Add ("gcContractorCost", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcLaborCost", "LaborCost", true, false);
			dataTable.Columns.Add ("gcLaborCost", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcMaterialCost", "MaterialCost", true, false);
			dataTable.Columns.Add ("gcMaterialCost", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcToolCost", "ToolCost", true, false);
			dataTable.Columns.Add ("gcToolCost", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcVehicleCost", "VehicleCost", true, false);
			dataTable.Columns.Add ("gcVehicleCost", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcExtraItemCost", "ExtraItemCost", true, false);
			dataTable.Columns.Add ("gcExtraItemCost", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcPlantEquipmentCost", "PlantEquipmentCost", true, false);
			dataTable.Columns.Add ("gcPlantEquipmentCost", typeof(String));
			
			result += AddSingleColumnToGrid(gridSearch, "gcFleetEquipmentCost", "FleetEquipmentCost", true, false);
			dataTable.Columns.Add ("gcFleetEquipmentCost", typeof(String));

			return result;
		}
		
		/// <summary>
		/// Adds one column with a localized title. Cost columns are 95 wide and shown as
		/// two-decimal currency, while other columns are 150 wide; zoom columns pass their own
		/// value to ZoomRule.
		/// </summary>
		private Result AddSingleColumnToGrid(Grid g, string colId, string colTitle, bool isCost, bool IsZoomCol)
		{
			Result result = Result.Success;
			result = LoadLocalString(ref colTitle, colTitle);
			GridColumn gc = new GridColumn(colId,colTitle);

			if (isCost)
			{
				gc.Width = 95;
				gc.Format = EditBox.TextFormats.Currency;
				gc.DataType = DataType.Decimal;
				gc.DecimalPlaces = 2;
			}
			else
			{
				gc.Width = 150;
			}

			if (IsZoomCol)
			{
				gc.ZoomRule = "ZoomRule";
				gc.ZoomColumn = colId;
			}

			g.Columns.Add(gc);
			return result;
		}
	#endregion


		#region OnClick Event Handling
		
		/// <summary>
		/// Runs the search: gathers the where clauses, loads the matching work orders, filters them
		/// by feature type and fills the grid, then switches to the list tab when SendToGrid asks
		/// for it.
		/// </summary>
		public Result OnSearch()
		{
			Result result = Result.Success;
			SqlBuilder builder;
			ArrayList alAssetKeys;
			bool bSwitchPage = false;
			
			// The order matters: AddChargeDateClause only adds its subquery while the builder has
			// no where operatives, so it has to run after the other clauses and before the
			// asset-type condition below.
			result += base.GetSearchWheres(out builder, out alAssetKeys);
			result += AddDDBWhereClause(ref builder);
			result += AddOtherWhereClauses(ref builder);
			result += AddChargeDateClause(ref builder);

			// Limits the results to work orders whose asset type id is 100.
			builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.AssetType", ComparisonOperator.Equal, 100));

			//Only do a search if the user entered some criteria...
			if(builder.WhereOperatives.Count>0)
			{
				IWorkOrderCollection oWOC = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection", CurrentUser);
				if(oWOC != null)
				{
					// One more record than the cap is requested, so that a count above 10,000
					// shows the limit was reached; the message reports both numbers, and the
					// loaded records are still shown afterwards.
					int maxRecords = 10000;
					oWOC.MaxRecords = maxRecords + 1;
					// Paging is turned off so the collection holds every loaded record, which the
					// grouping code walks several times.
					oWOC.AutoPage = false;
					result +=  oWOC.Load(builder.WhereOperatives);

					if (oWOC.Count > maxRecords)
					{
						string message = "";
						result += ServerApplication.Strings.LoadLocalString(ref message, null, "SearchApplet_TooManyRecords", maxRecords.ToString(), oWOC.Count.ToString());
						if(result.IsSuccess)
							result = OpenMessageBox(message);
					}
					if (result.IsSuccess)
					{
						result += FilterFeatureType(ref oWOC);
						result += SendToGrid(oWOC, out bSwitchPage);
					}
				}
				if (result.IsSuccess)
				{
					if (bSwitchPage)
					{		
						// Moves the viewer tab onto the list page only after SendToGrid has filled
						// it.
						result +=  Page.AddCommand(new CmdSetCurrentTab("tpViewer", "tpList"));
					}
				}
			}
			else
			{
				result += OpenMessageBox("No search parameters were entered.");
			}
			return result;		
		}

		/// <summary>
		/// Adds a filter on work order number taken from a free-form subquery: a history record
		/// matches when any of the eight cost tables holds a row for it inside the charge-date
		/// range. The filter is only added when no other where clause has been set and at least one
		/// date has been entered.
		/// </summary>
		protected Result AddChargeDateClause(ref SqlBuilder builder)
		{
			Result result = Result.Success;
			SearchRange srChargedDate = (SearchRange)GetControlValueContaining("srCharged");
			if (srChargedDate!=null)
			{
				if (builder.WhereOperatives.Count ==0)
				{			
					DateTime dtChargeFrom = NullDefault.DateTimeDefault;
					// Items[0] and Items[1] are the range's from and to boxes; an empty box leaves
					// that side open.
					if (srChargedDate.Items[0].Text.Length>0)
						dtChargeFrom = DateTime.Parse(Converter.CastToString(srChargedDate.Items[0].Text));

					DateTime dtChargeTo = NullDefault.DateTimeDefault;
					if (srChargedDate.Items[1].Text.Length>0)
						dtChargeTo = DateTime.Parse(Converter.CastToString(srChargedDate.Items[1].Text));

					if (dtChargeFrom != NullDefault.DateTimeDefault || dtChargeTo != NullDefault.DateTimeDefault)
					{					
						string apcaSchema = "WorkManagement";
						
						string sql = @"SELECT wo.histkey ";
						sql +=       " FROM " + apcaSchema + ".HISTORY wo";

						IList<string> workOrderTables = new List<string>();
						workOrderTables.Add("COSTCONT"); 
						workOrderTables.Add("COSTXTRA");
						workOrderTables.Add("COSTFEQ");
						workOrderTables.Add("COSTLABR");
						workOrderTables.Add("COSTPART");
						workOrderTables.Add("COSTPEQ");
						workOrderTables.Add("COSTTOOL");
						workOrderTables.Add("COSTVEH");
						
						sql += " WHERE ";

						foreach (string strTable in workOrderTables)
						{		
							// Builds one EXISTS test per cost table. For example, with both dates
							// set and a table other than COSTPART, the condition reads "CHRGDTTM
							// >= {0} AND CHRGDTTMTO <= {1}".
							sql += " EXISTS ( SELECT 1 FROM " + apcaSchema + "." + strTable + " WHERE histkey = wo.histkey AND ( ";
							if (dtChargeFrom != NullDefault.DateTimeDefault)
							{		
								sql +=           "CHRGDTTM >= {0} ";
							}
							if (dtChargeTo != NullDefault.DateTimeDefault)
							{	
								// The placeholder numbers follow the order of the parameters
								// passed to IDOpFreeForm below: with only an upper date it is the
								// single parameter {0}, and with both dates it is {1}.
								string strCompareTwo = "{0} ";
								if (dtChargeFrom != NullDefault.DateTimeDefault)
								{
									sql += " AND ";
									strCompareTwo = "{1} ";
								}
								// Parts are matched on a single charge date, while the other
								// tables compare the upper bound against their CHRGDTTMTO column.
								if (strTable.Equals("COSTPART"))
								{
									sql += "CHRGDTTM <= " + strCompareTwo ;
								}
								else
								{
									sql += "CHRGDTTMTO <= " + strCompareTwo;
								}
							}
							sql +=            ") )";

							// The OR joiner is left out after COSTVEH, the last table in the list,
							// so if the list is reordered this check must name the new last table.
							if (!strTable.Equals("COSTVEH"))
							{
								sql += " OR ";
							}
						}
						sql += " AND wo.histkey != 1";
						IDOperative singleOP;
						// Passes one or two date parameters to match the placeholders written into
						// the SQL above.
						if (dtChargeFrom == NullDefault.DateTimeDefault)
						{
							singleOP = new IDOpFreeForm(sql,
								dtChargeTo);
						}
						else if (dtChargeTo == NullDefault.DateTimeDefault)
						{
							singleOP = new IDOpFreeForm(sql,
								dtChargeFrom);
						}
						else
						{
							singleOP = new IDOpFreeForm(sql,
								dtChargeFrom, dtChargeTo);
						}
						builder.WhereOperatives.Add(new IDOperativeByCommonID(apcaSchema, "WorkOrder.WorkOrderNumber",
							ComparisonOperator.In,singleOP));
					}
				}
			}
			return result;
		}

		//Handling of the DropdownBoxes and where clause 
		private Result AddDDBWhereClause(ref SqlBuilder builder)
		{
			Result result = Result.Success;
			// Each status dropdown adds one or two conditions for "YES" or "NO"; any other value,
			// or no value, adds nothing.
			string s = (GetControlValue(GetDecoratedName("ddbAssigned")) as string);

			//Is Assigned
			if (s != null)
			{
				if (s.Equals("YES"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.Equal, "Y"));
				else if (s.Equals("NO"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.NotEqual, "Y"));
			}

			//Is Initiated
			s = NullDefault.StringDefault;
			// Initiation is shown by whether an initiated date is present, not by a flag.
			s = (GetControlValue(GetDecoratedName("ddbInitiated")) as string);
			if (s != null)
			{
				if (s.Equals("YES"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.NotEmpty, null));
				else if (s.Equals("NO"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.Empty, null));
			}

			//IsScheduled
			s = NullDefault.StringDefault;
			s = (GetControlValue(GetDecoratedName("ddbScheduled")) as string);
			if (s != null)
			{
				if (s.Equals("YES"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.Equal, "Y"));
				else if (s.Equals("NO"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.NotEqual, "Y"));
			}

			//IsStarted
			s = NullDefault.StringDefault;
			s = (GetControlValue(GetDecoratedName("ddbStarted")) as string);
			if (s != null)
			{
				if (s.Equals("YES"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.Equal, "Y"));
				else if (s.Equals("NO"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.NotEqual, "Y"));
			}

			// Is Due
			s = NullDefault.StringDefault;
			s = (GetControlValue(GetDecoratedName("ddbDue")) as string);
			if (s != null)
			{
				if (s.Equals("YES"))
				{
					// "Due" means the due date has already passed and the work order is not
					// completed. "Not due" checks only that the due date is still ahead.
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.LessEqual, ServerApplication.GetDateNow()));
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NotEqual, "Y"));
				}
				else if (s.Equals("NO"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.Greater, ServerApplication.GetDateNow()));
				}
			}

			//Is Completed
			s = NullDefault.StringDefault;
			s = (GetControlValue(GetDecoratedName("ddbCompleted")) as string);
			if (s != null)
			{
				if (s.Equals("YES"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.Equal, "Y"));
				else if (s.Equals("NO"))
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NotEqual, "Y"));
			}
			//Feature Type
			s = NullDefault.StringDefault;
			// The attribute-type condition is added only when a feature is chosen and a feature
			// type code has been typed. The type code itself is checked later, in
			// FilterFeatureType, after the load.
			s = GetControlValueContaining("ddbFeature") as string;
			string sID = GetControlValueContaining("ebFeatureType") as string;
			if (s != null && (sID.Length > 0))
			{
				builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.RoadwayAttributeType", ComparisonOperator.Equal, s));
			}

			return result;
		}

		/// <summary>
		/// Turns the from/to distance boxes into feet, using the factor in the matching unit
		/// dropdown, and adds an overlap test on the work order's linear extent. A value of 0 or
		/// less counts as not entered.
		/// </summary>
		private Result AddOtherWhereClauses(ref SqlBuilder builder)
		{
			Result result = Result.Success;
			string applicationName = "WorkManagement";

			string propName;
			string measureFromFrom = GetControlValueContaining("AssetControl1_SearchEdit_ebRWFrom").ToString();
			string measureFromTo = GetControlValueContaining("AssetControl1_SearchEdit_ebRWTo").ToString();
			string uomFrom = GetControlValueContaining("AssetControl1_ddbFromUom").ToString();
			string uomTo = GetControlValueContaining("AssetControl1_ddbToUom").ToString();
			double MeasureFrom = -1;
			double MeasureTo = -1;
			double convFactor;
			DBOperativeCollection whereDBOpCollOuterLoop = new DBOperativeCollection();
			DBOperativeCollection whereDBOpCollForInput = new DBOperativeCollection();
			DBOperativeCollection whereDBOpCollForOverlap = new DBOperativeCollection();
			DBOperativeCollection whereDBOpCollForOutput = new DBOperativeCollection();

			// For example, a from value of 2 with a unit factor of 5280 becomes 10560 feet, while
			// a value of 0 or less is left unscaled and the bound is ignored.
			if (measureFromFrom.Length > 0)
			{
				convFactor = Converter.CastToDouble(uomFrom);
				MeasureFrom = Converter.CastToDouble(measureFromFrom);
				if (MeasureFrom > 0)
				{
					MeasureFrom = MeasureFrom * convFactor;
				}
			}
			if (measureFromTo.Length > 0)
			{
				convFactor = Converter.CastToDouble(uomTo);
				MeasureTo = Converter.CastToDouble(measureFromTo);
				if (MeasureTo > 0)
				{
					MeasureTo = MeasureTo * convFactor;
				}
			}

			// With both bounds set, the filter is an OR of three AND groups: the work order covers
			// the whole window, starts inside it, or ends inside it. With a window of 100 to 300,
			// work orders 50-400, 150-500 and 0-200 all match.
			if (MeasureFrom > 0 && MeasureTo > 0)
			{
				propName = "WorkOrder.LinearFromFeet";
				whereDBOpCollForInput.Add(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.LessEqual, MeasureFrom));
				propName = "WorkOrder.LinearToFeet";
				whereDBOpCollForInput.Add(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.GreaterEqual, MeasureTo));

				propName = "WorkOrder.LinearFromFeet";
				whereDBOpCollForOverlap.Add(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.GreaterEqual, MeasureFrom));
				propName = "WorkOrder.LinearFromFeet";
				whereDBOpCollForOverlap.Add(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.LessEqual, MeasureTo));

				propName = "WorkOrder.LinearToFeet";
				whereDBOpCollForOutput.Add(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.GreaterEqual, MeasureFrom));
				propName = "WorkOrder.LinearToFeet";
				whereDBOpCollForOutput.Add(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.LessEqual, MeasureTo));

				whereDBOpCollOuterLoop.Add(new IDOpNestCollection(whereDBOpCollForInput, Concatinator.And, Concatinator.Or));
				whereDBOpCollOuterLoop.Add(new IDOpNestCollection(whereDBOpCollForOverlap, Concatinator.And, Concatinator.Or));
				whereDBOpCollOuterLoop.Add(new IDOpNestCollection(whereDBOpCollForOutput, Concatinator.And, Concatinator.Or));

				builder.AddWhereNestOperative(new IDOpNestCollection(whereDBOpCollOuterLoop, Concatinator.Or, Concatinator.And));
			}
			else if (MeasureFrom > 0)
			{
				// With only a lower bound, a work order matches if it ends at or beyond it.
				propName = "WorkOrder.LinearToFeet";
				builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.GreaterEqual, MeasureFrom));
			}
			else if (MeasureTo > 0)
			{
				// With only an upper bound, a work order matches if it starts at or before it.
				propName = "WorkOrder.LinearFromFeet";
				builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID(applicationName, propName, ComparisonOperator.LessEqual, MeasureTo));
			}

			return result;
		}

		/// <summary>
		/// Copies the search form into the fields that the totalling code reads: the charge-date
		/// range, the report unit and its multiplier, the attached-assets flag and the distance
		/// window in feet. SendToGrid and ZoomRule call it before any totals are worked out.
		/// </summary>
		private Result GetAdditionalSearchPreferences()
		{
			Result result = Result.Success;

			//Do They want to search by Charge Date..			
			m_AllowOnlyValidChargeDate = false;
			SearchRange srChargedDate = (SearchRange)GetControlValueContaining("srCharged");
			if (srChargedDate!=null)
			{
				DateTime dt = NullDefault.DateTimeDefault;
				if (srChargedDate.Items[0].Text.Length>0)
					dt = DateTime.Parse(Converter.CastToString(srChargedDate.Items[0].Text));

				//Check the Date...
				if (dt > DateTime.MinValue)
				{
					m_dtChargeFrom = dt;
					m_AllowOnlyValidChargeDate = true;
				}
				else
					m_dtChargeFrom = NullDefault.DateTimeDefault;

				dt = NullDefault.DateTimeDefault;
				if (srChargedDate.Items[1].Text.Length>0)
					dt = DateTime.Parse(Converter.CastToString(srChargedDate.Items[1].Text));

				if (dt > DateTime.MinValue)
				{
					m_dtChargeTo = dt;
					m_AllowOnlyValidChargeDate = true;
				}
				else
					m_dtChargeTo = NullDefault.DateTimeDefault;
			}
			//Get Report Units
			string multiplier = GetControlValueContaining("ddbReportUnits").ToString();
			if(multiplier.Length > 0)
			{
				m_ReportUnitsMultiplier = Converter.CastToDouble(multiplier);	
				XmlDocument doc = null;
				result += XmlUtils.LoadXMLDomFromFile(ServerApplication.Path + CONFIGFILENAME, ref doc);
				if(result.IsSuccess)
				{
					XmlNodeList uomNodes = doc.SelectNodes("//ROADWAY/UNITSOFMEASURE/UOM");
					foreach(XmlNode node in uomNodes)
					{
						string name = node.Attributes["name"].Value;
						LinearUnit uom = ServerApplication.UnitsOfMeasureConfig.GetLinearUnit(name);
						double diff = uom.FootMultiplier - m_ReportUnitsMultiplier;
						// Compared with a tolerance of 1e-6 because the multiplier has made a
						// round trip through its string form.
						if( diff < .000001 && diff > -.000001)
						{
							m_ReportUnits = uom.UnitName;
							break;
						}
					}
				}
			}

			//Include Attached Assets as well...
			m_bAttachedAssets =  (bool) GetControlValueContaining("cbAttachedAssets");

			// Unlike AddOtherWhereClauses, these distances are converted without a positive-value
			// check; a value of 0 means no limit to GetLengthWithin and
			// GetPercentDistanceSelected.
			double conversion = Converter.CastToDouble(GetControlValueContaining("ddbToUom"));
			double conversionFrom = Converter.CastToDouble(GetControlValueContaining("ddbFromUom"));
			double dValue = Converter.CastToDouble(GetControlValueContaining("ebRWFrom"));
			
			//Set up the feet from input values
			m_srchDistanceFromFt = dValue * conversionFrom;

			dValue = Converter.CastToDouble(GetControlValueContaining("ebRWTo"));
			
			//Set up the feet to input value
			m_srchDistanceToFt = dValue * conversion;
			
			return result;
			
		}	

		/// <summary>
		/// Fills the grid from the loaded work orders in the layout chosen by ddbSubtotalOn and
		/// puts the grand total and average cost per report unit in the grid title. switchPage is
		/// true once the list tab has been filled.
		/// </summary>
		protected Result SendToGrid(IWorkOrderCollection oWOC, out bool switchPage)
		{
			Result result = Result.Success;
			// Cleared so that the linked-asset costs for each asset are queried once per search
			// rather than once per applet lifetime.
			m_alAssetKeys.Clear();
			result += GetAdditionalSearchPreferences();
			
			//while loading this view, capture the subtotaltype to benefit the popupapplet.
			m_subTotalType = (string)GetControlValueContaining("ddbSubtotalOn");
			// Without a grouping choice, no tab is filled and no grid is built.
			if (m_subTotalType == null)
				result = Result.NoDataFound;
			
			decimal dGrandTotal = 0;
			decimal dTotalLengthFt = 0;
			switchPage = false;

			//should switch tab when we know it
			if (!result.IsNoDataFound)
			{				
				result += Rule_swpList("tpList");
				switchPage = true;
			}
			if ((result.IsSuccess)&&(!result.IsNoDataFound))
			{
				DataTable gridData;

				result += BuildParentGrid(out gridData, m_subTotalType);

				if (m_subTotalType == "None")
				{
					result += FormatSubTotalTypeNone(oWOC, ref gridData, out dGrandTotal, out dTotalLengthFt);
				}
				else if (m_subTotalType == "Daily" || m_subTotalType == "Monthly")
				{
					result += FormatSubTotalTypeDate(m_subTotalType, oWOC, ref gridData, out dGrandTotal, out dTotalLengthFt);
				}
				else
				{
					// Grouped layouts: first collect the distinct group values, then total each
					// group across the whole collection. The shared alRoadways list means that
					// each roadway's length counts only once toward the grand average, even when
					// it appears in several groups.
					ArrayList alTemp = new ArrayList();
					ArrayList alTotals;
					double dRoadwayLengthFt;
					double dLaneLengthFt;
					double iTempRWLength;
					double iTempRWLaneLength;
					ArrayList alRoadways = new ArrayList();
					decimal subGridTotal;
					result += GetUniqueSubTotalValues(out alTemp, m_subTotalType, oWOC);
					for (int i=0;i<alTemp.Count;i++)
					{
						result += GetSubGridDataTableAndTotals(out alTotals, m_subTotalType, (string)alTemp[i], oWOC, out dRoadwayLengthFt, out dLaneLengthFt, ref alRoadways, out iTempRWLength, out iTempRWLaneLength);						
						subGridTotal = 0;
						result += CalculateSubTotal(alTotals, out subGridTotal);
						dGrandTotal += subGridTotal;
						// Only groups with a positive total add their newly seen roadway length to
						// the length behind the overall average.
						if (subGridTotal > 0)
						{
							dTotalLengthFt += decimal.Parse(dRoadwayLengthFt.ToString());
						}
						string strSubTotalTypeValue = (string)alTemp[i];
						// "_" is the placeholder GetUniqueSubTotalValues uses for blank values; it
						// is recorded so the state, and the popup through it, knows such a group
						// exists.
						if (strSubTotalTypeValue == "_")
						{
							m_subTotalTypeValueSpecial = strSubTotalTypeValue;
						}
						// Row lengths use iTempRWLength, which counts each roadway once within the
						// group, so a roadway shared by two groups is counted in both rows.
						result += AddRowToDataTable(alTotals, ref gridData, subGridTotal, iTempRWLength, iTempRWLaneLength, strSubTotalTypeValue);
					}
				}

				Welririx.UI.Web.Controls.Grid gridSearch = (Welririx.UI.Web.Controls.Grid)FindControl("gdSearch");
				if (gridSearch != null && result.IsSuccess)
				{
					gridSearch.AddData(gridData,false);
					decimal avgCostPerAsset = 0;
					if(m_ReportUnitsMultiplier != 0)
					{
						// Converts the total length from feet to report units before averaging.
						// For example, a total of $1,000 over 10,560 ft with multiplier 5280 gives
						// 2 units, and an average of $500 per unit.
						dTotalLengthFt = (decimal)dTotalLengthFt / (decimal)m_ReportUnitsMultiplier;
					}
					if (dTotalLengthFt > 0)
					{
						avgCostPerAsset = dGrandTotal/dTotalLengthFt;
					}
					string avgCostPerFt = avgCostPerAsset.ToString("C",ServerApplication.Strings.Culture);
					string grandTotCost = dGrandTotal.ToString("C",ServerApplication.Strings.Culture);
					string titleText = "GrandTotal";
					// The localized "GrandTotal" text is a format string filled with the grand
					// total and then the average, both formatted as currency in the application
					// culture.
					result += LoadLocalString(ref titleText, titleText, grandTotCost, avgCostPerFt);
					//Put the grid Title
					gridSearch.Title = titleText;
				}
			}
			return result;
		}

		/// <summary>
		/// One grid row per work order that has costs. The row's lengths are clipped to both the
		/// work order's extent and the search window, while the grand-average length adds the
		/// roadway's full in-window length once for each distinct roadway.
		/// </summary>
		private Result FormatSubTotalTypeNone(IWorkOrderCollection oWOC, ref DataTable dataTable, out decimal grandTotal, out decimal dTotalLengthFt)
		{
			Result result = Result.Success;
			Result result2 = Result.Success;
			ArrayList alCosts = new ArrayList(8);
			grandTotal = 0;
			dTotalLengthFt = 0;
			IRoadway oRW = (IRoadway)NewComponent("Welririx.AssetManagement.Roadway.Roadway");
			ArrayList alRoadways = new ArrayList();

			decimal TotalNonDateCostSum;
			double dTotalRWLengthFt;
			double dTotalRWLaneLengthFt;

			foreach (IWorkOrder oWorkOrder in oWOC)
			{
				if (result.IsSuccess)
				{
					result2 = GetIndividualSubGridTotals(ref alCosts, oWorkOrder);

					// A failed cost query skips the work order, and when a charge-date range is
					// set, so does a work order whose query found no rows.
					if ((result2.IsSuccess) && (!m_AllowOnlyValidChargeDate || !result2.IsNoDataFound))
					{
						result += CalculateSubTotal(alCosts, out TotalNonDateCostSum);

						grandTotal += TotalNonDateCostSum;
						
						if (result.IsSuccess)
						{
							result += oRW.Clear();
							oRW.AssetKey = oWorkOrder.Asset.AssetKey;
							// Load replaces the result instead of adding to it, so the roadway's
							// load result decides whether the row is added.
							result = oRW.Load();
							dTotalRWLengthFt = 0;
							dTotalRWLaneLengthFt = 0;
								
							result += GetRWLengthsForNone(oRW, oWorkOrder, out dTotalRWLengthFt, out dTotalRWLaneLengthFt);
							
							if(result.IsSuccess)
							{	
								double tempRW = 0;
								double tempLane = 0;

								result += GetRWLengths(oRW, out tempRW, out tempLane);
								// Only work orders with a positive cost add their roadway's
								// length, and each roadway only once, so a roadway worked several
								// times is not counted more than once in the average.
								if (TotalNonDateCostSum > 0 && !alRoadways.Contains(oWorkOrder.Asset.AssetKey))
								{
									alRoadways.Add(oWorkOrder.Asset.AssetKey);
									dTotalLengthFt += decimal.Parse(tempRW.ToString());
								}
								// The five trailing values fill the leading columns built for the
								// "None" layout, in the same order.
								result += AddRowToDataTable(alCosts, ref dataTable, TotalNonDateCostSum, dTotalRWLengthFt, 
									dTotalRWLaneLengthFt, 
									Converter.CastToString(oWorkOrder.WorkOrderNumber),
									oWorkOrder.Activity.ActivityCode, oWorkOrder.AssetType.Description,
									oWorkOrder.Asset.GetFormattedAssetID(), oWorkOrder.CompletedDateTime);
							}

						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Decides whether a work order belongs to a group using the same field
		/// GetUniqueSubTotalValues grouped on. The "_" value matches any work order whose field is
		/// blank or only whitespace, and an unknown grouping compares against an empty string.
		/// </summary>
		private bool IsMatchingRecord(IWorkOrder oWO, string subTotalType, string subTotalValue)
		{
			bool retVal = false;
			string compareValue = "";
			if (subTotalType == "Activity")
			{
				compareValue = oWO.Activity.ActivityCode;
			}
			else if (subTotalType == "Area")
			{
				compareValue = oWO.Asset.Area;
			}
			else if (subTotalType == "Asset")
			{
				compareValue = oWO.Asset.ID;
			}
			else if (subTotalType == "Responsibility")
			{
				compareValue = oWO.Responsibility.Code;
			}
			else if (subTotalType == "MaintenanceType")
			{
				compareValue = oWO.MaintenanceType.Code;
			}
			else if (subTotalType == "Problem")
			{
				compareValue = oWO.Problem.Code;
			}
			else if (subTotalType == "Project")
			{
				compareValue = oWO.Project.Code;
			}
			if (compareValue == subTotalValue)
			{
				retVal = true;
			}
			else if (subTotalValue == "_" && compareValue.Trim().Length == 0)
			{
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Sums the eight cost categories over every work order in one group and returns them in a
		/// list of ten entries, where only the first eight are filled. Length is taken once per
		/// distinct roadway in the group through dTemp*, and once across all groups through the
		/// shared alRoadways list and dTotal*.
		/// </summary>
		private Result GetSubGridDataTableAndTotals(out ArrayList subTotals, string subTotalType, string subTotalValue, 
				IWorkOrderCollection oWOC, out double dTotalRWLengthFt, out double dTotalRWLaneLengthFt,
				ref ArrayList alRoadways, out double dTempRWLength, out double dTempRWLaneLength)
		{
			Result result = Result.Success;
			Result result2 = Result.Success;
			dTotalRWLengthFt = 0;
			dTotalRWLaneLengthFt = 0;
			dTempRWLength = 0;
			dTempRWLaneLength = 0;
			double dRWLength;
			double dTempDoubleLane;
			decimal TotalNonDateCostSum;
			ArrayList allTempRW = new ArrayList();
			ArrayList alNonDate = new ArrayList();
			subTotals = new ArrayList();
			// Eight cost slots plus two slots for lengths; AddSubGridRowToTotal and
			// CalculateSubTotal only touch the first eight.
			for(int i=0;i<8+2;i++)
			{
				subTotals.Add(0);
			}
			IRoadway oRW = (IRoadway)NewComponent("Welririx.AssetManagement.Roadway.Roadway");

			if (result.IsSuccess)
			{
				foreach (IWorkOrder oWO in oWOC)
				{	
					if (IsMatchingRecord(oWO, subTotalType, subTotalValue))
					{
						result2 = GetIndividualSubGridTotals(ref alNonDate, oWO);
						if (result2.IsSuccess && (!m_AllowOnlyValidChargeDate || !result2.IsNoDataFound))
						{
							result += AddSubGridRowToTotal(alNonDate, ref subTotals);
							dRWLength = 0;
							dTempDoubleLane = 0;

							result += CalculateSubTotal(alNonDate, out TotalNonDateCostSum);

							// A work order with no positive cost adds no length, so roads with no
							// spending in the date range do not dilute the cost per unit.
							if (TotalNonDateCostSum > 0)
							{
								result += oRW.Clear();
								oRW.AssetKey = oWO.Asset.AssetKey;
								result = oRW.Load();
								// This reads the field rather than a parameter; SendToGrid only
								// calls this method for grouped layouts, so the GetRWLengths
								// branch is the one taken.
								if (m_subTotalType == "None")
								{
									result += GetRWLengthsForNone(oRW, oWO, out dRWLength, out dTempDoubleLane);
								}
								else
								{
									result += GetRWLengths(oRW, out dRWLength, out dTempDoubleLane);
								}
								if (!allTempRW.Contains(oWO.Asset.AssetKey))
								{
									allTempRW.Add((oWO.Asset.AssetKey));
									dTempRWLength += dRWLength;
									dTempRWLaneLength += dTempDoubleLane;
								}
								if (!alRoadways.Contains(oWO.Asset.AssetKey))
								{
									alRoadways.Add((oWO.Asset.AssetKey));
									dTotalRWLengthFt += dRWLength;
									dTotalRWLaneLengthFt += dTempDoubleLane;
								}
							}
						}
						else
						{
							// A failed cost query is added to the result, which makes the call
							// report failure while the loop carries on with the remaining work
							// orders.
							result += result2;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Collects the distinct group values in the order they are first seen, with blank values
		/// folded into the single placeholder "_". An unknown grouping type yields an empty list
		/// and no rows.
		/// </summary>
		private Result GetUniqueSubTotalValues(out ArrayList values, string subTotalType, IWorkOrderCollection oWOC)
		{
			Result result = Result.Success;
			values = new ArrayList();
			bool isMatch = true;
			string subTotalValue = "";
			foreach (IWorkOrder oWO in oWOC)
			{
				isMatch = true;
				if (subTotalType == "Activity")
				{
					subTotalValue = oWO.Activity.ActivityCode;
				}
				else if (subTotalType == "Area")
				{
					subTotalValue = oWO.Asset.Area;
				}
				else if (subTotalType == "Asset")
				{
					subTotalValue = oWO.Asset.ID;
				}
				else if (subTotalType == "Responsibility")
				{
					subTotalValue = oWO.Responsibility.Code;
				}
				else if (subTotalType == "MaintenanceType")
				{
					subTotalValue = oWO.MaintenanceType.Code;
				}
				else if (subTotalType == "Problem")
				{
					subTotalValue = oWO.Problem.Code;
				}
				else if (subTotalType == "Project")
				{
					subTotalValue = oWO.Project.Code;
				}
				else
				{
					isMatch = false;
				}
				if (isMatch)
				{
					if (subTotalValue.Trim().Length == 0)
					{
						subTotalValue = "_";
					}
					if (!values.Contains(subTotalValue))
					{
						values.Add(subTotalValue);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Builds Daily or Monthly rows by bucketing each cost row under its truncated charge date
		/// in a hashtable. Each bucket holds ten entries: the eight category totals at indexes 0 to
		/// 7, then roadway length at 8 and lane length at 9.
		/// </summary>
		private Result FormatSubTotalTypeDate(string subTotalType, IWorkOrderCollection oWOC, ref DataTable gridData, out decimal grandTotal, out decimal dTotalLengthFt)
		{
			Result result = Result.Success;
			Result result2 = Result.Success;
			Hashtable htMonthlyCosts = new Hashtable();
			grandTotal = 0;
			dTotalLengthFt = 0;
			string chargeDate;
			DateTime dt;
			double dLength = 0;
			double dRoadwayLength = 0;
			double dTotalLaneLength = 0;
			ArrayList alRW = new ArrayList();
			bool onlyNeedRoadwayCost = false;
			IRoadway oRW = (IRoadway)NewComponent("Welririx.AssetManagement.Roadway.Roadway");

			foreach (IWorkOrder oWO in oWOC)
			{
				DataTable costData;
				// Failures are accumulated, so after the first failed cost query the loop stops
				// and returns that result.
				result2 += GetCostDataForSingleWorkOrder(out costData, oWO);
				if (result2.IsSuccess)
				{
					result += oRW.Clear();
					oRW.AssetKey = oWO.Asset.AssetKey;
					// The roadway load result replaces the accumulated result, so the length
					// lookup below runs according to whether the load succeeded.
					result = oRW.Load();
					dTotalLaneLength = 0;
					dLength = 0;
					onlyNeedRoadwayCost = false;

					result += GetRWLengths(oRW, out dLength, out dTotalLaneLength);

					if (result.IsSuccess)
					{
						ArrayList wosFromTable;
						// Records which buckets this work order has already added its length to,
						// so several cost rows on the same date add length only once.
						ArrayList dates = new ArrayList();
						foreach (DataRow row in costData.Rows)
						{
							if (row[1] != System.DBNull.Value)
							{
								chargeDate = (Converter.CastToString(row[1]));
								// Only rows with a cost and with a charge date inside the search
								// range count.
								if (IsValidChargeDate(DateTime.Parse(chargeDate)) && row[0] != System.DBNull.Value)
								{
									onlyNeedRoadwayCost = true;
									dt = DateTime.Parse(chargeDate);
									result += GetHashKeyFromDate(ref dt, subTotalType);
									//Get the Decimal cost from the DataRow
									decimal tempCost = decimal.Parse(row[0].ToString());
									//Get the location in the passed array that matches the cost code
									int counter = Converter.CastToInt(row[2]);
									if (htMonthlyCosts.ContainsKey(dt))
									{
										//If the current year/month exists in the hash table already, add the current cost to it
										wosFromTable = (ArrayList)htMonthlyCosts[dt];
										decimal origCost = decimal.Parse(wosFromTable[counter].ToString());
										origCost += tempCost;
										wosFromTable[counter] = origCost;
										//Pull the roadway count for the current year/month record, add it to the current roadways
										//length, and put it back into the hash table.
										//Avoid double counting for times when several lines in the array match to the same WO date,
										//but are different costs.
										if (!dates.Contains(dt))
										{
											double lf = Converter.CastToDouble(wosFromTable[8]);
											// A roadway already counted in some bucket adds no
											// length to later buckets, but a new bucket below
											// always starts with this work order's length.
											if (!alRW.Contains(oWO.Asset.AssetKey))
												lf += dLength;
											wosFromTable[8] = lf;

											double td = Converter.CastToDouble(wosFromTable[9]);
											if (!alRW.Contains(oWO.Asset.AssetKey))
												td += dTotalLaneLength;											
											wosFromTable[9] = td;

											dates.Add(dt);
										}
									}
									else
									{
										//If the year/month record doesn't exist in the hash table yet, create the array
										//list that it'll hold with a zero item for each cost type...
										ArrayList rows = new ArrayList (8+2);
										// Builds a bucket with this row's cost in its own slot,
										// zeros in the other seven, and then the two lengths.
										for (int i=0;i<8;i++)
										{
											if (i == counter)
											{
												rows.Insert(i,tempCost);
											}
											else
											{
												rows.Insert(i,0);
											}
										}
										rows.Insert(8, dLength);
										rows.Insert(9, dTotalLaneLength);
										dates.Add(dt);
										htMonthlyCosts.Add(dt, rows);
									}
									//Add the current WO roadway length to dTotalLengthFt
									if (onlyNeedRoadwayCost == true && !alRW.Contains(oWO.Asset.AssetKey))
									{
										alRW.Add((oWO.Asset.AssetKey));
										dTotalLengthFt += decimal.Parse(dLength.ToString());
										dRoadwayLength += dTotalLaneLength;
									}
								}
							}
						}
					}
				}
				else
				{
					result = result2;
					break;
				}
			}
			//Format the hashtable items so they can be displayed within the grid...
			foreach(DictionaryEntry dey in htMonthlyCosts)
			{
				decimal currentYearMonthCostTotals = 0;
				decimal subTotal;
				ArrayList allCosts = (ArrayList)dey.Value;
				// The bucket's subtotal is the sum of its eight cost slots; zero subtotals are
				// dropped by AddRowToDataTable.
				for (int i=0;i<8;i++)
				{
					currentYearMonthCostTotals += decimal.Parse(allCosts[i].ToString());
				}
				dLength = Converter.CastToDouble(allCosts[8]);
				dTotalLaneLength = Converter.CastToDouble(allCosts[9]);
				subTotal =currentYearMonthCostTotals;
				grandTotal += subTotal;
				if (subTotalType == "Daily")
				{
					// The key is a DateTime. It is passed back as the value for the date column,
					// which also serves as the zoom value.
					DateTime dt2  = DateTime.Parse(dey.Key.ToString());
					result += AddRowToDataTable(allCosts, ref gridData, subTotal, dLength, dTotalLaneLength, 
						dt2);
				}
				else if (subTotalType == "Monthly")
				{
					DateTime dt2  = DateTime.Parse(dey.Key.ToString());
					// The text is replaced by GetMonthStringFromDate; the date is still passed
					// after the label to fill the hidden date column.
					string strMonth = dt2.ToShortDateString();
					
					result += GetMonthStringFromDate(ref strMonth, dt2);
					if(result.IsSuccess)
					{
						result += AddRowToDataTable(allCosts, ref gridData, subTotal, dLength, dTotalLaneLength, strMonth, dt2);					
					}
				}
			}
			return result;
		}
		/// <summary>
		/// This function will truncate an existing date to contain nothing but the day
		/// (if the subTotalType is "Daily") or the first of the month (if it is "Monthly"), so that
		/// it can be used as a key into the hashtable that holds the costs by day or month.
		/// </summary>
		/// <param name="dtConvert">A reference to the date to truncate.</param>
		/// <param name="subTotalType">Either "Daily" or "Monthly", used to determine what the key will hold for a date.</param>
		/// <returns>A <see cref="Welririx.Core.Result"/> containing the results of the operation.</returns>
		private Result GetHashKeyFromDate(ref DateTime dtConvert, string subTotalType)
		{
			Result result = Result.Success;
			if (subTotalType == "Daily")
			{
				dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, dtConvert.Day);
			}
			else if (subTotalType == "Monthly")
			{
				dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, 1);
			}
			return result;
		}
		/// <summary>
		/// Turns a date into a localized month label with the year appended. For example, month 3
		/// of year Y becomes the local string for "March" followed by " / Y".
		/// </summary>
		private Result GetMonthStringFromDate(ref string sDate, DateTime dtConvert)
		{
			Result result = Result.Success;
			switch(dtConvert.Month)
			{
				case 1:
					sDate = "January";
					break;
				case 2:
					sDate = "February";
					break;
				case 3:
					sDate = "March";
					break;
				case 4:
					sDate = "April";
					break;
				case 5:
					sDate = "May";
					break;
				case 6:
					sDate = "June";
					break;
				case 7:
					sDate = "July";
					break;
				case 8:
					sDate = "August";
					break;
				case 9:
					sDate = "September";
					break;
				case 10:
					sDate = "October";
					break;
				case 11:
					sDate = "November";
					break;
				case 12:
					sDate = "December";
					break;
				default:
					sDate = Converter.CastToString(dtConvert.Month);
					break;
			}
			result += LoadLocalString(ref sDate, sDate);
			sDate = sDate + " / " + Converter.CastToString(dtConvert.Year); 
			return result;
		}

		/// <summary>
		/// Works out the roadway's length and total lane length inside the search window, in feet.
		/// Each lane is clipped on its own and the results are summed, so with two lanes each fully
		/// inside a 400 ft window the lane length is 800.
		/// </summary>
		private Result GetRWLengths(IRoadway oRW, out double dRWLength, 
			out double dTotalLaneLength)
		{
			Result result = Result.Success;
			dRWLength = 0;
			dTotalLaneLength = 0;

			result += GetLengthWithin(m_srchDistanceFromFt, m_srchDistanceToFt, oRW.StartDistanceFeet, oRW.StartDistanceFeet + oRW.RoadwayLengthInFeet, out dRWLength);
			// Lanes are loaded fresh for each call, one query per work order processed.
			ILaneCollection oLW = (ILaneCollection)NewComponent("Welririx.AssetManagement.Roadway.LaneCollection");
			oLW.Roadway = oRW.AssetKey;
			result += oLW.Load();
			double dLength;
			foreach (ILane oLane in oLW)
			{
				result += GetLengthWithin(m_srchDistanceFromFt, m_srchDistanceToFt, oLane.FeetFromEntity, oLane.FeetToEntity, out dLength);
				dTotalLaneLength += dLength;
			}
			return result;
		}

		/// <summary>
		/// Like GetRWLengths, but the roadway length is the work order's own extent clipped to the
		/// window, and each lane length is the overlap of lane, window and work order.
		/// </summary>
		private Result GetRWLengthsForNone(IRoadway oRW, IWorkOrder oWorkOrder, out double dRWLength, 
			out double dTotalLaneLength)
		{
			Result result = Result.Success;
			dRWLength = 0;
			dTotalLaneLength = 0;

			result += GetLengthWithin(m_srchDistanceFromFt, m_srchDistanceToFt, oWorkOrder.LinearFromFeet, oWorkOrder.LinearToFeet, out dRWLength);
			ILaneCollection oLW = (ILaneCollection)NewComponent("Welririx.AssetManagement.Roadway.LaneCollection");
			oLW.Roadway = oRW.AssetKey;
			result += oLW.Load();
			double dLength;
			foreach (ILane oLane in oLW)
			{
				result += GetLengthWithinForNoneFormat(m_srchDistanceFromFt, m_srchDistanceToFt, oLane.FeetFromEntity, 
					oLane.FeetToEntity, oWorkOrder.LinearFromFeet, oWorkOrder.LinearToFeet, out dLength);
				dTotalLaneLength += dLength;
			}
			return result;
		}

		/// <summary>
		/// Returns the overlap of a span with the user window, where 0 for both ends means no
		/// window and 0 for the end means open-ended. For example, user 100 to 0 with roadway 50 to
		/// 500 clips to 100-500, giving 400; user 600 to 700 on the same roadway gives 0.
		/// </summary>
		private Result GetLengthWithin(double dUserStart, double dUserEnd, double dRWStart, 
			double dRWEnd, out double dLength)
		{
			Result result = Result.Success;
			dLength = 0;
			if(dUserStart == 0 && dUserEnd == 0)
			{
				dLength = dRWEnd - dRWStart;
			}
			else
			{
				if(dUserStart < dRWStart)
				{
					dUserStart = dRWStart;
				}
				if(dUserEnd == 0 || dUserEnd > dRWEnd)
				{
					dUserEnd = dRWEnd;
				}
				if(dUserStart < dUserEnd)
				{
					dLength = dUserEnd - dUserStart;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the overlap of lane, user window and work order. For example, with no window,
		/// lane 0-1000 and work order 200-600 give 400; with window 300-0 the work order is clipped
		/// to 300-600, giving 300.
		/// </summary>
		private Result GetLengthWithinForNoneFormat(double dUserStart, double dUserEnd, double dRWStart, 
			double dRWEnd, double dWOStart, double dWOEnd, out double dLength)
		{
			Result result = Result.Success;
			dLength = 0;
			// With no user window, only the lane bounds clip the work order's extent.
			if(dUserStart == 0 && dUserEnd == 0)
			{
				if(dWOStart < dRWStart)
				{
					dWOStart = dRWStart;
				}
				if(dWOEnd > dRWEnd)
				{
					dWOEnd = dRWEnd;
				}
				if(dWOEnd > dWOStart)
				{
					dLength = dWOEnd - dWOStart;
				}
			}
			else
			{
				if(dUserStart < dRWStart)
				{
					dUserStart = dRWStart;
				}
				if(dUserEnd == 0 || dUserEnd > dRWEnd)
				{
					dUserEnd = dRWEnd;
				}
				if(dUserStart < dUserEnd)
				{
					if(dWOStart < dUserStart)
					{
						dWOStart = dUserStart;
					}
					if(dWOEnd > dUserEnd)
					{
						dWOEnd = dUserEnd;
					}
					if(dWOEnd > dWOStart)
					{
						dLength = dWOEnd - dWOStart;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds one work order's eight category totals into the running group totals. A row that
		/// does not have exactly eight entries is ignored, and entries 8 and 9 of the totals are
		/// left untouched.
		/// </summary>
		private Result AddSubGridRowToTotal(ArrayList singleRow, ref ArrayList subGridTotals)
		{
			Result result = Result.Success;
			if(singleRow.Count == 8)
			{
				for(int i=0;i<8;i++)
				{
					subGridTotals[i] = decimal.Parse(subGridTotals[i].ToString()) + decimal.Parse(singleRow[i].ToString());
				}
			}
			return result;
		}
		
		/// <summary>
		/// Sums the first eight entries of the list; every caller must pass at least eight entries.
		/// </summary>
		private Result CalculateSubTotal(ArrayList costTotals, out decimal subTotal)
		{
			Result result = Result.Success;
			subTotal = 0;
			for(int i=0;i<8;i++)
			{
				subTotal += decimal.Parse(costTotals[i].ToString());
			}
			return result;
		}

		/// <summary>
		/// Adds one grid row laid out as: the extra leading values, then subtotal, cost per report
		/// unit of roadway, cost per report unit of lane, and the eight category totals. Rows with
		/// a zero subtotal are skipped. For example, a subtotal of 1000 over 400 ft with multiplier
		/// 2 gives 200 units, for 5 per unit.
		/// </summary>
		private Result AddRowToDataTable(ArrayList costs, ref DataTable dataTable, decimal dSubTotal, 
			double dRoadwayLengthFt, double dLaneLengthFt, params object[] otherColumns)
		{
			Result result = Result.Success;
			int length = otherColumns.Length + 8 + 3;
			int dataTableLoc = 0;
			if (length > 0 && dSubTotal != 0)
			{
				object[] values = new object[length];
				for (int i=0;i<otherColumns.Length; i++)
				{
					values[dataTableLoc] = otherColumns[i];
					dataTableLoc++;
				}
				values[dataTableLoc] = dSubTotal;
				dataTableLoc++;
				if(m_ReportUnitsMultiplier != 0)
				{
					// Lengths arrive in feet and are converted to report units here; a multiplier
					// of 0 leaves them in feet.
					dRoadwayLengthFt = dRoadwayLengthFt / m_ReportUnitsMultiplier;
					dLaneLengthFt = dLaneLengthFt / m_ReportUnitsMultiplier;
				}
				// A zero length leaves the per-unit cost at 0 instead of dividing by zero.
				if(dRoadwayLengthFt == 0)
				{
					values[dataTableLoc] = 0;
				}
				else
				{
					values[dataTableLoc] = dSubTotal / decimal.Parse(dRoadwayLengthFt.ToString());
				}
				dataTableLoc++;
				if(dLaneLengthFt == 0)
				{
					values[dataTableLoc] = 0;
				}
				else
				{
					values[dataTableLoc] = dSubTotal / decimal.Parse(dLaneLengthFt.ToString());
				}
				dataTableLoc++;
				for (int i=0;i<8; i++)
				{
					values[dataTableLoc] = decimal.Parse(costs[i].ToString());
					dataTableLoc++;
				}
				dataTable.Rows.Add(values);
			}
			return result;
		}
		/// <summary>
		/// Runs one UNION ALL query over the eight cost tables for a work order. Each row has three
		/// columns: cost scaled by the share of the work order inside the search window, charge
		/// date, and the table's category index 0 to 7, which must follow the cost column order in
		/// AddCommonGridColumns.
		/// </summary>
		private Result GetCostDataForSingleWorkOrder(out DataTable dataTable, IWorkOrder oWO)
		{
			Result result = Result.Success;
			int intHistKey = oWO.WorkOrderNumber;
			double percentRoadwaySelected = GetPercentDistanceSelected(oWO);
			// Formatted with the invariant culture so the SQL text always uses a dot as the
			// decimal separator.
			string percentText = percentRoadwaySelected.ToString(System.Globalization.CultureInfo.InvariantCulture);
			DataSet ds;
			DBParameterCollection ParameterCollection = new DBParameterCollection();
			ArrayList alTables = new ArrayList();
			alTables.Add ("COSTCONT");
			alTables.Add ("COSTLABR");
			alTables.Add ("COSTPART");
			alTables.Add ("COSTTOOL");
			alTables.Add ("COSTVEH");
			alTables.Add ("COSTXTRA");
			alTables.Add ("COSTPEQ");
			alTables.Add ("COSTFEQ");
			string sQuery = "";
			for (int i=0;i<alTables.Count;i++)
			{
				sQuery += "SELECT (TOTCOST * " + percentText + "), CHRGDTTM, '" + i + "'";
				sQuery += " FROM WORKMANAGEMENT." + alTables[i];
				sQuery += " WHERE HISTKEY = " + intHistKey;
				if (m_bAttachedAssets == true)
				{
					// Linked-asset costs are added only the first time an asset key is seen in
					// this search, so several work orders on the same asset do not each repeat
					// them. They are scaled by this work order's window share.
					if (m_alAssetKeys.Contains(oWO.Asset.AssetKey)==false)
					{
						sQuery += " UNION ALL ";
						sQuery += "SELECT (CST.TOTCOST * " + percentText + "), CST.CHRGDTTM, '" + i + "'";
						sQuery += " FROM WORKMANAGEMENT.HISTORY WO, ASSETMANAGEMENT_ROADWAY.RWCOMP RWCOMP, ";
						sQuery += " WORKMANAGEMENT." + alTables[i] + " CST ";
						sQuery += " WHERE RWCOMP.COMPKEY = " + oWO.Asset.AssetKey;
						sQuery += " AND RWCOMP.ASSOCKEY = WO.COMPKEY";
						sQuery += " AND WO.HISTKEY = CST.HISTKEY ";
					}
				}
				if (i != alTables.Count - 1)
				{
					sQuery += " UNION ALL ";
				}
			}
			if (m_bAttachedAssets == true)
			{
				if (m_alAssetKeys.Contains(oWO.Asset.AssetKey) == false)
				{
					m_alAssetKeys.Add(oWO.Asset.AssetKey);
				}
			}

			result += DataServices.ExecSQL(this.CurrentUser.UserInfo.UsersDefaultProvider, sQuery, ParameterCollection, out ds);
			// A failed query, or one that returns no data, gives an empty table, so callers see no
			// cost rows and all-zero totals.
			if (result.IsSuccess && !result.IsNoDataFound && ds.Tables[0] != null)
			{
				dataTable = ds.Tables[0];
			}
			else
			{
				dataTable = new DataTable();
			}
			return result;
		}

		/// <summary>
		/// Returns the share of the work order's extent that lies inside the search window, where a
		/// window side of 0 means no limit. For example, work order 100-300 with window 150-0 gives
		/// 150/200 = 0.75; no overlap gives 0, and a zero-length work order gives 1.
		/// </summary>
		private double GetPercentDistanceSelected(IWorkOrder oWO)
		{
			double retVal = 1;
			double searchDistanceFrom = 0;
			double searchDistanceTo = 0;

			double dWOLength = oWO.LinearToFeet-oWO.LinearFromFeet;
			searchDistanceFrom = m_srchDistanceFromFt;
			searchDistanceTo = m_srchDistanceToFt;
			if (searchDistanceFrom < oWO.LinearFromFeet || searchDistanceFrom == 0)
			{
				searchDistanceFrom = oWO.LinearFromFeet;
			}
			if (searchDistanceTo > oWO.LinearToFeet || searchDistanceTo == 0)
			{
				searchDistanceTo = oWO.LinearToFeet;
			}
			if (searchDistanceTo > searchDistanceFrom) 
			{
				double tempLen = searchDistanceTo - searchDistanceFrom;
				if (dWOLength > 0)
				{
					retVal = tempLen / dWOLength;
				}
			}
			else
			{
				retVal = 0;
			}
			return retVal;
		}
		/// <summary>
		/// Retrieves the costs associated with a single work order, totals them up by cost type
		/// (contract, labor, etc), counting only costs with a valid charge date, and puts the
		/// totals into the given array.  The array holds a zero for each cost type if nothing is found.
		/// </summary>
		/// <param name="tableInput">A reference to the ArrayList that will hold the cost totals.</param>
		/// <param name="oWO">The Work Order to retrieve the costs from.</param>
		/// <returns>A <see cref="Welririx.Core.Result"/> containing the results of the operation.</returns>
		private Result GetIndividualSubGridTotals(ref ArrayList tableInput, IWorkOrder oWO)
		{
			Result result = Result.Success;
			DataTable costDataTable;
			result += GetCostDataForSingleWorkOrder(out costDataTable, oWO);
			
			int sqlCounter = 0;
			decimal dTempTotCost;
			DateTime dtTempChargeDate;

			// The list is reset to eight zeros before summing, so a caller's reused list does not
			// carry over the previous work order's totals.
			if (tableInput != null)
			{
				tableInput.Clear();
				for (int i=0; i<8; i++)
				{
					tableInput.Add(0);
				}
				if(result.IsSuccess && !result.IsNoDataFound && costDataTable != null)
				{
					foreach (DataRow row in costDataTable.Rows)
					{
						string chargeDateString = Converter.CastToString(row[1]);
						if (chargeDateString != null)
						{
							dtTempChargeDate = DateTime.Parse(chargeDateString);
						}
						else
						{
							dtTempChargeDate = NullDefault.DateTimeDefault;
						}
						// Only rows whose charge date passes IsValidChargeDate are added to the
						// total for their category.
						if (IsValidChargeDate(dtTempChargeDate) == true)
						{
							sqlCounter = Converter.CastToInt(row[2]);
							dTempTotCost = 0;
							if (row[0] != System.DBNull.Value)
							{
								dTempTotCost = decimal.Parse(row[0].ToString());
							}
							dTempTotCost += decimal.Parse(tableInput[sqlCounter].ToString());
							tableInput[sqlCounter] = dTempTotCost;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Checks a charge date against the inclusive from/to bounds in the fields, where an unset
		/// bound always passes; with neither bound set, every date is valid.
		/// </summary>
		private bool IsValidChargeDate(DateTime dtCharge)
		{
			bool isGreaterThanFrom = true;
			if (m_dtChargeFrom != NullDefault.DateTimeDefault)
			{
				if (m_dtChargeFrom <= dtCharge)
				{
					isGreaterThanFrom = true;
				}
				else
				{
					isGreaterThanFrom = false;
				}
			}
			if (m_dtChargeTo != NullDefault.DateTimeDefault)
			{
				if(m_dtChargeTo >= dtCharge && isGreaterThanFrom != false)
				{
					isGreaterThanFrom = true;
				}
				else
				{
					isGreaterThanFrom = false;
				}
			}
			return isGreaterThanFrom;
		}
		#endregion	
		/// <summary>
		/// Handles a click on a grouping cell: it rebuilds the search's where clauses and settings
		/// from the form and opens the grid popup applet with the clicked value and every setting
		/// needed to list the matching work orders.
		/// </summary>
		public Result ZoomRule(object zoomCol)
		{
			Result result = Result.Success;
			string dColValue = "";
			if (zoomCol != null)
			{
				dColValue = zoomCol.ToString();
			}

			SqlBuilder builder;
			ArrayList alAssetKeys;
			// Date cells arrive as DateTime values, including the hidden month column, and are
			// passed on as short-date text.
			if (zoomCol is DateTime)
			{
				DateTime dt = (DateTime)zoomCol;
				dColValue = dt.ToShortDateString();
			}

			result += base.GetSearchWheres(out builder, out alAssetKeys);
			result += AddDDBWhereClause(ref builder);
			result += AddOtherWhereClauses(ref builder);
			// Refreshes the charge-date, unit, distance and attached-asset fields so that the
			// popup gets the form's current values.
			result += GetAdditionalSearchPreferences();

			string featureType = GetControlValueContaining("ddbFeature") as string;
			string featureID = GetControlValueContaining("ebFeature") as string;
			if (featureID == null)
			{
				featureID = "";
			}
					
			// The charge-date subquery and the asset-type condition from OnSearch are not in these
			// where operatives; the charge range reaches the popup as the two dates.
			result += CallChildApplet("Welririx.WorkManagement.RoadwayCostViewerGridPopupApplet", null, dColValue, m_subTotalType, builder.WhereOperatives, m_dtChargeFrom, 
				m_dtChargeTo, m_srchDistanceFromFt, m_srchDistanceToFt, m_ReportUnitsMultiplier, m_ReportUnits, m_bAttachedAssets, featureType, featureID);

			return result;			
		}

		/// <summary>
		/// Opens the type code search that matches the selected feature (element, lane or marking);
		/// any other selection does nothing.
		/// </summary>
		public Result FeatureTypePopup()
		{
			Result result = Result.Success;
			string featureType = GetControlValueContaining("ddbFeature").ToString();

			switch(featureType)
			{
				case "Element":
					result += SystemPopupSearch("Welririx.AssetManagement.Roadway.ElementType", "ElementType.Code");
					break;
				case "Lane":
					result += SystemPopupSearch("Welririx.AssetManagement.Roadway.LaneType", "LaneType.Code");
					break;
				case "Marking":
					result += SystemPopupSearch("Welririx.AssetManagement.Roadway.MarkingType", "MarkingType.Code");
					break;
				default:
					break;
			}
			return result;
		}

		/// <summary>
		/// Removes work orders whose lane, marking or element definition code differs from the
		/// typed feature type. Work orders on another attribute type, and those whose attribute
		/// fails to load, are kept.
		/// </summary>
		private Result FilterFeatureType(ref IWorkOrderCollection oWOC)
		{
			Result result = Result.Success;
			string typeValue = GetControlValueContaining("ebFeatureType") as string;
			string feature = GetControlValueContaining("ddbFeature") as string;

			if (typeValue.Length > 0 && feature.Length > 0)
			{
				// The count is read again on each pass, and the index steps back after a removal
				// so the next item, now moved into the current slot, is not skipped.
				for (int i=0;i<oWOC.Count; i++)
				{
					IWorkOrder wo = (IWorkOrder)oWOC[i];
					if (wo.RoadwayAttributeType == feature)
					{
						switch(feature)
						{
							case "Lane":
								ILane lane = (ILane)NewComponent("Welririx.AssetManagement.Roadway.Lane");
								lane.RoadwayLaneKey = wo.RoadwayAttribute;
								result += lane.Load();
								// Once a load has failed, the accumulated result stays failed, and
								// no later work order is removed.
								if (result.IsSuccess && !result.IsNoDataFound && lane.LaneDefinition.Code != typeValue)
								{
									oWOC.Remove(wo);
									i--;
								}
								break;
							case "Marking":
								IMarking marking = (IMarking)NewComponent("Welririx.AssetManagement.Roadway.Marking");
								marking.RoadwayMarkingKey = wo.RoadwayAttribute;
								result += marking.Load();
								if (result.IsSuccess && !result.IsNoDataFound && marking.MarkingDefinition.Code != typeValue)
								{
									oWOC.Remove(wo);
									i--;
								}
								break;
							case "Element":
								IElement element = (IElement)NewComponent("Welririx.AssetManagement.Roadway.Element");
								element.ElementKey = wo.RoadwayAttribute;
								result += element.Load();
								if (result.IsSuccess && !result.IsNoDataFound && element.ElementDefinition.Code != typeValue)
								{
									oWOC.Remove(wo);
									i--;
								}
								break;
							default:
								break;
						}
					}
				}
			}
			return result;
		}
	}
}
