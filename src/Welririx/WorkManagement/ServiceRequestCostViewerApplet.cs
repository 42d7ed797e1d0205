using System;
using System.Collections;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.SqlClient;
using Welririx.Core;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.AssetManagement;
using Welririx.Search;

namespace Welririx.WorkManagement
{
	public class ServiceRequestCostViewerApplet : SearchApplet
	{
		#region Fields
		private bool m_AllowOnlyValidChargeDate = false;
		private DateTime m_dtChargeFrom = NullDefault.DateTimeDefault;
		private DateTime m_dtChargeTo = NullDefault.DateTimeDefault;
		private string m_subTotalTypeValueSpecial = "";
		private string m_subTotalType = "";
		private double m_srchDistanceFromFt = -1;
		private double m_srchDistanceToFt = -1;

		#endregion
		#region Constructors
		public ServiceRequestCostViewerApplet()
		{
		}
		#endregion


		protected override Result SetDefaultValues() {
			Result result = Result.Success;
			result = base.SetDefaultValues();
			return result;
		}


		#region Applet Implementation
		/// <summary>
		/// Retrieves the values stored in state.
		/// </summary>

		protected override Result RetrieveStateSettings() {
			Result result = base.RetrieveStateSettings();
			this.m_subTotalType = (string)GetStateValue("mSUBTOTALTYPE");
			this.m_AllowOnlyValidChargeDate = (bool)GetStateValue("mb_CHARGEDATE");
			this.m_subTotalTypeValueSpecial = (string)GetStateValue("mSUBTOTALTYPEVALUE");
			this.m_srchDistanceToFt = (double)GetStateValue("mSRCHDISTTOFT");
			this.m_srchDistanceFromFt = (double)GetStateValue("mSRCHDISTFROMFT");

			return result;
		}

		/// <summary>
		/// Saves values from the applet to the state
		/// to provide functionality to the back and forward buttons.
		/// </summary>
		/// <param name="final"></param>
		protected override void SaveStateSettings(bool final) {
			base.SaveStateSettings(final); // handles the search menu settings for the search.
			SaveStateValue("mSUBTOTALTYPE", m_subTotalType);
			SaveStateValue("mb_CHARGEDATE", m_AllowOnlyValidChargeDate);
			this.SaveStateValue("mSUBTOTALTYPEVALUE",m_subTotalTypeValueSpecial);
			this.SaveStateValue("mSRCHDISTTOFT",m_srchDistanceToFt);
			this.SaveStateValue("mSRCHDISTFROMFT",m_srchDistanceFromFt);



		}



		/// <summary>
		/// Clean all state values stored by the applet
		/// </summary>
		protected override void CleanUpStateSettings() {
			base.CleanUpStateSettings();
			ClearStateValue("mSUBTOTALTYPE");
			ClearStateValue("mb_CHARGEDATE");
			this.ClearStateValue("mSUBTOTALTYPEVALUE");
			this.ClearStateValue("mSRCHDISTTOFT");
			this.ClearStateValue("mSRCHDISTFROMFT");
		}

		/// <summary>
		/// Loads the view for the applet.
		/// </summary>
		/// <returns></returns>
		public override Result InitView()
		{
			Result result = Result.Success;
			result = base.SetViewPage(PagePath + "/CostViewers/ServiceRequestCostViewer.aspx");
			return result;
		}

		protected override Result InitialLoad(string id) {
			return base.InitialLoad(id);
		}

		public Result Rule_swpSearch(params object[] keys)
		{
			Result result = Result.Success;
			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CostViewers/ServiceRequestCostViewer_Search.ascx");

			// IF the user does not have the AM license remove the Asset as an option for the subtotals.
			if (CurrentUser.HasLicense("Asset Management") == false)
			{
				DropDownBox ddbType = FindControl("ddbSubtotalOn") as DropDownBox;
				if (ddbType != null)
				{
					DropDownItem item = FindControl("dropDownItem5") as DropDownItem;
					if (item != null)
					{
						ddbType.Items.Remove(item);
					}
				}
			}
			
			return result;
		}

		public Result Rule_swpList(params object[] keys)
		{
			Result result = Result.Success;
			result = FillTab("tpViewer", (string)keys[0], PagePath + "/CostViewers/ServiceRequestCostViewer_List.ascx");
			return result;
		}

