/*
 * Code-behind rules for the group project costs page that fill a contractor cost's contract line
 * item, switch the materials cost view, and record material usage. Contract line items reach the
 * shared "GroupProjectContractorCost" component in two ways: from a child popup through a
 * callback, or by matching typed text against every loaded service contract line item. Material
 * usage is recorded in one of two ways, chosen by the "rbIssue" radio value: an issue from stock
 * under "AddIssueTransaction", or a direct-shipment receipt followed by an issue under
 * "SaveReceiptTrans". Components are shared by ID through CompList, so these rules depend on the
 * page having registered "MaterialsCost", "IssueTransaction", "persist" and "GroupProject"
 * beforehand.
 */
namespace Welririx.WorkManagement
{
	#region Using directives
	
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Events;
	
	#endregion
	
	/// <summary>
	/// GroupProjectCostsAddApplet - code behind for AppletView GroupProjectCostsAdd.
	/// </summary>
	public partial class GroupProjectCostsAddApplet : Welririx.UI.Web.VisualApplet
	{
		#region Rules

		#region OnPopupLineItem

		/// <summary>
		/// Opens the contract services popup, seeded with the contract, contractor, section,
		/// subsection and reference typed on the page, and names ReturnFromLineItemPopup as the
		/// callback that receives the selection.
		/// </summary>
		public Result OnPopupLineItem()
		{
			Result result = Result.Success;
			string serviceContractID = "";
			string contractorID = "";
			string section = "";
			string subSection = "";
			string reference = "";

			if (GetControlValue(GetDecoratedName("ebContract")).ToString().Trim() != null)
			{
				serviceContractID = GetControlValue(GetDecoratedName("ebContract")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim() != null)
			{
				contractorID = GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebSection")).ToString().Trim() != null)
			{
				section = GetControlValue(GetDecoratedName("ebSection")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim() != null)
			{
				subSection = GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebReference")).ToString().Trim() != null)
			{
				reference = GetControlValue(GetDecoratedName("ebReference")).ToString().Trim();
			}

			// The five values are passed positionally, so their order must match what the popup
			// applet expects.
			result = CallChildApplet("Welririx.Contract.ContractServicesPopupApplet", new EventDelegate (ReturnFromLineItemPopup), serviceContractID, contractorID, section, subSection, reference);

			return result;
		}

		/// <summary>
		/// Callback for the contract services popup; keys[0] is the contract key, keys[1] the
		/// contractor ID and keys[2] the line item key.
		/// </summary>
		public Result ReturnFromLineItemPopup(params object[] keys)
		{
			Result result = Result.Success;

			// Fewer than three keys leaves the contractor cost unchanged.
			if (keys.Length > 2)
			{
				IGroupProjectContractorCost checkGroupProjectLbrCost = (IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost");
				checkGroupProjectLbrCost.Contract.ContractKey = keys[0].CastToInt();
				// The contract is loaded by its key before the line item is set, so both
				// sub-components show loaded data after the popup closes.
				checkGroupProjectLbrCost.Contract.LoadByKey();
				checkGroupProjectLbrCost.ContractorContact.ContractorId = keys[1].ToString();
				checkGroupProjectLbrCost.ContractLineItem.ContractLineItemKey = keys[2].CastToInt();
				checkGroupProjectLbrCost.ContractLineItem.LoadByKey();
			}

			return result;
		}

		#endregion

		#region OnChangeServiceContractInfo

		/// <summary>
		/// Looks up a service contract line item from the typed contract, section, subsection and
		/// reference, and loads it into the contractor cost component when one matches.
		/// </summary>
		public Result OnChangeServiceContractInfo()
		{
			Result result = Result.Success;
			string serviceContractID = "";
			string contractorID = "";
			string section = "";
			string subSection = "";
			string reference = "";
			bool found = false;

			if (GetControlValue(GetDecoratedName("ebContract")).ToString().Trim() != null)
			{
				serviceContractID = GetControlValue(GetDecoratedName("ebContract")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim() != null)
			{
				contractorID = GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebSection")).ToString().Trim() != null)
			{
				section = GetControlValue(GetDecoratedName("ebSection")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim() != null)
			{
				subSection = GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim();
			}

			if (GetControlValue(GetDecoratedName("ebReference")).ToString().Trim() != null)
			{
				reference = GetControlValue(GetDecoratedName("ebReference")).ToString().Trim();
			}


			// Every service contract line item is loaded and scanned in memory; the first match
			// stops the loop.
			Welririx.Contract.IServiceContractLineItemCollection allServiceContractItems = ServerApplication.NewComponent("Welririx.Contract.ServiceContractLineItemCollection", CurrentUser) as Welririx.Contract.IServiceContractLineItemCollection;
			allServiceContractItems.Load();
			IGroupProjectContractorCost checkGroupProjectLbrCost = (IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost");

			foreach(Welririx.Contract.IServiceContractLineItem scp in allServiceContractItems)
			{
				// The comparison is case-insensitive and trims the stored values; the typed values
				// were trimmed when read. For example, stored " S1 " matches typed "s1".
				if (scp.Contract.ContractID.Trim().ToLower().Equals(serviceContractID.ToLower()) &&
					scp.Section.Trim().ToLower().Equals(section.ToLower()) &&
					scp.Subsection.Trim().ToLower().Equals(subSection.ToLower()) &&
					scp.Reference.Trim().ToLower().Equals(reference.ToLower()))
				{
					checkGroupProjectLbrCost.ContractLineItem.ContractLineItemKey = scp.ContractLineItemKey;
					checkGroupProjectLbrCost.ContractLineItem.LoadByKey();
					found = true;
					break;
				}	
			}

			// With no match, the line item is cleared and the typed section, subsection and
			// reference are kept, so the user's entry stays on the page.
			if (!found)
			{
				checkGroupProjectLbrCost.ContractLineItem.Clear();
				checkGroupProjectLbrCost.ContractLineItem.Section = section;
				checkGroupProjectLbrCost.ContractLineItem.Subsection = subSection;
				checkGroupProjectLbrCost.ContractLineItem.Reference = reference;
			}

			return result;
		}

		#endregion

		#region Button Clicks

		public Result RuleAddDirectDeliveryUsage()
		{
			Result result = Result.Success;

			return result;
		}

		/// <summary>
		/// Picks the materials entry control from the "CostingMethod" state value, and loads the
		/// auto-record grid for the two recording variants.
		/// </summary>
		public Result SwapCorrectCostNewMaterialsPage()
		{
			Result result = Result.Success;

			string costingMethod = GetStateValue("CostingMethod").ToString();

			// The comparisons are exact and case-sensitive, so "no checks" falls through to the
			// error branch.
			if (costingMethod == "No Checks")
			{
				SwapView("UserControlContainer1", PagePath + "/GroupProject/GroupProjectCostNewPart.ascx");
			}
			else if(costingMethod == "Auto Record")
			{
				SwapView("UserControlContainer1", PagePath + "/GroupProject/GroupProjectCostNewPartAutoRecord.ascx");
				result += LoadAutoRecordGrid();
			}
			else if(costingMethod == "Check Issues")
			{
				SwapView("UserControlContainer1", PagePath + "/GroupProject/GroupProjectCostNewPartCheckIssues.ascx");
				result += LoadAutoRecordGrid();
			}
			else
			{
				// Unknown costing methods produce a localized "InvalidCostingFile" message with
				// the method value inserted.
				string msg = "InvalidCostingFile";
				LoadLocalString(ref msg, msg, costingMethod);
				result += OpenMessageBox (msg);
			}

			return result;
		}

		/// <summary>
		/// Adds a material usage from the "MaterialsCost" component's stock area, location, part,
		/// quantity and comments, then refreshes the materials grid.
		/// </summary>
		public Result RuleAddMaterialsUsage()
		{
			Result result = Result.Success;
			IGroupProjectPartCost materialUsage = (IGroupProjectPartCost)CompList.GetByID("MaterialsCost");
			
			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				// Proceeds only when child validation succeeded and the result severity is
				// Information.
				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					result = AddNewMaterialUsage(materialUsage.StockInformation.StockArea.StockArea, materialUsage.StockInformation.StockLocation.LocationName, materialUsage.Part.PartNumber, materialUsage.QuantityUsed, materialUsage.Comments);
					
					if (result.IsSuccess)
					{
						// The part costs are reloaded before the grid update, so the grid shows
						// the newly added row.
						IGroupProject group = (IGroupProject)CompList.GetByID("GroupProject");

						if (group != null)
						{
							group.GroupProjectPartCosts.Load();
							UpdateCostsGrid("gridMaterialsUsage");
						}
					}					
				}
			}

			return result;
		}

		/// <summary>
		/// Records material usage in the auto-record mode. A "TRUE" radio value issues stock from a
		/// location, and "FALSE" records a direct shipment receipt and then an issue; any other
		/// value does nothing. The validated flag gathers lookup failures, so every failing field
		/// gets its own message before the save is skipped.
		/// </summary>
		public Result RuleAddMaterialsUsageAutoRecord()
		{
			Result result = Result.Success;
			bool validated = true;
			// The "persist" component supplies the source and destination budget keys copied onto
			// the transactions.
			IGroupProjectLaborCost group = (IGroupProjectLaborCost) CompList.GetByID("persist");
			Welririx.Inventory.IIssueTransaction issue = (Welririx.Inventory.IIssueTransaction) CompList.GetByID("IssueTransaction");

			if(issue != null)
			{
				string rbSelect = GetControlValueContaining("rbIssue").ToString();
				if(rbSelect.ToUpper() == "TRUE")
				{		
					// IsDeleted is set to 0 before each load, so only records with that flag value
					// are looked up.
					issue.StockArea.IsDeleted = 0;
					// Assignment rather than += means this load starts a fresh result for the
					// branch.
					result = issue.StockArea.Load();
					if(result.IsNoDataFound)
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebStockArea"),LoadLocalString("InvalidStockArea"));
					}
					else if(!issue.StockArea.HasStockAreaAccess())
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebStockArea"),LoadLocalString("NoStockAreaAccess"));
					}
					
					// The stock information takes the loaded stock area before the location
					// lookup, because the location is looked up within that area.
					issue.StockInformation.StockArea = issue.StockArea;
					
					issue.StockInformation.StockLocation.IsDeleted = 0;
					issue.StockInformation.StockLocation.StockArea = issue.StockArea;
					result += issue.StockInformation.StockLocation.LoadByID();

					if(result.IsNoDataFound)
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebLocationName"),LoadLocalString("InvalidLocation"));
					}

					issue.StockInformation.Part.IsDeleted = 0;
					// The stock information part takes its number from the issue's part, so both
					// parts refer to the same part number.
					issue.StockInformation.Part.PartNumber = issue.Part.PartNumber;
					result += issue.StockInformation.Part.LoadByID();

					if(result.IsNoDataFound) 
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebPartNumber"),LoadLocalString("InvalidPart"));
					}

					issue.Part.IsDeleted = 0;
					result += issue.Part.LoadByID();
					
					issue.StockInformation.IsDeleted = 0;
					result +=  issue.StockInformation.LoadByID();

					if(result.IsNoDataFound) 
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebPartNumber"),LoadLocalString("InvalidPartLocation"));
					}

					if (validated && ValidatePageControls())
					{
						result += ValidateChildApplets();

						if (result.IsSuccess && result.Severity == ResultSeverity.Information)
						{
							issue.SourceBudgetKey.BudgetNumberKey = group.SourceBudgetKey.BudgetNumberKey;
							issue.DestinationBudgetKey.BudgetNumberKey = group.DestinationBudgetKey.BudgetNumberKey;

							// The issue, its usage record and the commit all run inside the named
							// transaction; any failure after it begins rolls back.
							result += issue.BeginTransaction("AddIssueTransaction");

							if(result.IsSuccess)
							{
								IGroupProject currentGroup = (IGroupProject)CompList.GetByID("GroupProject");
								issue.GroupProject.GroupProjectKey = currentGroup.GroupProjectKey;
								issue.ProcessCollectionsRecursively = true;
								result += issue.AddIssue(false);
							
								if (result.IsSuccess)
								{
									result += AddNewMaterialUsageAutoRecord(issue, null, false);

									if(result.IsSuccess)
									{
									result += issue.CommitTransaction("AddIssueTransaction");
										result += ReloadMaterialsUsageGrid();
									}
									else
									{
										result += issue.RollBackTransaction("AddIssueTransaction");
									}
								}
								else
								{
									result += issue.RollBackTransaction("AddIssueTransaction");

									// After rollback, each listed result code replaces the result
									// with its own message box; other codes keep the combined
									// result.
									if (result.Code == 67893)
									{
										result = OpenMessageBox(LoadLocalString("NotEnoughQty"));
									}

									if (result.Code == 1254996)
									{
										result = OpenMessageBox(LoadLocalString("QuantitiesNotMatch"));
									}

									if (result.Code == 1254994)
									{
										result = OpenMessageBox(LoadLocalString("TrackedPartsRequired"));
									}

									if (result.Code == 1254990)
									{
										result = OpenMessageBox(result.Description);
									}

									if (result.Code == 1256999)
									{
										result = OpenMessageBox(LoadLocalString("NoUnitCost"));
									}
								}
							}
							else
							{
								result += issue.RollBackTransaction("AddIssueTransaction");
							}
						}
					}
				}
				else if(rbSelect.ToUpper() == "FALSE")
				{	
					issue.StockArea.IsDeleted = 0;
					result = issue.StockArea.Load();
					if(result.IsNoDataFound)
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebStockArea"),LoadLocalString("InvalidStockArea"));
					}
					else if(!issue.StockArea.HasStockAreaAccess())
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebStockArea"),LoadLocalString("NoStockAreaAccess"));
					}

					issue.Part.IsDeleted = 0;
					result += issue.Part.LoadByID();

					if(result.IsNoDataFound) 
					{
						validated = false;
						SetValidationMessage(GetDecoratedName("ebPartNumber"),LoadLocalString("InvalidPart"));
					}

					if (validated && ValidatePageControls())
					{
						result += ValidateChildApplets();
						
						if (result.IsSuccess && result.Severity == ResultSeverity.Information)
						{
							// A new receipt copies the issue's stock area, part, quantity,
							// transaction details, unit cost and comments, and takes its budget
							// keys from "persist".
							Welririx.Inventory.IReceiptTransaction receipt = (Welririx.Inventory.IReceiptTransaction)NewComponent("Welririx.Inventory.ReceiptTransaction");
							receipt.StockArea = issue.StockArea;
							receipt.Part = issue.Part;
							receipt.Quantity = issue.Quantity;
							receipt.TransactionBy = issue.TransactionBy;
							receipt.TransactionDateTime = issue.TransactionDateTime;
							receipt.TransactionLocation = issue.TransactionLocation;
							receipt.SourceBudgetKey.BudgetNumberKey = group.SourceBudgetKey.BudgetNumberKey;
							receipt.DestinationBudgetKey.BudgetNumberKey = group.DestinationBudgetKey.BudgetNumberKey;
							receipt.UnitCost = issue.UnitCost;
							receipt.Comments = issue.Comments;
						
							// The issue and usage record are added after this transaction begins,
							// and commit or rollback is called on the receipt.
							receipt.BeginTransaction("SaveReceiptTrans");
							receipt.ProcessCollectionsRecursively = true;
							result += receipt.AddDirectShipment();

							if(result.IsSuccess)
							{
								IGroupProject currentGroup = (IGroupProject)CompList.GetByID("GroupProject");
								issue.GroupProject.GroupProjectKey = currentGroup.GroupProjectKey;
								issue.ProcessCollectionsRecursively = true;
								// The issue is tied to the receipt's transaction number so the two
								// records refer to each other.
								issue.ReceiptTransactionNumber.TransactionNumber = receipt.TransactionNumber;
								// The unit cost is spread over the number actually received. For
								// example, a unit cost of 10 for quantity 6 with 4 received gives
								// an issue unit cost of 10 × 6 / 4 = 15. A zero count leaves the
								// issue's unit cost unchanged and avoids division by zero.
								if (receipt.NumberReceived != 0)
									issue.UnitCost = receipt.UnitCost * (decimal)receipt.Quantity / (decimal)receipt.NumberReceived;
								result += issue.AddDirectShipment(receipt.TransactionNumber);
								
								if (result.IsSuccess)
								{
									result += AddNewMaterialUsageAutoRecord(issue, receipt, true);

									if(result.IsSuccess)
									{
										result += receipt.CommitTransaction("SaveReceiptTrans");
										result += ReloadMaterialsUsageGrid();
									}
									else
									{
										result += receipt.RollBackTransaction("SaveReceiptTrans");
									}
								}
								else
								{
									result += receipt.RollBackTransaction("SaveReceiptTrans");
								}
							}
							else
							{
								result += receipt.RollBackTransaction("SaveReceiptTrans");
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Changes which fields are editable and required when the materials type radio changes
		/// between stock issue and direct shipment.
		/// </summary>
		public Result OnChangeMaterialsType()
		{
			Result result = Result.Success;

			string rbSelect = GetControlValueContaining("rbIssue").ToString();
			
			// For a stock issue, unit cost is disabled and set to 0, location is enabled, and
			// direct ship is locked to 1.
			if(rbSelect.ToUpper() == "TRUE")
			{
				EnableControl(GetDecoratedName("ebUnitCost"), false);
				SetControlAttribute(GetDecoratedName("ebUnitCost"), "Required", false);
				SetControlValueContaining("ebUnitCost", 0);

				EnableControl(GetDecoratedName("ebLocationName"), true);

				EnableControl(GetDecoratedName("ebDirectShip"), false);
				SetControlAttribute(GetDecoratedName("ebDirectShip"), "Required", false);
				SetControlValueContaining("ebDirectShip", 1);

				IGroupProjectPartCost materialUsage = (IGroupProjectPartCost)CompList.GetByID("MaterialsCost");
				// The component's direct shipment transaction number is set to 1 as well, so the
				// bound value agrees with the locked control.
				materialUsage.DirectShipmentTransaction.TransactionNumber = 1;

				EnableControl(GetDecoratedName("ebResTransNumber"), true);
			}
			else if(rbSelect.ToUpper() == "FALSE")
			{
				EnableControl(GetDecoratedName("ebUnitCost"), true);
				SetControlAttribute(GetDecoratedName("ebUnitCost"), "Required", true);

				EnableControl(GetDecoratedName("ebLocationName"), false);
				SetControlValueContaining("ebLocationName", "");

				EnableControl(GetDecoratedName("ebDirectShip"), true);
				SetControlAttribute(GetDecoratedName("ebDirectShip"), "Required", true);

				EnableControl(GetDecoratedName("ebResTransNumber"), false);
				SetControlValueContaining("ebResTransNumber", "");
			}

			return result;
		}

		#endregion		
		#endregion
	}	
}
