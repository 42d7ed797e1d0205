/*
 * Copies standard usages into the work order's current usages and drives the stock area, stock
 * location and part popups on the costs form. The two standard-usage rules walk grid rows, pick an
 * AddNew...Usage call from the first letter of each row's ordinal, stop at the first failed
 * Result, reload the current usages grid only on success, and then show a localized message for
 * each condition flagged along the way. Each popup opener reads the current form values, passes
 * them to a child applet and names a close handler; the handler reads the child's reply from
 * info[0], writes controls and refreshes the unit of issue. The shared "IssueTransaction"
 * component is written by the popup close handlers and read back by OnLoadPartInfo, and
 * SetUnitsOfIssue and OnLoadPartInfo load part, area, location and stock record in that order
 * before writing any unit.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.Core.Documents;
using Welririx.Core.Logging;
using Welririx.Core.Messages;
using Welririx.Core.ObjectSpaces.CoreDataSet;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.UIConfiguration;
using Welririx.Core.WorkflowManager;
using Welririx.Builder;
using Welririx.Inventory;

namespace Welririx.WorkManagement

{
	/// <summary>
	/// This is the Work Management class named WorkOrderCostsAddApplet.
	/// </summary>
	public partial class WorkOrderCostsAddApplet: Welririx.UI.Web.VisualApplet
	{

		//***********************************************************************
		/// <summary>
		/// RuleAddAllStandardUsages.
		/// 
		///	Adds the contents of the UsageStandards to the current usages. 
		/// </summary>
		public Result RuleAddAllStandardUsages()
		{
			// This is also the return value, so a failure from any row's AddNew call reaches the
			// caller.
			Result result				= Result.Success;
			// Flags are gathered over all rows so each message box appears at most once, after the
			// loop.
			bool contractorNoItemExceptionMsg 		= false;
			bool laborNoItemExceptionMsg			= false;
			bool laborNoPayTypeExceptionMsg			= false;
			// This flag is inverted: it starts true, and false means the materials message must be
			// shown.
			bool materialOnFormCheckExceptionMsg	= true;

			// If the grid value is not a GridState, nothing is added and Success is returned.
			object currentState = GetControlValue(GetDecoratedName("gridUsageStandards"));
			if (currentState is GridState)
			{
				GridState gridState = (GridState) currentState;

				DataView dataView = gridState.Data;
				if (dataView != null)
				{
					string ordinal;
					string type;
					object item;
					string usageItem;
					double qty;
					double perimeter;
					object comments;
					string usageComments;

					// Walks every row of the underlying table rather than the view, so a filter or
					// sort on the view does not limit which rows are added.
					foreach (DataRow dataRow in dataView.Table.Rows)
					{
						// The table must contain these named columns; IndexOf returns -1 for a
						// missing one and GetValue then throws.
						ordinal = dataRow.ItemArray.GetValue(dataView.Table.Columns.IndexOf("gcOrdinal")).ToString();
						type    = dataRow.ItemArray.GetValue(dataView.Table.Columns.IndexOf("gcType")).ToString();
						item    = dataRow.ItemArray.GetValue(dataView.Table.Columns.IndexOf("gcItem"));
						// gcUsage must hold a boxed double; an unboxing cast from DBNull or
						// another numeric type throws.
						qty     = (double) dataRow.ItemArray.GetValue(dataView.Table.Columns.IndexOf("gcUsage"));
						// Perimeter is always 0 on this path and is passed only to the vehicle and
						// fleet calls.
						perimeter = 0;
						comments = dataRow.ItemArray.GetValue(dataView.Table.Columns.IndexOf("gcComments"));
						// A non-string item such as DBNull becomes "", so the contractor check
						// below treats it as missing.
						if (item is string)
						{
							usageItem = (string) item;
						}
						else
						{
							usageItem = "";
						}

						if (comments is string)
						{
							usageComments = (string) comments;
						}
						else
						{
							usageComments = "";
						}

						// Check if relevant exception message is required prior to usage entry
						if (usageItem == "" && ordinal.Substring(0,1).Equals("C"))
						{
							contractorNoItemExceptionMsg = true;
						}
						// Process the grid row
						else
						{
							// Fetched for every row but used only by the "X" case.
							IWorkOrder iWO			= (Welririx.Builder.IWorkOrder)base.CompList.GetByID("WorkOrder");
							string     usageType	= ordinal.Substring(0,1);

							// An ordinal letter not listed here adds nothing and leaves result as
							// it was.
							switch(usageType)
							{
								case "T":        //Tool Usage
									result = AddNewToolUsage(usageItem, qty, usageComments, GetCurrentTaskKey());								
									break; 
								case "X":		//Extra Item Usage
									result = AddNewExtraItemUsage(usageItem, qty, usageComments, GetTaskDefinitionKey(), iWO.WorkOrderNumber);
									break;
								case "L":		//Labor Usage
									// The pay type is checked for each labor row; when blank,
									// every labor row is skipped and flagged while rows of other
									// kinds are still added.
									if ((string)GetControlValue("editboxPayType") == "")
										laborNoPayTypeExceptionMsg = true;
									else
										result = AddNewLaborUsage(usageItem, type, qty, usageComments, GetCurrentTaskKey());
									break;
								case "V":		//Vehicle Usage
									result = AddNewVehicleUsage(usageItem, type, "", qty, perimeter, usageComments, GetCurrentTaskKey());									
									break;
								case "F":		//Fleet Equipment Usage
									result = AddNewFleetEquipmentUsage(usageItem, type, "", qty, perimeter, usageComments, GetCurrentTaskKey());
									break;
								case "P":		//Plant Equipment Usage
									result = AddNewPlantEquipmentUsage(usageItem, type, "", qty, 0, usageComments, GetCurrentTaskKey());									
									break;
								case "M":		//Material Usage
									// Materials are added here only when the CostingMethod state
									// is exactly "No Checks"; under any other method the row is
									// skipped and the materials message is raised.
									if (((string)GetStateValue("CostingMethod")).ToString() == "No Checks")
										result = AddNewMaterialUsage(usageItem, "", type, qty, usageComments, GetCurrentTaskKey());
									else
										materialOnFormCheckExceptionMsg = false;
									break;
								case "C":		//Professional Usage
									result = AddNewProfessionalUsage(usageItem, type, qty, usageComments, GetCurrentTaskKey(), true);
									break;
							}

							// Leaves the loop at the first failure; rows added before it stay
							// added and later rows are not tried.
							if (!result.IsSuccess) 
							{
								break;
							}
						}
					}

					if (result.IsSuccess)
					{
						// After a failure the grid is not reloaded, so rows already added do not
						// show until the next reload.
						LoadCurrentUsagesGrid();
					}

					//****  Display relevant exception messages ****
					if (contractorNoItemExceptionMsg)
					{
						// The variable starts as the resource key and is passed by ref to
						// LoadLocalString before being shown in the message box; the same pattern
						// serves each message below.
						string itemRequiredForContractorResId = "ItemRequiredForContractor";
						LoadLocalString(ref itemRequiredForContractorResId, itemRequiredForContractorResId);
						OpenMessageBox(itemRequiredForContractorResId);
					}
					if (laborNoItemExceptionMsg)
					{
						string itemRequiredForLaborResId = "ItemRequiredForLabor";
						LoadLocalString(ref itemRequiredForLaborResId, itemRequiredForLaborResId);
						OpenMessageBox(itemRequiredForLaborResId);
					}
					if (laborNoPayTypeExceptionMsg)
					{
						string noPayTypeForLaborResId = "NoPayTypeForLabor";
						LoadLocalString(ref noPayTypeForLaborResId , noPayTypeForLaborResId);
						OpenMessageBox(noPayTypeForLaborResId);
					}
					// Tests the inverted flag, so this runs when a material row was refused.
					if (!materialOnFormCheckExceptionMsg)
					{
						string useFormForMaterialsResId = "UseFormForMaterials";
						LoadLocalString(ref useFormForMaterialsResId , useFormForMaterialsResId);
						OpenMessageBox(useFormForMaterialsResId);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// RuleAddSelectedStandardUsages.
		/// 
		///	Adds the selected (marked) contents of the UsageStandards grid to the current usages. 
		/// </summary>
		public Result RuleAddSelectedStandardUsages()
		{
			// Same flags and inverted materials flag as the all-rows rule.
			Result result				= Result.Success;
			bool contractorNoItemExceptionMsg 		= false;
			bool laborNoItemExceptionMsg			= false;
			bool laborNoPayTypeExceptionMsg			= false;
			bool materialOnFormCheckExceptionMsg	= true;

			// Without a GridState nothing is done and Success is returned.
			object currentState = GetControlValue(GetDecoratedName("gridUsageStandards"));
			if (currentState is GridState)
			{
				GridState gridState = (GridState) currentState;

				string ordinal;
				string type;
				string usageItem;
				double qty;
				string usageComments;

				// Only the rows marked in the grid are processed.
				foreach (GridState.GridRow gridRow in gridState.SelectedRows)
				{
					// Cells are cast directly, so a DBNull cell throws here instead of becoming ""
					// as in the all-rows rule, and gcUsage must hold a double.
					ordinal = (string)gridRow.Cells["gcOrdinal"].Value;
					type    = (string)gridRow.Cells["gcType"].Value;
					usageItem = (string)gridRow.Cells["gcItem"].Value;
					qty     = (double)gridRow.Cells["gcUsage"].Value;
					usageComments = (string)gridRow.Cells["gcComments"].Value;

					// Check if relevant exception message is required prior to usage entry
					if (usageItem == "" && ordinal.Substring(0,1).Equals("C"))
					{
						contractorNoItemExceptionMsg = true;
					}
					// Process the grid row
					else
					{
						IWorkOrder iWO				= (Welririx.Builder.IWorkOrder)base.CompList.GetByID("WorkOrder");
						string     usageType		= ordinal.Substring(0,1);

						switch(usageType)
						{
									
							case "T":        //Tool Usage
								result = AddNewToolUsage(usageItem, qty, usageComments, GetCurrentTaskKey());								
								break; 

							case "X":		//Extra Item Usage
								result = AddNewExtraItemUsage(usageItem, qty, usageComments, GetTaskDefinitionKey(), iWO.WorkOrderNumber);
								break;

							case "L":		//Labor Usage
								// As in the all-rows rule, a blank pay type skips labor rows and
								// flags them.
								if ((string)GetControlValue("editboxPayType") == "")
									laborNoPayTypeExceptionMsg = true;
								else
								{
									result = AddNewLaborUsage(usageItem, type, qty, usageComments, GetCurrentTaskKey());
								}
								break;
									
							case "C":		//Professional Usage
								result = AddNewProfessionalUsage(usageItem, type, qty, usageComments, GetCurrentTaskKey(), true);
								break;

							case "V":		//Vehicle Usage
								// Vehicle and fleet rows pass a literal 0 perimeter here, the same
								// value the all-rows rule passes.
								result = AddNewVehicleUsage(usageItem, type, "", qty, 0, usageComments, GetCurrentTaskKey());
								break;

							case "F":		//Fleet Equipment Usage
								result = AddNewFleetEquipmentUsage(usageItem, type, "", qty, 0, usageComments, GetCurrentTaskKey());
								break;

							case "P":		//Plant Equipment Usage
								result = AddNewPlantEquipmentUsage(usageItem, type, "", qty, 0, usageComments, GetCurrentTaskKey());									
								break;

							case "M":		//Material Usage
								// Material rows are added only under "No Checks"; otherwise they
								// are refused and the message is raised.
								if (((string)GetStateValue("CostingMethod")).ToString() == "No Checks")
									result = AddNewMaterialUsage(usageItem, "", type, qty, usageComments, GetCurrentTaskKey());
								else
									materialOnFormCheckExceptionMsg = false;
								break;
						}

						// Stops at the first failed row; earlier rows stay added.
						if (!result.IsSuccess) 
						{
							break;
						}
					}
				}

				if (result.IsSuccess)
				{
					// The current usages grid is reloaded only when every attempted row succeeded.
					LoadCurrentUsagesGrid();
				}

				//****  Display relevant exception messages ****
				if (contractorNoItemExceptionMsg)
				{
					string itemRequiredForContractorResId = "ItemRequiredForContractor";
					LoadLocalString(ref itemRequiredForContractorResId, itemRequiredForContractorResId);
					OpenMessageBox(itemRequiredForContractorResId);
				}
				if (laborNoItemExceptionMsg)
				{
					string itemRequiredForLaborResId = "ItemRequiredForLabor";
					LoadLocalString(ref itemRequiredForLaborResId, itemRequiredForLaborResId);
					OpenMessageBox(itemRequiredForLaborResId);
				}
				if (laborNoPayTypeExceptionMsg)
				{
					string noPayTypeForLaborResId = "NoPayTypeForLabor";
					LoadLocalString(ref noPayTypeForLaborResId , noPayTypeForLaborResId);
					OpenMessageBox(noPayTypeForLaborResId);
				}
				if (!materialOnFormCheckExceptionMsg)
				{
					string useFormForMaterialsResId = "UseFormForMaterials";
					LoadLocalString(ref useFormForMaterialsResId , useFormForMaterialsResId);
					OpenMessageBox(useFormForMaterialsResId);
				}
			}

			return result;
		}

		/// <remarks> 
		/// Opens the Stock Area Popup. 
		/// </remarks>
		public Result OpenStockAreaPopup()
		{
			// The current stock area is read by partial control name and handed to the popup; a
			// null control value makes ToString throw.
			string StkArea = GetControlValueContaining("ebStockArea").ToString();
			// StockAreaPopupClosed receives the popup's reply when it closes.
			return CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", new EventDelegate(StockAreaPopupClosed),  true, StkArea);
		}

		/// <remarks> 
		/// Handles the close event from the Stock Area Popup Applet. 
		/// </remarks>
		public Result StockAreaPopupClosed(params object[] info) 
		{		
			Result result = Result.Success;

			string StkArea = string.Empty;
			string PartNumber = string.Empty;
			string StkLoc = string.Empty;

			try
			{
				// The popup replies with the chosen area as a string in info[0]; any other reply
				// leaves the form unchanged.
				if (info != null && info.Length > 0)
				{
					if (info[0] is string)
					{						
						StkArea = info[0].ToString();
						// The area is written before part and location are read so the unit lookup
						// uses the new area.
						result += SetControlValue(GetDecoratedName("ebStockArea"), StkArea);

						PartNumber = GetControlValue(GetDecoratedName("ebPartNumber")).ToString();
						StkLoc = GetControlValue(GetDecoratedName("ebLocationName")).ToString();

						// The unit of issue changes only if part number and location are also
						// filled in.
						result += SetUnitsOfIssue(PartNumber, StkArea, StkLoc);
					}
				}
			}
			catch(System.Exception exception)
			{
				// Errors are shown in a box and not returned, so result may still be Success.
				OpenErrorBox(exception);
			}			
			return result;
		}

		/// <remarks> 
		/// Gets the Unit of Issue Value for a specified Part Number, Stock Area and Stock Location
		/// and sets the value on the Unit of Issue control on the workorder costs screen
		/// </remarks>
		public Result SetUnitsOfIssue(string PartNumber, string StkArea, string StkLoc)
		{
			Result result = Result.Success;
			// All three keys must be non-empty; otherwise Success is returned and ebUnitOfIssue is
			// left as it was.
			if (   PartNumber != null && PartNumber.Length > 0 
				&& StkArea != null && StkArea.Length > 0
				&& StkLoc != null && StkLoc.Length > 0)
			{
				// A new StockInformation component is created on each call.
				IStockInformation iStockInformation = 
					(IStockInformation)ServerApplication.NewComponent
					("Welririx.Inventory.StockInformation", null, this.CurrentUser);
						
				if (iStockInformation != null)
				{
					// Loads run in order: part, area, location, then the stock record. Each sets
					// IsDeleted to 0 first, and each Result is added into result.
					iStockInformation.Part.PartNumber = PartNumber;
					iStockInformation.Part.IsDeleted = 0;
					result += iStockInformation.Part.LoadByID();

					iStockInformation.StockArea.StockArea = StkArea;
					iStockInformation.StockArea.IsDeleted = 0;
					result += iStockInformation.StockArea.LoadByID();

					iStockInformation.StockLocation.LocationName = StkLoc;
					// The location is tied to the area loaded just above, so the area load must
					// come first.
					iStockInformation.StockLocation.StockArea = iStockInformation.StockArea;
					iStockInformation.StockLocation.IsDeleted = 0;
					result += iStockInformation.StockLocation.LoadByID();

					iStockInformation.IsDeleted = 0;
					// The stock record is loaded last, after its part, area and location members
					// are filled.
					result += iStockInformation.LoadByID();
				
					// Any failed load above blocks the write, leaving the old unit on the form.
					if (result.IsSuccess)
					{
						result += SetControlValue(GetDecoratedName("ebUnitOfIssue"), iStockInformation.IssueUnitOfMeasure.Code);
					}
				}
			}
			return result;
		}

		/// <remarks> 
		/// Opens the Stock Locator Popup. 
		/// </remarks>
		public Result OpenLocationPopup()
		{
			Result result = Result.Success;

			try
			{
				// The current area, part and location are read so the popup can start from them; a
				// null control value throws and is caught below.
				string StkArea = GetControlValue(GetDecoratedName("ebStockArea")).ToString();
				string PartNumber = GetControlValue(GetDecoratedName("ebPartNumber")).ToString();
				string StkLoc = GetControlValue(GetDecoratedName("ebLocationName")).ToString();
				// The same applet serves the part popup; the caption argument tells the two uses
				// apart.
				result = CallChildApplet("Welririx.Inventory.Transactions.ShowAreaPartLocationApplet", new EventDelegate(LocationPopupClosed), StkArea, StkLoc, PartNumber, "Stock Location Popup");

			}
			catch(System.Exception exception)
			{
				// Errors are shown in a box; result keeps the value set before the failure.
				OpenErrorBox(exception);
			}
			return result;
		}

		/// <remarks> 
		/// Handles the close event from the stock locator popup. 
		/// </remarks>
		public Result LocationPopupClosed(params object[] info) 
		{		
			Result result = Result.Success;

			// The locator replies with a GridState; anything else is ignored.
			if (info != null && info.Length > 0)
			{
				if (info[0] is GridState)
				{
					GridState gridState = info[0] as GridState;
					// Exactly one row must be selected; zero or several leave the form unchanged.
					if (gridState != null && gridState.SelectedRows.Count == 1)
					{
						try
						{
							// Cell names are dotted property paths of the selected stock record.
							string StkLoc = gridState.SelectedRows[0].Cells["StockInformation.StockLocation.LocationName"].Value.ToString();
							IIssueTransaction IT = (IIssueTransaction)CompList.GetByID("IssueTransaction");
							// The location goes only to the shared IssueTransaction, while area,
							// part and description go to form controls.
							IT.StockInformation.StockLocation.LocationName = StkLoc;

							string StkArea = gridState.SelectedRows[0].Cells["StockInformation.StockArea.StockArea"].Value.ToString();
							result += SetControlValue(GetDecoratedName("ebStockArea"), StkArea);

							string PartNumber = gridState.SelectedRows[0].Cells["StockInformation.Part.PartNumber"].Value.ToString();
							result += SetControlValue(GetDecoratedName("ebPartNumber"), PartNumber);

							string PartDescription = gridState.SelectedRows[0].Cells["StockInformation.Part.Description"].Value.ToString();
							result += SetControlValue(GetDecoratedName("ebPartDescription"), PartDescription);
                    
							// Uses the values just taken from the row, not the controls, to set
							// the unit of issue.
							result += SetUnitsOfIssue(PartNumber, StkArea, StkLoc);
						}
						catch(System.Exception exception)
						{
							OpenErrorBox(exception);
						}
					}
				}
			}
			return result;
		}
			
		/// <remarks> 
		/// Opens the part popup. 
		/// This invokes the ShowAreaPartLocationApplet if Issue transactions are allowed
		/// for material entries (Costing method is 'Auto Record' or 'Check Issues')
		/// else, it invokes the PartPopupApplet.
		/// </remarks>
		public Result OpenPartPopup()
		{
			Result result = Result.Success;

			try
			{			
				// Any costing method other than the two issue methods keeps the simple part popup.
				bool usePartPopup = true;
				// A null CostingMethod state makes ToString throw; the catch below shows it.
				string Method = ((string)GetStateValue("CostingMethod")).ToString();
				if (Method == "No Checks")
				{
					usePartPopup = true;
				}
				else 
					if (Method == "Auto Record" 
					||  Method == "Check Issues")
				{
					// The Issue radio value is compared case-insensitively with "TRUE"; when set,
					// parts are picked from stock by area and location.
					string StkIss = GetControlValueContaining("rbIssue").ToString();
					if (StkIss.ToUpper() == "TRUE")
					{
						usePartPopup = false;
					}
					else
					{
						usePartPopup = true;
					}
				}

				string PartNumber = GetControlValue(GetDecoratedName("ebPartNumber")).ToString();

				if (usePartPopup)
				{
					// PartPopupApplet replies with a part number string, and the stock popup
					// replies with a GridState; PartPopupClosed handles both.
					result += CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(PartPopupClosed), PartNumber);
				}
				else
				{
					string StkArea = GetControlValue(GetDecoratedName("ebStockArea")).ToString();
					string StkLoc = GetControlValue(GetDecoratedName("ebLocationName")).ToString();

					// Current area, location and part are passed in the same order as
					// OpenLocationPopup uses.
					result += CallChildApplet("Welririx.Inventory.Transactions.ShowAreaPartLocationApplet", new EventDelegate(PartPopupClosed), StkArea, StkLoc, PartNumber, "Part Number Popup");
				}
			}
			catch(System.Exception exception)
			{
				OpenErrorBox(exception);
			}

			return result;
		}

		/// <remarks> 
		/// Handles the close event from the part popup. 
		/// </remarks>
		public Result PartPopupClosed(params object[] info) 
		{		
			Result result = Result.Success;
			if (info != null && info.Length > 0)
			{
				// A GridState reply comes from the stock popup and a string reply from
				// PartPopupApplet.
				if (info[0] is GridState)
				{
					GridState gridState = info[0] as GridState;
					// Exactly one selected row is needed; otherwise nothing changes.
					if (gridState != null && gridState.SelectedRows.Count == 1)
					{
						try
						{	
							// Location, area and part number go to the shared IssueTransaction
							// rather than to form controls; only the description is also written
							// to a control.
							string StkLoc = gridState.SelectedRows[0].Cells["StockInformation.StockLocation.LocationName"].Value.ToString();
							IIssueTransaction IT = (IIssueTransaction)CompList.GetByID("IssueTransaction");
							IT.StockInformation.StockLocation.LocationName = StkLoc;

							string StkArea = gridState.SelectedRows[0].Cells["StockInformation.StockArea.StockArea"].Value.ToString();
							IT.StockArea.StockArea = StkArea;

							string PartNumber = gridState.SelectedRows[0].Cells["StockInformation.Part.PartNumber"].Value.ToString();
							IT.Part.PartNumber = PartNumber;
                    
							string PartDescription = gridState.SelectedRows[0].Cells["StockInformation.Part.Description"].Value.ToString();
							result += SetControlValue(GetDecoratedName("ebPartDescription"), PartDescription);
							IT.Part.Description = PartDescription;

							// The unit of issue is refreshed from the picked stock row's values.
							result += SetUnitsOfIssue(PartNumber, StkArea, StkLoc);
						}
						catch(System.Exception exception)
						{
							// Errors inside the row handling are shown in a box; fields already
							// set stay set.
							OpenErrorBox(exception);
						}
					}
				}
				else if (info[0] is string)
				{
					// For a string reply only the part number control is set; description and unit
					// are left untouched.
					string PartNumber = info[0].ToString();
					result += SetControlValueContaining ("ebPartNumber", PartNumber);
				}
			}

			return result;
		}


		/// <remarks> 
		/// Gets Unit of Issue and Part Description for a specified Part Number, 
		/// Stock Area and Stock Location.
		/// </remarks>
		public Result OnLoadPartInfo()
		{
			Result result = Result.Success;
			// Reads the part, area and location that the popup close handlers stored on the shared
			// IssueTransaction.
			IIssueTransaction issueTransaction = (IIssueTransaction)CompList.GetByID("IssueTransaction");
			IStockInformation iStockInformation = 
				(IStockInformation)ServerApplication.NewComponent
				("Welririx.Inventory.StockInformation", null, this.CurrentUser);

			if (iStockInformation != null && issueTransaction != null)
			{
				// Part number and area must be non-blank after trimming; the location is not
				// checked here.
				if (issueTransaction.Part.PartNumber.Trim() != "" && issueTransaction.StockArea.StockArea.Trim() != "")
				{	
					iStockInformation.Part.PartNumber = issueTransaction.Part.PartNumber;
					iStockInformation.Part.IsDeleted = 0;
					// Same load order as SetUnitsOfIssue, with each Result added into result.
					result += iStockInformation.Part.LoadByID();

					iStockInformation.StockArea.StockArea = issueTransaction.StockArea.StockArea;
					iStockInformation.StockArea.IsDeleted = 0;
					result += iStockInformation.StockArea.LoadByID();

					iStockInformation.StockLocation.LocationName = issueTransaction.StockInformation.StockLocation.LocationName;
					iStockInformation.StockLocation.StockArea=iStockInformation.StockArea;
					iStockInformation.StockLocation.IsDeleted = 0;
					result += iStockInformation.StockLocation.LoadByID();

					iStockInformation.IsDeleted = 0;
					result += iStockInformation.LoadByID();

					// Both controls are written only if every load succeeded.
					if (result.IsSuccess)
					{
						result += SetControlValue(GetDecoratedName("ebUnitOfIssue"), iStockInformation.IssueUnitOfMeasure.Code);
						// The description comes from the loaded part record.
						result += SetControlValue(GetDecoratedName("ebPartDescription"), iStockInformation.Part.Description);
					}
				}
				else
				{
					// With no part or area, both unit of issue and description are cleared.
					result += SetControlValue(GetDecoratedName("ebUnitOfIssue"), "");
					result += SetControlValue(GetDecoratedName("ebPartDescription"), "");
				}
			}
			// Callers always see Success; a failed load shows only as controls left unchanged.
			return Result.Success;
		}
	}
}
