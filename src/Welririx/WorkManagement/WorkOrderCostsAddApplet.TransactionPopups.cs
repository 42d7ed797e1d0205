/*
 * Opens lookup popups from a work-order cost entry form and copies the chosen records back into
 * it. Each Open or Rule method reads the form's edit boxes, which are matched by a fragment of
 * their name, and calls CallChildApplet with a callback. The matching On or Return method receives
 * the popup's selection, loads the chosen record by key and writes its fields back into the
 * controls. The reserve lookup also fills the "IssueTransaction" component held in CompList, and
 * both transaction callbacks set PerformToWindow to false so the form stays open after the popup
 * posts back.
 */
using System;
using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Cache;
using Welririx.Core.Utility;
using Welririx.Core.Server;
using Welririx.Core.Server.Options;
using Welririx.Core.Server.Search;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Utilities;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.JavaScript;

using Welririx.Configuration;
using Welririx.Inventory;
using Welririx.Resources;
using Welririx.AssetManagement;
using Welririx.Person;
using Welririx.Atl;


namespace Welririx.WorkManagement
{
	/// <summary>
	/// Applet WorkOrderCostsAddApplet.
	/// </summary>
	public partial class WorkOrderCostsAddApplet : VisualApplet
	{
		/// <summary>
		/// Loads stock area, part, location and stock information in that order, because each query
		/// filters on keys loaded by an earlier step. Load results are added into one Result, so
		/// the reserve lookup opens only when the combined result is a success with data found. It
		/// receives the StockInformationKey to list reservations for that stock record.
		/// </summary>
		public Result OpenReserveTransaction()
		{
			// 0. Instantiate variables
			Result result = Result.Success;

			// 1. get current part name and stock area from misc applet
			string _partNumber = (string)GetControlValueContaining("ebPartNumber");
			string _stockArea = (string)GetControlValueContaining("ebStockArea");
			string sLocation = (string)GetControlValueContaining("ebLocationName");
			IIssueTransaction IT = (IIssueTransaction)CompList.GetByID("IssueTransaction");

			if(IT != null)
			{
				// populate the the Issue Transaction component
				if(_stockArea != null && _stockArea.ToString().Length > 0)
				{
					IT.StockArea.IsDeleted = 0;
					IT.StockArea.StockArea = _stockArea;
					result += IT.StockArea.LoadByID();
				}
				if(_partNumber != null && _partNumber.ToString().Length > 0)
				{
					IT.Part.IsDeleted = 0;
					IT.Part.PartNumber = Converter.CastToString(_partNumber);
					result += IT.Part.LoadByID();
				}
				// An empty location becomes a single space, so the location query compares
				// LocationName against " " rather than against null or an empty string.
				sLocation = (String.IsNullOrEmpty(sLocation)) ? " " : sLocation;

				// Get Stock Location
				IStockLocation oLocation = NewComponent<IStockLocation>();
				// The key of the matched location is used as a filter in the stock information
				// query that follows.
				result += oLocation.Load<IStockLocation>(loc => 
					(loc.StockArea.StockAreaKey == IT.StockArea.StockAreaKey && 
					 loc.LocationName == sLocation &&
					 loc.IsDeleted == 0));

				// Get Stock Information
				result += IT.StockInformation.Load<IStockInformation>(info => (
						info.Part.PartKey == IT.Part.PartKey &&
						info.StockArea.StockAreaKey == IT.StockArea.StockAreaKey &&
						info.StockLocation.StockLocationKey == oLocation.StockLocationKey &&
						info.IsDeleted == 0));

				if(result.IsSuccess && !result.IsNoDataFound)
				{
					result = CallChildApplet("Welririx.Inventory.Transactions.ReserveTransactionLookupApplet", new EventDelegate(OnReserveTransactionSelected), IT.StockInformation.StockInformationKey);
				}
			}

			return result;
		}