		/// <summary>
		/// Build the columns of the parent grid and its backing data table.
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="subTotalType"></param>
		/// <returns></returns>
		public Result BuildParentGrid(out DataTable dataTable, string subTotalType)
		{
			Result result = Result.Success;
			dataTable = new DataTable();
			Grid g = (Grid)this.FindControl("gdSearch");
			if (g != null)
			{
				// Columns are cleared because the layout depends on the subtotal type picked for
				// each search.
				g.Columns.Clear();	// Clear the grid of columns for a new search.  This is because we switch between lists, inspections, and contractors.

				result += AddSubtotalTypeGridColumns(g, subTotalType, ref dataTable);

				// Common Columns
				result += AddCommonGridColumns(g, ref dataTable);
				
			}
			return result;
		}
		/// <summary>
		/// this method will add the required grid columns
		/// </summary>
		/// <param name="g"></param>
		/// <param name="subTotalType"></param>
		/// <param name="dataTable"></param>
		/// <returns></returns>
		private Result AddSubtotalTypeGridColumns(Grid g, string subTotalType, ref DataTable dataTable) {
			Result result = Result.Success;

			string columnTitle;
			// The instance is created only to load localised column titles.
			WorkOrderCostViewerApplet SubContext = new WorkOrderCostViewerApplet();
			g.SortAscending = true;

			//*	BEGIN of Subtotal Specific Columns																	*/

			if (subTotalType == "AssetType")
			{ // asset specific columns
				result += AddSingleColumnToGrid(g, "gcAssetType", "AssetType", false, true);
				dataTable.Columns.Add("gcAssetType", typeof(string));
			}

			else if (subTotalType == "RequestType")
			{ // request type specific columns
				result += AddSingleColumnToGrid(g, "gcRequestType", "RequestType", false, true);
				g.SortColumn = "gcRequestType";
				dataTable.Columns.Add("gcRequestType", typeof(string));
			}
			else if (subTotalType == "Responsibility")
			{ // responsibility specific columns
				result += AddSingleColumnToGrid(g, "gcResponsibility", "Responsibility", false, true);
				g.SortColumn = "gcResponsibility";
				dataTable.Columns.Add("gcResponsibility", typeof(string));
			}

			else if (subTotalType == "Daily")
			{ // daily specific columns
				columnTitle = "Daily";
				columnTitle = SubContext.LoadLocalString(columnTitle);
				GridColumn gcDaily = new GridColumn("gcDaily", columnTitle);
				gcDaily.Width = Unit.Pixel(150);
				gcDaily.DataType = DataType.DateTime;
				gcDaily.Format = EditBox.TextFormats.Date;
				gcDaily.ZoomRule = "ZoomRule";
				gcDaily.ZoomColumn = "gcDaily";
				g.Columns.Add(gcDaily);
				g.SortColumn = "gcDaily";
				dataTable.Columns.Add("gcDaily", typeof(DateTime));
			}
				
			else if (subTotalType == "Monthly")
			{ // monthly specific columns
				columnTitle = "Monthly";
				columnTitle = SubContext.LoadLocalString(columnTitle);
				GridColumn gcMonthly = new GridColumn("gcMonthly", columnTitle);
				gcMonthly.Width = Unit.Pixel(150);
				gcMonthly.ZoomRule = "ZoomRule";
				// Zoom reads the hidden DateTime column, not the displayed month text.
				gcMonthly.ZoomColumn = "gcMonthlyHidden";
				g.Columns.Add(gcMonthly);

				gcMonthly = new GridColumn("gcMonthlyHidden", "MonthlyHide");
				gcMonthly.DataType = DataType.DateTime;
				// This column is added as a second, visible column with the title "MonthlyHide".
				gcMonthly.HideAlways = false;
				gcMonthly.Format = EditBox.TextFormats.Date;
				g.Columns.Add(gcMonthly);

				g.SortColumn = "gcMonthly";
				dataTable.Columns.Add("gcMonthly", typeof(string));
				dataTable.Columns.Add("gcMonthlyHidden", typeof(DateTime));
			}
			else if (subTotalType == "None")
			{ // per service request columns
				columnTitle = "ServiceRequestNum";
				columnTitle = SubContext.LoadLocalString(columnTitle);
				GridColumn gcServiceReqNum = new GridColumn("gcServiceRequestNum", columnTitle);
				gcServiceReqNum.Width = Unit.Pixel(150);
				gcServiceReqNum.DataType = DataType.String;
				gcServiceReqNum.Zoom = "Welririx.CRM.SRInfoViewerChildApplet";
				gcServiceReqNum.ZoomColumn = "gcServiceRequestNum";
				g.Columns.Add(gcServiceReqNum);
				dataTable.Columns.Add("gcServiceRequestNum", typeof(string));

				result += AddSingleColumnToGrid(g, "gcRequestType", "RequestType", false, false);
				dataTable.Columns.Add("gcRequestType", typeof(string));

				// The asset column is added only with the Asset Management license. It must stay
				// in step with the row values FormatSubTotalTypeNone passes.
				if (CurrentUser.HasLicense("Asset Management") == true)
				{
					result += AddSingleColumnToGrid(g, "gcAssetType", "AssetType", false, false);
					dataTable.Columns.Add("gcAssetType", typeof(string));
				}

				result += AddSingleColumnToGrid(g, "gcUnitID", "UnitID", false, false);
				dataTable.Columns.Add("gcUnitID", typeof(string));
				
				columnTitle = "Completed";
				columnTitle = SubContext.LoadLocalString(columnTitle);
				gcServiceReqNum = new GridColumn("gcCompleted", columnTitle);
				gcServiceReqNum.Width = Unit.Pixel(150);
				gcServiceReqNum.DataType = DataType.DateTime;
				gcServiceReqNum.Format = EditBox.TextFormats.Date;
				g.Columns.Add(gcServiceReqNum);
				dataTable.Columns.Add("gcCompleted", typeof(DateTime));
				
				g.SortColumn = "gcServiceRequestNum";

			}
			return result;
		}

		/// <summary>
		/// use to add the common grid columns
		/// </summary>
		/// <param name="g"></param>
		/// <param name="dataTable"></param>
		/// <returns></returns>

		private Result AddCommonGridColumns(Grid g, ref DataTable dataTable) {
			Result result = Result.Success;

			//*	BEGIN of Common Columns															*/
			string subtotal = "Subtotal";
			WorkOrderCostViewerApplet SubContext = new WorkOrderCostViewerApplet();
			subtotal = SubContext.LoadLocalString(subtotal);
			GridColumn gcSubTotal = new GridColumn("gcSubTotal", subtotal);
			gcSubTotal.Width = Unit.Pixel(160);
			gcSubTotal.Format = EditBox.TextFormats.Currency;
			gcSubTotal.DataType = DataType.Decimal;
			gcSubTotal.DecimalPlaces = 2;
			g.Columns.Add(gcSubTotal);
			// The cost columns are declared as string in the DataTable, while the values written
			// are decimals.
			dataTable.Columns.Add("gcSubTotal", typeof(string));

			// order cost specific columns
			result += AddSingleColumnToGrid(g, "gcContractorCost", "ContractorCost", true, false);
			dataTable.Columns.Add("gcContractorCost", typeof(string));

			result += AddSingleColumnToGrid(g, "gcLaborCost", "LaborCost", true, false);
			dataTable.Columns.Add("gcLaborCost", typeof(string));
			
			result += AddSingleColumnToGrid(g, "gcMaterialCost", "MaterialCost", true, false);
			dataTable.Columns.Add("gcMaterialCost", typeof(string));
			
			result += AddSingleColumnToGrid(g, "gcToolCost", "ToolCost", true, false);
			dataTable.Columns.Add("gcToolCost", typeof(string));
			
			result += AddSingleColumnToGrid(g, "gcVehicleCost", "VehicleCost", true, false);
			dataTable.Columns.Add("gcVehicleCost", typeof(string));
			
			result += AddSingleColumnToGrid(g, "gcExtraItemCost", "ExtraItemCost", true, false);
			dataTable.Columns.Add("gcExtraItemCost", typeof(string));
			
			result += AddSingleColumnToGrid(g, "gcPlantEquipmentCost", "PlantEquipmentCost", true, false);
			dataTable.Columns.Add("gcPlantEquipmentCost", typeof(string));
			
			result += AddSingleColumnToGrid(g, "gcFleetEquipmentCost", "FleetEquipmentCost", true, false);
			dataTable.Columns.Add("gcFleetEquipmentCost", typeof(string));
			//*	END of Common Columns															*/
			return result;
		}

		/// <summary>
		/// Add a single column to the grid.
		/// Should be only called from the above two methods which created the other columns.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="colId"></param>
		/// <param name="colTitle"></param>
		/// <param name="isCost"></param>
		/// <param name="IsZoomCol"></param>
		private Result AddSingleColumnToGrid(Grid g, string colId, string colTitle, bool isCost, bool IsZoomCol)
		{
			Result result = Result.Success;
			WorkOrderCostViewerApplet SubContext = new WorkOrderCostViewerApplet();
			colTitle = SubContext.LoadLocalString(colTitle);
			GridColumn gcol = new GridColumn(colId, colTitle);
			if (isCost == true)
			{
				gcol.Width = Unit.Pixel(95);
				gcol.Format = EditBox.TextFormats.Currency;
				gcol.DataType = DataType.Decimal;
				gcol.DecimalPlaces = 2;
			}
			else
			{
				gcol.Width = Unit.Pixel(150);
			}
			
			if (IsZoomCol == true)
			{
				gcol.ZoomRule = "ZoomRule";
				gcol.ZoomColumn = colId;
			}

			g.Columns.Add(gcol);
			return result;
		}