		/// <summary>
		/// Runs when the reserve lookup closes, with the grid selection as its first argument; any
		/// other argument shape leaves the form unchanged and returns success.
		/// </summary>
		public Result OnReserveTransactionSelected(params object[] obj)
		{
			Result

				r = Result.Success;

			GridState
				g;

			IPartReserveTransaction
				y;

			if
			(
				obj != null
				&& obj.Length > 0
				&& obj[0] is GridState
			)
			{
				g = (GridState)obj[0];

				if (g != null && g.SelectedRows.Count > 0)
				{
					y = (IPartReserveTransaction)ServerApplication.NewComponent("Welririx.Inventory.PartReserveTransaction", null, CurrentUser);

					if (y != null)
					{
						try
						{
							// Fetch key
							foreach
							(
								GridState.GridRow
									gr
								in
									g.SelectedRows
							)
							{
								// Each selected row overwrites TransactionNumber, so with several
								// rows the last one wins. A value that is not an integer makes
								// int.Parse throw, and the catch then shows an error box.
								y.TransactionNumber = int.Parse( gr.Cells["PartReserveTransaction.TransactionNumber"].Value.ToString()
							);
							}

							// The reservation gives only a stock information key, so a second load
							// by that key supplies the area, part and location names shown on the
							// form.
							r = y.LoadByKey();

							if (r.IsSuccess)
							{
								IStockInformation
									oStock;

								oStock = (IStockInformation)ServerApplication.NewComponent("Welririx.Inventory.StockInformation", null, CurrentUser);

								if (oStock != null)
								{
									oStock.StockInformationKey = y.StockInformation.StockInformationKey;
									r = oStock.LoadByKey();

									if (r.IsSuccess)
									{
										string
											sStockArea
										, sPartNumber
										, sPartDescription
										, sLocation;

										sStockArea = oStock.StockArea.StockArea;
										sPartNumber = oStock.Part.PartNumber;
										sPartDescription = oStock.Part.Description;
										sLocation = oStock.StockLocation.LocationName;

										this.SetControlValueContaining("ebResTransNumber", y.TransactionNumber.ToString());
										this.SetControlValueContaining("ebStockArea", sStockArea);
										this.SetControlValueContaining("ebPartNumber", sPartNumber);
										this.SetControlValueContaining("ebPartDescription", sPartDescription);
										this.SetControlValueContaining("ebLocationName", sLocation);
										// The selected location is also stored on the issue
										// transaction's stock information, so that component
										// matches what the form now shows.
										IIssueTransaction IT = (IIssueTransaction)CompList.GetByID("IssueTransaction");
										IT.StockInformation.StockLocation.LocationName = sLocation;
									}
								}
							}
						}
						catch(Exception err)
						{
							OpenErrorBox(err);
						}
					}
				}
			}

			// make sure I stay in the original form, else it'll close when posted from popup
			PerformToWindow = false;

			// Holds the result of the last load that ran; after an exception it keeps the value
			// set before the throw.
			return r;
		}

		/// <summary>
		/// Both controls must return a value, because ToString is called on each. The lookup
		/// receives stock area first and part number second.
		/// </summary>
		public Result OpenDirectShipmentTransaction()
		{
			Result
				r = Result.Success;

			string
				sPartNumber = this.GetControlValueContaining("ebPartNumber").ToString()
			, sStockArea = this.GetControlValueContaining("ebStockArea").ToString();

			r = this.CallChildApplet("Welririx.Inventory.Transactions.DirectShipmentLookupApplet", new EventDelegate(this.OnDirectShipmentTransactionSelected), sStockArea, sPartNumber);

			return r;
		}

		/// <summary>
		/// Follows the same pattern as the reserve callback, but it loads a TransactionListing,
		/// fills ebDirectShip and sets no location.
		/// </summary>
		public Result OnDirectShipmentTransactionSelected(params object[] obj)
		{
			Result
				r = Result.Success;

			GridState
				g;

			ITransactionListing
				t;

			if
			(
				obj != null
				&& obj.Length > 0
				&& obj[0] is GridState
			)
			{
				g = (GridState)obj[0];

				if
				(
					g != null
					&& g.SelectedRows.Count > 0
				)
				{
					t = (ITransactionListing)ServerApplication.NewComponent("Welririx.Inventory.TransactionListing", null, CurrentUser);

					if (t != null)
					{
						try
						{
							// Fetch key
							foreach
							(
								GridState.GridRow _gr in g.SelectedRows
							)
							{
								// Converter.CastToInt converts the cell value, and the last
								// selected row wins when several are chosen.
								t.TransactionNumber = Converter.CastToInt(_gr.Cells["TransactionListing.TransactionNumber"].Value);
							}

							r = t.LoadByKey();

							if (r.IsSuccess)
							{
								string
									sStockArea
								, sPartNumber
								, sPartDescription;

								sStockArea = t.StockArea.StockArea;
								sPartNumber = t.Part.PartNumber;
								sPartDescription = t.Part.Description;

								this.SetControlValueContaining("ebDirectShip", t.TransactionNumber.ToString());
								this.SetControlValueContaining("ebStockArea", sStockArea);
								this.SetControlValueContaining("ebPartNumber", sPartNumber);
								this.SetControlValueContaining("ebPartDescription", sPartDescription);
							}
						}
						catch(Exception err)
						{
							OpenErrorBox(err);
						}
					}
				}
			}

			// make sure I stay in the original form, else it'll close when posted from popup
			PerformToWindow = false;

			return r;
		}