		/// <summary>
		/// Method used to search string data.
		/// </summary>
		/// <returns></returns>
		public Result OnSearch()
		{
			Result result = Result.Success;
			SqlBuilder builder;
			ArrayList parameters;
			bool switchPage = false;

			// Create a string to build the where clause for the value-range and char-range 
			// based search boxes on this initial panes.
			result += GetSearchWheres(out builder, out parameters);

			string schema = "CRM";

			string moniker = "ServiceRequest";

			// Select all columns from the Service Request table to return in the grid
			builder.SelectAllColumns(schema, moniker);

			result += AddServiceRequestAddressLink(ref builder);
			result += AddDDBWhereClause(ref builder);
			result += AddChargeDateClause(ref builder);

			IServiceRequestCollection oSRC = (IServiceRequestCollection)NewComponent("Welririx.CRM.ServiceRequestCollection", CurrentUser);

			// This check runs after AddChargeDateClause, so a search with only charge dates is
			// still counted as having parameters.
			if (builder.WhereOperatives.Count > 0)
			{
				if (oSRC != null) {
					// One row more than the limit is requested so that going over 10000 can be
					// detected and reported. The loaded rows are still passed to the grid
					// afterwards.
					const int nMaxRecords = 10000;
					oSRC.MaxRecords = nMaxRecords + 1;
					oSRC.AutoPage = false;
					result += oSRC.Load(builder.SelectOperatives, builder.WhereOperatives, null, true, true, MappingScope.Full);
					if (oSRC.Count > nMaxRecords) {
						string message = "";
						result += ServerApplication.Strings.LoadLocalString(ref message, null, "SearchApplet_TooManyRecords", new string[] { nMaxRecords.ToString(), oSRC.Count.ToString() });
						if (result.IsSuccess) {
							result = OpenMessageBox(message);
						}
					}
			
					// Third: send the results to the grid
					if (result.IsSuccess)
					{
						result += SendToGrid(oSRC, out switchPage);
					}
				}

				// Last: Switch the page over to the browse if the search was successfull and 
				// found rows.
				if(result.IsSuccess ){
					if(switchPage == true )
					{
						result += Page.AddCommand(new CmdSetCurrentTab("tpViewer", "tpList"));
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
		/// Checks to see if the user has selected an address on the search screen,
		/// This is programatically added in because AddressApplet couldn't be
		/// modified and all information needed is presented in the AddressApplet control
		/// along with no other means of accessing those values.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns></returns>
		protected Result AddServiceRequestAddressLink(ref SqlBuilder builder)
		{
			Result result = Result.Success;

			IList<IDOperative> ops = builder.WhereOperatives.GetArrayList();
			bool add = false;
			foreach (IDOperative op in ops)
			{
				// Address criteria need the address link column selected so that the join is
				// present.
				if (op is IDOperativeByCommonID && ((IDOperativeByCommonID)op).QualifiedCommonID.ToUpper().StartsWith("ADDRESS."))
				{
					add = true;
					break;
				}
			}
			if (add == true)
			{								
				builder.AddSelectColumn("CRM", "ServiceRequest.Address.AddedBy");
			}

			return result;
		}

		/// <summary>
		/// We need to check the cost date range controls as the normal SearchRange control adds
		/// "mindate and maxdate" of the time part of the date, rather then just the date like we need.
		/// We just dealt with this in a custom way.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns></returns>
		protected Result AddChargeDateClause(ref SqlBuilder builder)
		{
			Result result = Result.Success;
			SearchRange sr = (SearchRange)this.GetControlValueContaining("srCharged");
			// The charge-date subquery is added only when no other criteria are present, so a
			// date-only search still has a where clause. Once other criteria exist, dates are
			// applied row by row afterwards through IsValidChargeDate.
			if( sr != null && builder.WhereOperatives.Count == 0)// Only do if there are no other where clause set first
			{
				DateTime from = NullDefault.DateTimeDefault;
				DateTime to = NullDefault.DateTimeDefault;
				
				if(sr.Items[0].Text.Length > 0)
					from = DateTime.Parse(Converter.CastToString(sr.Items[0].Text));
				
				if(sr.Items[1].Text.Length > 0)
					to =  DateTime.Parse(Converter.CastToString(sr.Items[1].Text));
				
				// we only have to deal with the change from if they both are not the default DateTime min or max.
				if( from != NullDefault.DateTimeDefault ||  to != NullDefault.DateTimeDefault) 
				{
					string schema = "CRM";
					string chargeString = "SELECT sr.servno ";
					chargeString += " FROM "+schema+".CUSTPROB sr";
					IList<string> costTables = new List<string>();
					
					costTables.Add("ICSTCONT");
					costTables.Add("ICSTXTRA");
					costTables.Add("ICSTFEQ");
					costTables.Add("ICSTLABR");
					costTables.Add("ICSTPART");
					costTables.Add("ICSTPEQ");
					costTables.Add("ICSTTOOL");
					costTables.Add("ICSTVEH");

					DBParameterCollection chargeParams = new DBParameterCollection();

					chargeString += " WHERE ";
					
					foreach (string tbl in costTables)
					{
						// A request matches if any one of the eight cost tables has a charge in
						// range. The EXISTS clauses are joined with OR, and the loop assumes
						// ICSTVEH is last so that no trailing OR is written.
						chargeString += " EXISTS ( SELECT 1 FROM "+ schema + "." + tbl +" WHERE servno = sr.servno AND ( ";
						
						// from charge range check
						if( from != NullDefault.DateTimeDefault)
						{
							chargeString += "CHRGDTTM >= {0} ";
						}

						// to charge range check 'and' if we're necessary
						if(to != NullDefault.DateTimeDefault)
						{
							// The placeholder index depends on which bounds were given. With only
							// a to-date it is {0}; with both dates it is {1}, to line up with the
							// argument order passed to IDOpFreeForm below.
							string addsix = "{0} ";
							if(from != NullDefault.DateTimeDefault)
							{
								chargeString += " AND ";
								addsix = "{1} ";
							}
							// ICSTPART is compared on CHRGDTTM for the upper bound, while every
							// other cost table uses CHRGDTTMTO.
							if (tbl.Equals("ICSTPART") == true)
							{
								chargeString += "CHRGDTTM <= " + addsix;
							}
							else
							{
								chargeString += "CHRGDTTMTO <= " + addsix;
							}
						}

						chargeString += ") )";
						if( tbl.Equals("ICSTVEH") == false) 
						{
							chargeString += " OR ";
						}
					}
					chargeString += " AND sr.servno != 1";
					IDOpFreeForm chargeDateWhere;
					
					// The argument list must match the placeholders written above: to alone, from
					// alone, or from then to.
					if (from == NullDefault.DateTimeDefault) 
					{
						chargeDateWhere = new IDOpFreeForm( chargeString, to );							

					}
					else if( to == NullDefault.DateTimeDefault)
					{
						chargeDateWhere = new IDOpFreeForm( chargeString, from ); 							
					} 
					else 
					{
						chargeDateWhere = new IDOpFreeForm( chargeString, from, to); 
						
					}
					
					builder.WhereOperatives.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.ServiceRequestNumber", ComparisonOperator.In, chargeDateWhere ) );
				}
			}
			return result;
		}

		/// <summary>
		/// Checks the values captured from the BF controls and 
		/// Adds the additional where clauses to the query statement.
		/// Borrowed from ServiceRequestViewerApplet and edited.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns></returns>
		private Result AddDDBWhereClause(ref SqlBuilder builder)
		{
			Result result = Result.Success;

			string searchStr = GetControlValue(GetDecoratedName("ddbAssigned")) as string;
			if (searchStr != null)
			{
				if (searchStr.Equals("YES"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.IsAssigned", ComparisonOperator.Equal, "Y"));
				}
				else if (searchStr.Equals("NO"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.IsAssigned", ComparisonOperator.NotEqual, "Y"));
				}
			}

			searchStr = NullDefault.StringDefault;
			searchStr = GetControlValue(GetDecoratedName("ddbScheduled")) as string;
			if (searchStr != null)
			{
				if (searchStr.Equals("YES"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.ScheduledStartDateTime", ComparisonOperator.IsNotNull, null));
				}
				else if (searchStr.Equals("NO"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.ScheduledStartDateTime", ComparisonOperator.IsNull, null));
				}
			}

			searchStr = NullDefault.StringDefault;
			searchStr = GetControlValue(GetDecoratedName("ddbStarted")) as string;
			if (searchStr != null)
			{
				if (searchStr.Equals("YES"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.StartDateTime", ComparisonOperator.IsNotNull, null));
				}
				else if (searchStr.Equals("NO"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.StartDateTime", ComparisonOperator.IsNull, null));
				}
			}

			searchStr = NullDefault.StringDefault;
			searchStr = GetControlValue(GetDecoratedName("ddbCompleted")) as string;
			if (searchStr != null)
			{
				if (searchStr.Equals("YES"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.InspectedDateTime", ComparisonOperator.IsNotNull, null));
				}
				else if (searchStr.Equals("NO"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.InspectedDateTime", ComparisonOperator.IsNull, null));
				}
			}

			searchStr = NullDefault.StringDefault;
			searchStr = GetControlValue(GetDecoratedName("ddbResolved")) as string;
			if (searchStr != null)
			{
				if (searchStr.Equals("YES"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.IsResolved", ComparisonOperator.Equal, "Y"));
				}
				else if (searchStr.Equals("NO"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.IsResolved", ComparisonOperator.NotEqual, "Y"));
				}
			}

			searchStr = NullDefault.StringDefault;
			searchStr = GetControlValue(GetDecoratedName("ddbDue")) as string;
			if (searchStr != null)
			{
				if (searchStr.Equals("YES"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.InspectionStartDueDateTime", ComparisonOperator.IsNotNull, null));
				}
				else if (searchStr.Equals("NO"))
				{
					builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("CRM", "ServiceRequest.InspectionStartDueDateTime", ComparisonOperator.IsNull, null));
				}
			}

			return result;
		}

		/// <summary>
		/// Method gets the ranges provided by the user that apply to the parent grid generation
		/// only when search is being done.
		/// </summary>
		/// <returns></returns>
		private Result GetAdditionalSearchPreferences()
		{
			Result result = Result.Success;
			m_AllowOnlyValidChargeDate = false;
			
			// IF they included charge dates in the search.
			SearchRange sr = (SearchRange)this.GetControlValueContaining("srCharged");
			DateTime dtRange;
			if(sr != null)
			{
				//Get Start date
				dtRange = NullDefault.DateTimeDefault;
				if(sr.Items[0].Text.Length > 0)
					dtRange = DateTime.Parse(Converter.CastToString(sr.Items[0].Text));
				if(dtRange > DateTime.MinValue)
				{
					this.m_dtChargeFrom = dtRange;
					this.m_AllowOnlyValidChargeDate = true;
				}
				else
					this.m_dtChargeFrom = NullDefault.DateTimeDefault;
				

				//Get End date
				dtRange = NullDefault.DateTimeDefault;
				if(sr.Items[1].Text.Length > 0)
					dtRange = DateTime.Parse(Converter.CastToString(sr.Items[1].Text));
				if(dtRange > DateTime.MinValue)
				{
					this.m_dtChargeTo = dtRange;
					this.m_AllowOnlyValidChargeDate = true;
				}
				else
					this.m_dtChargeTo = NullDefault.DateTimeDefault;
			}
			
			string assType = (string)this.GetControlValueContaining("SearchEdit_AssetControl1typecodeEB");
			double fromDistance = -1;
			double toDistance = -1;
			// Linear distance fields are read only for asset type code 100. Each entered distance
			// is multiplied by its unit-of-measure dropdown value to get feet. For example, 2 with
			// a multiplier of 5280 gives 10560.
			if(assType == 100.ToString())
			{
				double distance = (double)this.GetControlValueContaining("SearchEdit_ebRWFrom");
				double multiplier = double.Parse((string)this.GetControlValueContaining("ddbFromUom"));
				fromDistance = distance * multiplier;
			
				distance = (double)this.GetControlValueContaining("SearchEdit_ebRWTo");
				multiplier = double.Parse((string)this.GetControlValueContaining("ddbToUom"));
				toDistance = distance * multiplier;
			}

			this.m_srchDistanceFromFt = -1;
			this.m_srchDistanceToFt = -1;

			// A distance filter is kept only when the upper bound is positive and above the lower
			// bound. Otherwise both bounds stay -1 and GetPercentDistanceSelected applies no
			// scaling.
			if(toDistance > 0)
			{
				if(fromDistance >= toDistance)
				{
					string message = "InvalidDistanceRange";
						result += this.LoadLocalString(ref message, message);
					result += this.Page.AddCommand( new CmdSetValidationMsg(GetDecoratedName("SearchEdit_ebRWFrom"), message));
					// Adding NoDataFound makes SendToGrid skip the grid fill and stay on the
					// search tab, with the validation message shown on the From box.
					result += Result.NoDataFound;
				}
				else
				{
					this.m_srchDistanceFromFt = fromDistance;
					this.m_srchDistanceToFt = toDistance;
				}

			}
			return result;
		}

		/// <summary>
		/// Helper function to send data to grid.
		/// </summary>
		/// <param name="oSRC"></param>
		/// <param name="switchPage"></param>
		protected Result SendToGrid(IServiceRequestCollection oSRC, out bool switchPage)
		{
			Result result = Result.Success;
			switchPage = true;

			/****CRITICAL This sets the search critiera to the two pain rows and boxes on initial search ****/
			result += GetAdditionalSearchPreferences();

			this.m_subTotalType = (string)this.GetControlValueContaining("ddbSubtotalOn");
			if (m_subTotalType == null) // this shouldn't happen, due to default setting on BF panel.
			{
				result = Result.NoDataFound;
			}

			// Change to List View
			result += Rule_swpList(new object[] { "tpList" });
			DataTable parentGridData;
			result += BuildParentGrid(out parentGridData, this.m_subTotalType);

			decimal grandTotal = 0;
			// END CRITICAL
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				ArrayList alSubGridData, uniqueGridValues;
				decimal SubTotal;
				int n;
				string valueID;
				if (m_subTotalType == "None")
				{
					result += FormatSubTotalTypeNone(oSRC, ref parentGridData, out grandTotal);
				}
				else if (m_subTotalType == "Daily" || m_subTotalType == "Monthly")
				{
					result += FormatSubTotalTypeDate(m_subTotalType, oSRC, ref parentGridData, out grandTotal);
				}
				else
				{
					result += GetUniqueSubTotalValues(out uniqueGridValues, m_subTotalType, oSRC);

					for (n = 0; n < uniqueGridValues.Count; n++)
					{
						Result groupResult = GetSubGridDataTableAndTotals(out alSubGridData, m_subTotalType, ((string)uniqueGridValues[n]), oSRC);
						result += groupResult.IsSuccess ? Result.Success : groupResult;
						if (result.IsSuccess && !(groupResult.IsNoDataFound))
						{
							SubTotal = 0;
							result += CalculateSubTotal(alSubGridData, out SubTotal);
							grandTotal += SubTotal;
							valueID = (string)uniqueGridValues[n];
							// Remembers the blank-group marker so that a report does not end up
							// missing a value for an empty group.
							if (valueID == "_")
							{
								//Staretd using this so the CmdReport wasn't missing a variable name when inserting quotes for blank
								m_subTotalTypeValueSpecial = valueID;
							}
							result += AddRowToDataTable(alSubGridData, ref parentGridData, SubTotal, new object[] { valueID });
						}
					}
				}

				Grid gParent = (Grid)this.FindControl("gdSearch");
				if (gParent != null && result.IsSuccess)
				{
					gParent.AddData(parentGridData, false);
					string gridTitle = "GrandTotal";
					WorkOrderCostViewerApplet SubContext = new WorkOrderCostViewerApplet();
					gridTitle = SubContext.LoadLocalString(gridTitle);
					gridTitle = gridTitle + grandTotal.ToString("C", ServerApplication.Strings.Culture);
					gParent.Title = gridTitle;
				}
			}
			else
			{
				switchPage = false;
			}

			return result;
		}

		private Result FormatSubTotalTypeNone(IServiceRequestCollection oSRC, ref DataTable dataTable, out decimal grandTotal)
		{
			Result result = Result.Success, idbResult = Result.Success;
			ArrayList subGridTotals = new ArrayList(8);
			grandTotal = 0;
			decimal lineTotal;

			foreach (IServiceRequest oSR in oSRC)
			{
				if (result.IsSuccess)
				{
					idbResult = GetIndividualSubGridTotals(ref subGridTotals, oSR);
					if (idbResult.IsSuccess)
					{
						// When charge dates were entered, requests with no cost row inside the
						// window are left out. Without dates, every request gets a row, though
						// AddRowToDataTable still drops rows whose total is zero.
						if (!m_AllowOnlyValidChargeDate || !(idbResult.IsNoDataFound))
						{
							result += CalculateSubTotal(subGridTotals, out lineTotal);
							grandTotal += lineTotal;
							result += AddRowToDataTable(subGridTotals, ref dataTable, lineTotal, CurrentUser.HasLicense("Asset Management") ? new object[] { Converter.CastToString(oSR.ServiceRequestNumber), oSR.RequestType.RequestType, oSR.Asset.AssetType.Description, oSR.Asset.GetFormattedAssetID(), oSR.InspectedDateTime } : new object[] { Converter.CastToString(oSR.ServiceRequestNumber), oSR.RequestType.RequestType, oSR.Asset.GetFormattedAssetID(), oSR.InspectedDateTime });
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// This helper function is used to determine whether a service request matches the given sub-total value.
		/// </summary>
		/// <param name="oSR"></param>
		/// <param name="subTotalType"></param>
		/// <param name="subTotalValue"></param>
		/// <returns></returns>
		private bool IsMatchingRecord(IServiceRequest oSR, string subTotalType, string subTotalValue)
		{
			bool result = false;
			string subTotalValueSR = "";

			if (subTotalType == "AssetType")
			{
				subTotalValueSR = oSR.Asset.AssetType.Description;
			}
			else if (subTotalType == "Responsibility")
			{
				subTotalValueSR = oSR.Responsibility.Code;
			}
			else if (subTotalType == "RequestType")
			{
				subTotalValueSR = oSR.RequestType.RequestType;
			}

			if (subTotalValueSR == subTotalValue)
			{
				result = true;
			}
			else if (subTotalValue == "_")
			{
				if (subTotalValueSR.Trim().Length == 0)
					result = true;
			}

			return result;
		}

		/// <summary>
		/// Perform the sub-totals
		/// </summary>
		/// <param name="subTotals"></param>
		/// <param name="subTotalType"></param>
		/// <param name="subTotalValue"></param>
		/// <param name="oSRC"></param>
		/// <returns></returns>
		private Result GetSubGridDataTableAndTotals(out ArrayList subTotals, string subTotalType, string subTotalValue, IServiceRequestCollection oSRC)
		{
			Result result = Result.Success, idbResult = Result.Success;
			bool foundResult = false;
			ArrayList row = new ArrayList();
			subTotals = new ArrayList();
			// Eight zero slots, one per cost category, in the same order as the query's cost-slot
			// tag.
			for (int n = 0; n < 8; n++){ subTotals.Add(0); }

			if (result.IsSuccess)
			{
				foreach (IServiceRequest oSR in oSRC)
				{
					if (IsMatchingRecord(oSR, subTotalType, subTotalValue))
					{
						idbResult = GetIndividualSubGridTotals(ref row, oSR);
						if (idbResult.IsSuccess)
						{
							if (!m_AllowOnlyValidChargeDate || !(idbResult.IsNoDataFound))
							{
								result += AddSubGridRowToTotal(row, ref subTotals);
								foundResult = true;
								continue;
							}
						}
						// Only a failed cost lookup is added to the result. A NoDataFound from the
						// charge-date filter is skipped quietly here.
						if (!(idbResult.IsSuccess))
							result += idbResult;
					}
				}

			}
			// If no request in this group had usable costs, NoDataFound is returned and SendToGrid
			// adds no row for the group.
			if(!foundResult)
				result += Result.NoDataFound;
			
			return result;
		}

		private Result GetUniqueSubTotalValues(out ArrayList values, string subTotalType, IServiceRequestCollection oSRC)
		{
			Result result = Result.Success;
			bool transformOK = true;
			values = new ArrayList();
			string subTotalValue = "";
			
			foreach(IServiceRequest oSR in oSRC)
			{
				transformOK = true;
				if (subTotalType == "AssetType")
				{
					subTotalValue = oSR.Asset.AssetType.Description;
				}
				else if (subTotalType == "Responsibility")
				{
					subTotalValue = oSR.Responsibility.Code;
				}
				else if (subTotalType == "RequestType")
				{
					subTotalValue = oSR.RequestType.RequestType;
				}
				else 
				{
					transformOK = false;
				}
				if (transformOK)
				{
					// Blank group values are stored as "_". IsMatchingRecord treats "_" as
					// matching any blank value, so all blank requests fall into one group.
					if (subTotalValue.Trim().Length == 0)
						subTotalValue = "_";

					// Groups are kept in the order they first appear in the collection, with no
					// duplicates.
					if (!(values.Contains(subTotalValue)))
						values.Add(subTotalValue);
				}
			}
			return result;
		}


		private Result FormatSubTotalTypeDate(string subTotalType, IServiceRequestCollection oSRC, ref DataTable gridData, out decimal grandTotal)
		{
			Result result = Result.Success, idbResult = Result.Success;
			Hashtable hash = new Hashtable();
			grandTotal = 0;
			DateTime insertDate;
			IServiceRequest oSR;
			DataTable dt;
			decimal costVal;
			int costRow;
			ArrayList alInsert;
			decimal holdTotal;
			ArrayList temporaryCosts;
			decimal totalSum;
			DateTime hideDate;
			string monthStr;
			
			foreach (IServiceRequest o in oSRC)
			{
				oSR = (IServiceRequest)o;
				idbResult += GetCostDataForSingleServiceRequest(out dt, oSR);
				if(idbResult.IsSuccess)
				{
					foreach (DataRow dr in dt.Rows)
					{
						// Cost rows with no charge date are skipped in the date views, because
						// they have no day or month to group under.
						if(dr[1] != System.DBNull.Value)
						{
							string sComparison = Converter.CastToString(dr[1]);
							if(IsValidChargeDate(DateTime.Parse(sComparison)) == false)
								continue;

							if(dr[0] != System.DBNull.Value)
							{
								insertDate = DateTime.Parse(sComparison);
								// The key is truncated to midnight for Daily, or to the first of
								// the month for Monthly. Charges in the same day or month then add
								// into one hash entry.
								result += GetHashKeyFromDate(ref insertDate, subTotalType);
								costVal = decimal.Parse(dr[0].ToString());
								costRow = Converter.CastToInt(dr[2]);
								
								if(hash.ContainsKey(insertDate))
								{
									alInsert = (ArrayList)hash[insertDate];
									// The cost row's slot tag, 0 to 7, picks which of the eight
									// category totals this charge adds to.
									holdTotal = decimal.Parse(alInsert[costRow].ToString());
									holdTotal = holdTotal + costVal;
									alInsert[costRow] = holdTotal;
								}
								else
								{
									temporaryCosts = new ArrayList(8);
									for(int n=0; n < 8; n++)
									{
										if (n == costRow)
											temporaryCosts.Insert(n, costVal);
										else
											temporaryCosts.Insert(n, 0);
									}

									hash.Add(insertDate, temporaryCosts);
								}
							}
						}
					}
				}
				else
				{
					result = idbResult;
					break;
				}
			}

			// Rows come out in Hashtable order, which is unordered. The grid's SortColumn set in
			// AddSubtotalTypeGridColumns orders them for display.
			foreach (DictionaryEntry entry in hash)
			{
				totalSum = 0;
				temporaryCosts = (ArrayList)entry.Value;

				for(int n = 0; n < 8; n++){ totalSum += decimal.Parse(temporaryCosts[n].ToString());}
				grandTotal = grandTotal + totalSum;
				
				if (subTotalType == "Daily")
				{
					hideDate = DateTime.Parse(entry.Key.ToString());
					result += AddRowToDataTable(temporaryCosts, ref gridData, totalSum, new object[] { hideDate });
				}

				else if (subTotalType == "Monthly")
				{
					// The real date is kept in the gcMonthlyHidden column. The zoom on gcMonthly
					// reads that column, so the drill-down gets a date rather than the month text.
					hideDate = DateTime.Parse(entry.Key.ToString());
					monthStr = hideDate.ToShortDateString();
				
					result += GetMonthStringFromDate(ref monthStr, hideDate);
					if(result.IsSuccess )
					{
						result += AddRowToDataTable(temporaryCosts, ref gridData, totalSum, new object[] { monthStr, hideDate });
					}
				}
			}
			return result;
		}

		private Result GetHashKeyFromDate(ref DateTime dtConvert, string subTotalType)
		{
			Result result = Result.Success;
			if(subTotalType == "Daily")
			{
				dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, dtConvert.Day);
			}
			else if(subTotalType == "Monthly")
			{
				dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, 1);
			}

			return result;
		}

		private Result GetMonthStringFromDate(ref string sDate, DateTime dtConvert)
		{
			Result result = Result.Success;
			switch (dtConvert.Month)
			{
				case 1:
					sDate = "January";
					break;
				case 2:
					sDate =  "February";
					break;
				case 3:
					sDate =  "March";
					break;
				case 4:
					sDate =  "April";
					break;
				case 5:
					sDate =  "May";
					break;
				case 6:
					sDate =  "June";
					break;
				case 7:
					sDate =  "July";
					break;
				case 8:
					sDate =  "August";
					break;
				case 9:
					sDate =  "September";
					break;
				case 10:
					sDate =  "October";
					break;
				case 11:
					sDate =  "November";
					break;
				case 12:
					sDate =  "December";
					break;
				default:
					sDate = Converter.CastToString(dtConvert.Month);
					break;
			}
			// The English month name is used as a lookup key for localisation. The year is
			// appended after it, giving for example "March / 2024".
			result += this.LoadLocalString(ref sDate, sDate);
			sDate = sDate + " / " + Converter.CastToString(dtConvert.Year);
			return result;
		}

		/// <summary>
		/// used to add one row (which represents one ServiceRequest) to the total for a single unique sub-total value
		/// 
		/// </summary>
		/// <param name="singleRow"></param>
		/// <param name="subGridTotals"></param>
		/// <returns></returns>
		private Result AddSubGridRowToTotal(ArrayList singleRow, ref ArrayList subGridTotals)
		{
			Result result = Result.Success;
			// Rows with a different slot count are ignored and leave the totals unchanged.
			if (singleRow.Count == subGridTotals.Count)
			{
				for (int i = 0; i < subGridTotals.Count; i++)
				{
					subGridTotals[i] = (decimal.Parse(subGridTotals[i].ToString()) + decimal.Parse(singleRow[i].ToString()));
				}
			}
			return result;
		}

		private Result CalculateSubTotal(ArrayList costTotals, out decimal subTotal)
		{
			Result result = Result.Success;
			subTotal = 0;
			for (int n = 0; n < costTotals.Count; n++)
			{
				subTotal += decimal.Parse(costTotals[n].ToString());
			}
			return result;
		}


		/// <summary>
		/// Add the Parent on top Grid Data
		/// </summary>
		/// <param name="costs"></param>
		/// <param name="dataTable"></param>
		/// <returns></returns>
		private Result AddRowToDataTable(ArrayList costs, ref DataTable dataTable, decimal dSubTotal, params object[] otherColumns)
		{
			Result result = Result.Success;

			// Row layout is: the leading key columns, then the subtotal, then the eight costs.
			// This matches the column order built by BuildParentGrid.
			int entireLength = otherColumns.Length + costs.Count + 1; //one for sub total
			int insertCounter = 0;
			
			// Rows whose subtotal is exactly zero are never added, so zero-cost groups and
			// requests do not appear in the grid.
			if (entireLength > 0 && dSubTotal != 0)
			{
				object[] updatedParentRow = new object[entireLength];

				for (int i = 0; i < otherColumns.Length; i++)
				{
					updatedParentRow[insertCounter] = otherColumns[i];
					insertCounter++;
				}

				updatedParentRow[insertCounter] = dSubTotal;
				insertCounter++;

				for (int i = 0; i < costs.Count; i++)
				{
					updatedParentRow[insertCounter] = decimal.Parse(costs[i].ToString());
					insertCounter++;
				}

				dataTable.Rows.Add(updatedParentRow);
			}

			return result;
		}

		/// <summary>
		/// A helper function that accepts one service request and get the costs as a datatable for one service request.
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="oSR"></param>
		/// <returns></returns>
		private Result GetCostDataForSingleServiceRequest(out DataTable dataTable, IServiceRequest oSR)
		{
			Result result = Result.Success;
			DataSet output;
			DBParameterCollection dbparams = new DBParameterCollection();
			// The request number and the distance share are concatenated straight into the SQL
			// text, and dbparams stays empty.
			int serviceReqID = oSR.ServiceRequestNumber;
			double percentDistanceSelected = GetPercentDistanceSelected(oSR);
			ArrayList tableNames = new ArrayList();
			tableNames.Add("ICSTCONT");
			tableNames.Add("ICSTLABR");
			tableNames.Add("ICSTPART");
			tableNames.Add("ICSTTOOL");
			tableNames.Add("ICSTVEH");
			tableNames.Add("ICSTXTRA");
			tableNames.Add("ICSTPEQ");
			tableNames.Add("ICSTFEQ");
			string query = "";
			for (int i=0; i <tableNames.Count; i++)
			{
				// Each UNION ALL branch tags its rows with the branch index as column 2, so the
				// table order here fixes which cost slot a row fills: 0 contractor, 1 labour, 2
				// material, 3 tool, 4 vehicle, 5 extra, 6 plant, 7 fleet. This must match the
				// order of the cost columns added in AddCommonGridColumns.
				query += "SELECT (TOTCOST * " + percentDistanceSelected.ToString(System.Globalization.CultureInfo.InvariantCulture) + "), CHRGDTTM, '"+ i + "'";
				query += " FROM CRM." + tableNames[i];
				query += " WHERE SERVNO = " + serviceReqID;
				if(i != tableNames.Count-1) // if this wasn't the last, put in since were in order "UNION ALL"
				{
					query +=" UNION ALL ";
				}
			}
			result += DataServices.ExecSQL(CurrentUser.UserInfo.UsersDefaultProvider, query, dbparams, out output);
			if (result.IsSuccess && !result.IsNoDataFound && output.Tables[0] != null)
			{
				dataTable = output.Tables[0];
			}
			else
			{
				dataTable = new DataTable();
			}

			return result;
		}



		/// <summary>
		/// This method is a helper for the above SendToGrid method.
		/// It is identical but reusable for subtotals of the asset type, date, server provider, etc.
		/// </summary>
		/// <param name="tableInput"></param>
		/// <param name="oSR"></param>
		/// <returns></returns>
		private Result GetIndividualSubGridTotals(ref ArrayList tableInput, IServiceRequest oSR)
		{
			Result result = Result.Success;
			DataTable dt;
			result += GetCostDataForSingleServiceRequest(out dt, oSR);
			int sumAt = 0;
			decimal oldVal = 0;
			DateTime temp;
			string sComparison;

			bool atLeastOneValid = false;
			if (tableInput != null)
			{
				tableInput.Clear();
				// All eight cost slots are reset to zero for each request, so totals from the
				// previous request never carry over.
				for (int i = 0; i < 8; i++) { tableInput.Add(0); }
				if (result.IsSuccess && !(result.IsNoDataFound) && (dt != null))
				{
					foreach (DataRow dr in dt.Rows)
					{
						// A charge row with no date becomes the null default and is then judged by
						// IsValidChargeDate like any other date.
						sComparison = Converter.CastToString(dr[1]);
						if (sComparison != null)
						{
							temp = DateTime.Parse(sComparison);
						}
						else
						{
							temp = NullDefault.DateTimeDefault;
						}
						if (IsValidChargeDate(temp))
						{
							atLeastOneValid = true;
							sumAt = Converter.CastToInt(dr[2]);
							oldVal = 0;
							if (dr[0] != System.DBNull.Value)
							{
								oldVal = decimal.Parse(dr[0].ToString());
							}
							oldVal += decimal.Parse(tableInput[sumAt].ToString());
							tableInput[sumAt] = oldVal;
						}
					}
				}
			}
			// NoDataFound signals that no cost row fell inside the charge window. Callers use this
			// only when m_AllowOnlyValidChargeDate is set.
			if(!atLeastOneValid)
				result += Result.NoDataFound;
			
			return result;
		}

		/// <summary>
		/// Returns the fraction of the service request's linear extent that lies within the searched distance range.
		/// </summary>
		/// <param name="oSR"></param>
		/// <returns></returns>
		private double GetPercentDistanceSelected(IServiceRequest oSR)
		{
			double result = 1;

			// The value -1 in either bound means no distance filter, so the whole cost counts
			// (share 1).
			if(this.m_srchDistanceToFt != -1 && this.m_srchDistanceFromFt != -1)
			{
				// When the searched range lies entirely before or after the request's extent, none
				// of the request's cost is counted.
				if((this.m_srchDistanceToFt < oSR.LinearFromFeet) || (this.m_srchDistanceFromFt > oSR.LinearToFeet))
				{
					result = 0;
				}
				else if(this.m_srchDistanceToFt > 0)
				{
					double serviceReqDistance = oSR.LinearToFeet - oSR.LinearFromFeet;
					// Requests with no measurable length keep the full share of 1. This also keeps
					// the division below from dividing by zero.
					if(serviceReqDistance > 0.00005)
					{
						double maxDist;
						double minDist;
						if(this.m_srchDistanceFromFt > oSR.LinearFromFeet)
							minDist = this.m_srchDistanceFromFt;
						else
							minDist = oSR.LinearFromFeet;

						if(this.m_srchDistanceToFt  < oSR.LinearToFeet)
							maxDist = this.m_srchDistanceToFt;
						else
							maxDist = oSR.LinearToFeet;

						// Worked example: a request running from 100 to 500 ft, searched from 200
						// to 1000 ft, overlaps from 200 to 500 ft. The share is (500 - 200) / 400
						// = 0.75.
						result = (maxDist - minDist)/serviceReqDistance;
					}
				}
			}
			return result;
		}

		private bool IsValidChargeDate(DateTime dtCharge)
		{
			bool result = true;
			// The null-default bound means that side is open. Both bounds are inclusive.
			if(this.m_dtChargeFrom != NullDefault.DateTimeDefault)
			{
				if(this.m_dtChargeFrom <= dtCharge)
				{
					result = true;
				}
				else{result = false;}
			}

			if(this.m_dtChargeTo != NullDefault.DateTimeDefault)
			{
				if(this.m_dtChargeTo >= dtCharge && result != false)
				{
					result = true;
				}
				else{result = false;}
			}
			return result;
		}

		/// <summary>
		/// This is the rule that does the zooming and passes the search criteria
		/// to the grid popup applet, which adds the sub applets for the selected row.
		/// </summary>
		/// <param name="zoomCol"></param>
		/// <returns></returns>
		public Result ZoomRule(object zoomCol)
		{
			Result result = Result.Success;
			string ebSearchVal = "";
			if (zoomCol != null)
			{
				ebSearchVal = zoomCol.ToString();
			}

			SqlBuilder builder;
			ArrayList parameters;
			// Dates are passed as short date strings, matching the Daily and Monthly row keys.
			if (zoomCol is DateTime)
			{
				DateTime dateColumn = (DateTime)zoomCol;
				ebSearchVal = dateColumn.ToShortDateString();
			}

			result += GetSearchWheres(out builder, out parameters);
			result += AddDDBWhereClause(ref builder);
			// This rebuilds the charge and distance filters from the current controls, so the
			// popup gets the same window the totals used.
			result += GetAdditionalSearchPreferences();

			// Select all columns from the Service Request table to return in the grid
			string schema = "CRM";
			string moniker = "ServiceRequest";
			builder.SelectAllColumns(schema, moniker);

			result += AddServiceRequestAddressLink(ref builder);

			result += CallChildApplet("Welririx.WorkManagement.ServiceRequestCostViewerGridPopupApplet", null, ebSearchVal, m_subTotalType, builder.SelectOperatives, builder.WhereOperatives, m_dtChargeFrom, m_dtChargeTo, this.m_srchDistanceToFt, this.m_srchDistanceFromFt);

			return result;
		}

		/// <summary>
		/// Newly added rule to check for correct BF Panel subtotal sections
		/// Uses the DisplayMessage rule, modified to use new rule acceptance from BF Panel
		/// Also a verification that an asset type system popup has been selected, since it was disconnected.
		/// </summary>
		/// <returns></returns>
		public Result OnPopupAreaSelected()
		{
			Result result = Result.Success;							
			string assTypeCode = (string)this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl"));
			string key = "";
			// The NULLApplet value means no asset type has been chosen.
			if(assTypeCode != "" && assTypeCode != "Welririx.AssetManagement.AssetControl_NULLApplet")
			{
				IAssetType oAT = this.NewComponent<IAssetType>();
			
				oAT.AssetType = Convert.ToInt32(assTypeCode);						
								
				result = oAT.LoadByKey();
				if(result.IsSuccess && !result.IsNoDataFound)
				{
					// The search key is the last segment of the moniker plus ".Area.Code".
					key = oAT.ComponentMoniker.Substring(oAT.ComponentMoniker.LastIndexOf(".") + 1) + ".Area.Code";
				}
				result += this.SystemPopupSearch(oAT.ComponentMoniker, key);
			}
			else
			{				
				result += this.DisplayMessage("SelectAsset", "ebArea");
			}

			return result;
		}

		/// <summary>
		/// Newly added rule to check for correct BF Panel subtotal sections
		/// Uses the DisplayMessage rule, modified to use new rule acceptance from BF Panel
		/// Also a verification that an asset type system popup has been selected, since it was disconnected.
		/// </summary>
		/// <returns></returns>
		public Result OnPopupSubAreaSelected()
		{
			Result result = Result.Success;							
			string assTypeCode = (string)this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl"));
			string key = "";
			if(assTypeCode != "" && assTypeCode != "Welririx.AssetManagement.AssetControl_NULLApplet")
			{
				IAssetType oAT = this.NewComponent<IAssetType>();
			
				oAT.AssetType = Convert.ToInt32(assTypeCode);						
								
				result = oAT.LoadByKey();
				if(result.IsSuccess && !result.IsNoDataFound)
				{
					key = oAT.ComponentMoniker.Substring(oAT.ComponentMoniker.LastIndexOf(".") + 1) + ".SubArea.Code";
				}
				result += this.SystemPopupSearch(oAT.ComponentMoniker, key);
			}
			else
			{				
				result += this.DisplayMessage("SelectAsset", "ebSubArea");
			}

			return result;
		}

		/// <summary>
		/// Take params and just deal with the BF Panel display message stuff, cuz it's annoying.
		/// </summary>
		/// <param name="p_strMsgID"></param>
		/// <param name="p_strControlID"></param>
		/// <returns></returns>
		private Result DisplayMessage(string p_strMsgID, string p_strControlID)
		{
			Result result = Result.Success;
			string message = NullDefault.StringDefault;
			/* Load Error Message */
			result += ServerApplication.Strings.LoadLocalString(ref message, this, p_strMsgID);
			
			if(result.IsSuccess)
			{
				// An empty control id shows a message box; otherwise the message is set as
				// validation on that control.
				if(p_strControlID.Equals(NullDefault.StringDefault))
				{
					result += this.OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.MessageBoxError);
				}
				else
				{
					result += this.Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_strControlID), message));
				}	
			}
			return result;
		}



		#endregion

	}
}