		/// <summary>
		/// The first character of the edited row's EditorKey picks the popup kind. For example, for
		/// EditorKey "F3" the rows whose gcOrdinal is "F3" give their gcType as the unit type, and
		/// PopupByUnitTypeApplet opens for fleet equipment. Substring(0,1) needs a key with at
		/// least one character.
		/// </summary>
		public Result RulePopupStandardsGrid (params object [] info)
		{
			Result r = Result.Success;
			object gridObj = GetControlValue(GetDecoratedName("gridUsageStandards"));
			if (gridObj is GridState)
			{
				GridState grid = (GridState)gridObj;
				string rowOrdinal = (string)grid.EditorKey;
				switch (rowOrdinal.Substring(0,1))
				{
					case "V":

						string unitTypeVehicle = "";
						// The last row with a matching ordinal supplies the type; if no row
						// matches, an empty unit type is passed.
						foreach (DataRow row in grid.Data.Table.Rows)
						{
							if (rowOrdinal.Equals((string)row["gcOrdinal"]))
							{
								unitTypeVehicle = (string)row["gcType"];
							}
						}
						r = CallChildApplet("Welririx.AssetManagement.PopupByUnitTypeApplet", new EventDelegate(this.OnAssocInlinePopupCloseVeh), unitTypeVehicle, UnitCodes.Vehicle);

						break;

					case "L":

						string jobClass = "";
						foreach (DataRow row in grid.Data.Table.Rows)
						{
							if (rowOrdinal.Equals((string)row["gcOrdinal"]))
							{
								jobClass = (string)row["gcType"];
							}
						}

						// Labor rows pass the row's gcType as the job class to filter employees.
						r = CallChildApplet("Welririx.Resources.EmployeeByJobClassPopupApplet", new EventDelegate(this.SystemPopupClosed), jobClass);
						break;

					case "T":

						// Tool and extra item rows use the generic search on the item code, and r
						// stays a success.
						this.SystemPopupSearch("Welririx.WorkManagement.ToolCost", "ToolCost.Tool.Code");
						break;

					case "X":

						this.SystemPopupSearch("Welririx.WorkManagement.ExtraItemCost", "ExtraItemCost.ExtraItem.Code");
						break;

					case "F":

						string unitTypeFleetEq = "";
						foreach (DataRow row in grid.Data.Table.Rows)
						{
							if (rowOrdinal.Equals((string)row["gcOrdinal"]))
							{
								unitTypeFleetEq = (string)row["gcType"];
							}
						}
						r = CallChildApplet("Welririx.AssetManagement.PopupByUnitTypeApplet", new EventDelegate(this.OnAssocInlinePopupCloseFleetEQ), unitTypeFleetEq, UnitCodes.FleetEquipment);

						break;

					case "P":

						string unitTypePlantEq = "";
						foreach (DataRow row in grid.Data.Table.Rows)
						{
							if (rowOrdinal.Equals((string)row["gcOrdinal"]))
							{
								unitTypePlantEq = (string)row["gcType"];
							}
						}
						r = CallChildApplet("Welririx.AssetManagement.PopupByUnitTypeApplet", new EventDelegate(this.OnAssocInlinePopupClosePlantEQ), unitTypePlantEq, UnitCodes.Equipment);

						break;

					case "M":

						// "M" rows open no popup, and any unlisted prefix likewise falls through
						// with success.
						break;

					case "C":

						// The contractor lookup gets an empty filter, and its result is added to r
						// rather than replacing it.
						r += CallChildApplet("Welririx.Resources.ContractorLookupApplet", new EventDelegate(ReturnFromContractorGridPopup), "" );

						break;
				}
			}
			return r;
		}

		/// <summary>
		/// Expects the first parameter to be a contact identity key. The contractor's ContractorId
		/// is written into the gcItem cell of the usage standards grid only when the load succeeds
		/// with data.
		/// </summary>
		public Result ReturnFromContractorGridPopup(params object [] parameters )
		{
			Result r = Result.Success;

			if (parameters != null && parameters.Length > 0)
			{
				int contractor = Converter.CastToInt(parameters[0]);
				IContactIdentity identity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");
				identity.IdentityKey = contractor;
				r += identity.LoadByKey();
				if ( r.IsSuccess && !r.IsNoDataFound)
				{
					r += SetControlValueContaining("gridUsageStandards!gcItem", identity.ContractorId);
				}
			}
			return r;

		}

		/// <summary>
		/// When the labor cost has a job classification code, the employee popup is filtered by it;
		/// otherwise the general Employee search on EmployeeID opens. The code must not be null,
		/// because its Length is read.
		/// </summary>
		public Result RulePopupEmployeeWithJobClass (params object [] info)
		{
			Result r = Result.Success;
			ILaborCost laborCost = (ILaborCost)this.CompList.GetByID("LaborCost");
			if (laborCost.JobClassification.Code.Length > 0 )
			{
				r = CallChildApplet("Welririx.Resources.EmployeeByJobClassPopupApplet", new EventDelegate(this.SystemPopupClosed), laborCost.JobClassification.Code);
			}
			else
			{
				this.SystemPopupSearch("Welririx.Resources.Employee", "Employee.EmployeeID");
			}
			return r;
		}

		/// <summary>
		/// Resynchronizes the grid's data view with an empty argument and then refreshes the grid,
		/// adding both results into one.
		/// </summary>
		public Result RuleChangeStandards (params object [] info)
		{
			Result r = Result.Success;
			object gridObj = GetControlValue(GetDecoratedName("gridUsageStandards"));
			if (gridObj is GridState)
			{
				GridState grid = (GridState)gridObj;
				r = grid.SynchronizeDataView("");
				r += grid.Refresh(true);
			}
			return r;
		}
	}
}
