/*
 * Implements the material-usage rules of the work order cost add applet. Both Rule methods read
 * the rbIssue control to choose between a stock issue path ("TRUE") and a direct shipment path
 * ("FALSE"). They load the stock area, location, part and stock information held by the
 * IssueTransaction component and set field validation messages when a lookup fails.
 * RuleAddMaterialsUsageCheckIssues compares the entered quantity with the issued-but-uncosted
 * count from GetPartsQuantity, which finds its records through GetStockInformationKey or through
 * the direct shipment's receipt transaction. When more is entered than is uncosted, the issue
 * transaction and the extra quantity are saved as state values. The Yes/No handler reads them back
 * to open the transactions child applet, whose save callback recomputes the counts and adds the
 * usage record.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Inventory;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{   
	///<summary>
	/// Applet class to display work order costs
	///</summary>	
	public partial class WorkOrderCostsAddApplet : Welririx.UI.Web.VisualApplet
	{
		/// <summary>
		/// Validates the issue or direct shipment inputs and, only when every lookup passed, the
		/// page controls passed and child validation left a success result of Information severity,
		/// adds a usage record through AddNewMaterialUsageAutoRecord and reloads the grid. The flag
		/// passed is false on the stock issue branch and true on the direct shipment branch. If the
		/// IssueTransaction component is absent, or rbIssue is neither TRUE nor FALSE, nothing is
		/// validated and Success is returned.
		/// </summary>
		public Welririx.Core.Result RuleAddMaterialsUsageAutoRecord()
		{
			Result result = Result.Success;
			// Collects lookup failures so every failing field gets its message in one pass before
			// the add is skipped.
			bool validationPassed = true;

			// The persist component is used only for its budget keys, which are copied onto the
			// issue transaction before a stock issue is recorded.
			ILaborCost oWorkOrderCost = (ILaborCost) this.CompList.GetByID("persist");


				IIssueTransaction oIssueTransaction = (IIssueTransaction)this.CompList.GetByID("IssueTransaction");

				//This condition is added to fix the issue with the TransactionsApplet not being destroyed 
				//when you click on the OK button of the bootstrap Failure message due to insufficient quantity in the IssueTransaction Tab.
				if (oIssueTransaction != null)
				{
					// The radio value is upper-cased before comparing, so "True" and "true" both
					// select the stock issue branch.
					string strRbIssue = (GetControlValueContaining("rbIssue")).ToString();

					if (strRbIssue.ToUpper() == "TRUE")
					{
						oIssueTransaction.StockArea.IsDeleted = 0;
							// Assignment rather than += discards the Success set at the start, so
							// the area's no-data state decides the first message.
							result = oIssueTransaction.StockArea.Load();
							if (result.IsNoDataFound)
							{
								validationPassed = false;
								this.SetValidationMessage(this.GetDecoratedName("ebStockArea"), this.LoadLocalString("InvalidStockArea"));
							}
							else if (!oIssueTransaction.StockArea.HasStockAreaAccess())
							{
								validationPassed = false;
								this.SetValidationMessage(this.GetDecoratedName("ebStockArea"), this.LoadLocalString("NoStockAreaAccess"));
							}

						// The loaded area is set on the stock information and on its location
						// before the location is loaded by ID.
						oIssueTransaction.StockInformation.StockArea = oIssueTransaction.StockArea;
						oIssueTransaction.StockInformation.StockLocation.IsDeleted = 0;
						oIssueTransaction.StockInformation.StockLocation.StockArea = oIssueTransaction.StockArea;
						result += oIssueTransaction.StockInformation.StockLocation.LoadByID();
						if (result.IsNoDataFound)
						{
							validationPassed = false;
							this.SetValidationMessage(this.GetDecoratedName("ebLocationName"), this.LoadLocalString("InvalidLocation"));
						}

						// The part number entered on the issue transaction's own Part is copied
						// into the stock information's Part before that part is loaded.
						oIssueTransaction.StockInformation.Part.IsDeleted = 0;
						oIssueTransaction.StockInformation.Part.PartNumber = oIssueTransaction.Part.PartNumber;
						result += oIssueTransaction.StockInformation.Part.LoadByID();
						if (result.IsNoDataFound)
						{
							validationPassed = false;
							this.SetValidationMessage(this.GetDecoratedName("ebPartNumber"), this.LoadLocalString("InvalidPart"));
						}

						// The issue transaction's own Part is loaded as well; no validation
						// message is tied to this load.
						oIssueTransaction.Part.IsDeleted = 0;
						result += oIssueTransaction.Part.LoadByID();

						// Stock information is loaded last so it uses the area, location and part
						// set above; a miss is reported as InvalidPartLocation on the part field.
						oIssueTransaction.StockInformation.IsDeleted = 0;
						result += oIssueTransaction.StockInformation.LoadByID();
						if (result.IsNoDataFound)
						{
							validationPassed = false;
							this.SetValidationMessage(this.GetDecoratedName("ebPartNumber"), this.LoadLocalString("InvalidPartLocation"));
						}

						// ValidatePageControls runs only when every lookup passed, because &&
						// short-circuits.
						if (validationPassed && ValidatePageControls())
						{
							result += ValidateChildApplets();

							// Adding proceeds only when the combined result is a success whose
							// severity is exactly Information; any other severity stops here
							// without a message from this method.
							if (result.IsSuccess && result.Severity == ResultSeverity.Information)
							{
								oIssueTransaction.SourceBudgetKey.BudgetNumberKey = oWorkOrderCost.SourceBudgetKey.BudgetNumberKey;
									oIssueTransaction.DestinationBudgetKey.BudgetNumberKey = oWorkOrderCost.DestinationBudgetKey.BudgetNumberKey;

									result += AddNewMaterialUsageAutoRecord(GetCurrentTaskKey(), false);
									result += ReloadMaterialsUsageGrid();
							}
						}
					}
					else if (strRbIssue.ToUpper() == "FALSE")
					{
						// The direct shipment branch checks only the stock area and the issue
						// transaction's part, and copies no budget keys before adding.
						oIssueTransaction.StockArea.IsDeleted = 0;
							result = oIssueTransaction.StockArea.Load();
							if (result.IsNoDataFound)
							{
								validationPassed = false;
								this.SetValidationMessage(this.GetDecoratedName("ebStockArea"), this.LoadLocalString("InvalidStockArea"));
							}
							else if (!oIssueTransaction.StockArea.HasStockAreaAccess())
							{
								validationPassed = false;
								this.SetValidationMessage(this.GetDecoratedName("ebStockArea"), this.LoadLocalString("NoStockAreaAccess"));
							}

						oIssueTransaction.Part.IsDeleted = 0;
							result += oIssueTransaction.Part.LoadByID();
							if (result.IsNoDataFound)
							{
								validationPassed = false;
								this.SetValidationMessage(this.GetDecoratedName("ebPartNumber"), this.LoadLocalString("InvalidPart"));
							}

						if (validationPassed && ValidatePageControls())
						{
							result += ValidateChildApplets();

							if (result.IsSuccess && result.Severity == ResultSeverity.Information)
							{
								result += AddNewMaterialUsageAutoRecord(GetCurrentTaskKey(), true);
								result += ReloadMaterialsUsageGrid();
							}



						}
					}
				}

			return result;
		}        

		/// <summary>
		/// Switches the form between the issue layout and the direct shipment layout. For TRUE,
		/// unit cost is disabled, made optional and set to 0, location and ebResTransNumber are
		/// enabled, and the direct shipment field is disabled and set to 1, matching the
		/// MaterialsCost component's direct shipment transaction number, which is also set to 1.
		/// For FALSE, unit cost and direct shipment become enabled and required, and location and
		/// ebResTransNumber are disabled and cleared. Any other value changes nothing.
		/// </summary>
		public Welririx.Core.Result OnChangeMaterialsType()
		{
			Result result = Result.Success;
			string strRbIssue = (GetControlValueContaining("rbIssue")).ToString();

			if (strRbIssue.ToUpper() == "TRUE")
			{
				this.EnableControl(this.GetDecoratedName("ebUnitCost"), false);
				this.SetControlAttribute(this.GetDecoratedName("ebUnitCost"), "Required", false);
				SetControlValueContaining("ebUnitCost", 0);
				this.EnableControl(this.GetDecoratedName("ebLocationName"), true);

				this.EnableControl(this.GetDecoratedName("ebDirectShip"), false);
					this.SetControlAttribute(this.GetDecoratedName("ebDirectShip"), "Required", false);
					SetControlValueContaining("ebDirectShip", 1);

					IMaterialCost oMaterialCost = (IMaterialCost) CompList.GetByID("MaterialsCost");

					oMaterialCost.DirectShipmentTransaction.TransactionNumber = 1;

					EnableControl(GetDecoratedName("ebResTransNumber"), true);
			}
			else if (strRbIssue.ToUpper() == "FALSE")
			{
				this.EnableControl(this.GetDecoratedName("ebUnitCost"), true);
				this.SetControlAttribute(this.GetDecoratedName("ebUnitCost"), "Required", true);
				this.EnableControl(this.GetDecoratedName("ebLocationName"), false);
				SetControlValueContaining("ebLocationName", "");
				this.EnableControl(this.GetDecoratedName("ebDirectShip"), true);
				this.SetControlAttribute(this.GetDecoratedName("ebDirectShip"), "Required", true);
				this.EnableControl(this.GetDecoratedName("ebResTransNumber"), false);
				SetControlValueContaining("ebResTransNumber", "");
			}
			return result;
		}

		/// <summary>
		/// Unlike the auto-record rule, this checks the entered quantity against parts already
		/// issued to the work order but not yet costed. Any stock area failure, including missing
		/// access, is shown as InvalidStockArea, and the later lookups raise no field message of
		/// their own. Any rbIssue value other than TRUE takes the direct shipment branch.
		/// </summary>
		public Welririx.Core.Result RuleAddMaterialsUsageCheckIssues()
		{
			Result result = result = Result.Success;
			

			IIssueTransaction oIssueTransaction = (IIssueTransaction) this.CompList.GetByID("IssueTransaction");
				
				//This condition is added to fix the issue with the TransactionsApplet not being destroyed 
				//when you click on the OK button of the bootstrap Failure message due to insufficient quantity in the IssueTransaction Tab.
				if (oIssueTransaction != null)
				{
					string strRbIssue = (GetControlValueContaining("rbIssue")).ToString();
					if (strRbIssue.ToUpper() == "TRUE")
					{
						oIssueTransaction.StockArea.IsDeleted = 0;
							result = oIssueTransaction.StockArea.Load();
							// The area is set on the stock information before the access check, so
							// the location and stock information loads below use it.
							oIssueTransaction.StockInformation.StockArea = oIssueTransaction.StockArea;
							if (result.IsNoDataFound || !oIssueTransaction.StockArea.HasStockAreaAccess())
							{
								string sLocalStrKey = "InvalidStockArea";
								this.LoadLocalString(ref sLocalStrKey, sLocalStrKey);
								this.SetValidationMessage(this.GetDecoratedName("ebStockArea"), sLocalStrKey);
							}
							else
							{
								oIssueTransaction.StockInformation.StockLocation.IsDeleted = 0;
								oIssueTransaction.StockInformation.StockLocation.StockArea = oIssueTransaction.StockArea;
								result += oIssueTransaction.StockInformation.StockLocation.LoadByID();
								oIssueTransaction.StockInformation.Part.IsDeleted = 0;
								oIssueTransaction.StockInformation.Part.PartNumber = oIssueTransaction.Part.PartNumber;
								result += oIssueTransaction.StockInformation.Part.LoadByID();
								oIssueTransaction.StockInformation.IsDeleted = 0;
								result += oIssueTransaction.StockInformation.LoadByID();

								if (ValidatePageControls())
								{
									result += ValidateChildApplets();

									if (result.IsSuccess && result.Severity == ResultSeverity.Information)
									{
										// Saved so
										// OnCheckIssuesAddAdditionalPartsConfirmationClose can
										// pass this transaction to the transactions applet after
										// the Yes/No round trip.
										this.SaveStateValue("CheckIssuesIssueTransaction", oIssueTransaction);

										double numPartsIssued = 0;
										double numPartsCosted = 0;

										result += GetPartsQuantity(out numPartsIssued, out numPartsCosted, false);
										// Example: 10 issued and 6 costed give unCosted 4; a
										// quantity of 5 takes the branch below, while 4 or less is
										// costed straight away.
										double unCosted = numPartsIssued - numPartsCosted;

										double quantity = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));

										if (quantity > unCosted)
										{
											// Users without CreateIssTranAccessID only see a
											// message with the quantity and the uncosted count;
											// users with it are offered an issue for the
											// shortfall.
											if (!CurrentUser.HasAccess(CreateIssTranAccessID))
											{
												string sLocalStrKey = "CICostedExceedsUncosted";
												this.LoadLocalString(ref sLocalStrKey, sLocalStrKey, quantity.ToString(), unCosted.ToString());
												result += OpenMessageBox(sLocalStrKey);
											}
											else
											{
												double lbQty = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));
												// With the example numbers, issQty is 5 - 4 = 1, the
												// extra parts to issue, saved for the confirmation
												// handler; addCostQty is the same difference and is
												// used only in the message text.
												double issQty = lbQty - unCosted;

												this.SaveStateValue("CheckIssuesIssueTransactionQuantity", issQty);

												double addCostQty = quantity - unCosted;

												string sLocalStrKey = "CICostedExceedsIssue";
												this.LoadLocalString(ref sLocalStrKey, sLocalStrKey, quantity.ToString(), unCosted.ToString(), addCostQty.ToString());
												// No is the default button. The answer arrives in
												// OnCheckIssuesAddAdditionalPartsConfirmationClose,
												// so this method returns before anything is issued
												// or costed.
												result += OpenMessageBox(sLocalStrKey, CmdShowMessageBox.MessageBoxType.YesNo, new EventDelegate(OnCheckIssuesAddAdditionalPartsConfirmationClose), CmdShowMessageBox.MessageBoxButton.No);
											}

											
										}
										else
										{
											IMaterialCost oMaterialCost = (IMaterialCost) CompList.GetByID("MaterialsCost");

											// Within the uncosted amount, the usage is added
											// directly with the form's comments and the current
											// task, then the grid is reloaded.
											result += AddNewMaterialUsage(oIssueTransaction.StockArea.StockArea,
												oIssueTransaction.StockInformation.StockLocation.LocationName,
												oIssueTransaction.StockInformation.Part.PartNumber, quantity,
												oMaterialCost.Comments, 
												GetCurrentTaskKey());
											result += ReloadMaterialsUsageGrid();
										}
									}
								}
							}
					}
					else
					{
						// The direct shipment branch checks the area and part, then compares them
						// with the receipt transaction the shipment refers to.
						oIssueTransaction.StockArea.IsDeleted = 0;
						result += oIssueTransaction.StockArea.Load();
						if (result.IsNoDataFound || !oIssueTransaction.StockArea.HasStockAreaAccess())
						{
							string sLocalStrKey = "InvalidStockArea";
							this.LoadLocalString(ref sLocalStrKey, sLocalStrKey);
							this.SetValidationMessage(this.GetDecoratedName("ebStockArea"), sLocalStrKey);
						}
						else
						{
							oIssueTransaction.Part.IsDeleted = 0;
							result += oIssueTransaction.Part.LoadByID();

							if (ValidatePageControls())
							{
								result += ValidateChildApplets();

								if (result.IsSuccess && result.Severity == ResultSeverity.Information)
								{
									bool articleCheckPassed = false;

									// The receipt transaction's load result is not added to
									// result; the check passes only when both the stock area key
									// and the part key equal those of the issue transaction.
									oIssueTransaction.ReceiptTransactionNumber.LoadByKey();
									if (oIssueTransaction.StockArea.StockAreaKey == oIssueTransaction.ReceiptTransactionNumber.StockArea.StockAreaKey &&
										oIssueTransaction.Part.PartKey == oIssueTransaction.ReceiptTransactionNumber.Part.PartKey)
									{
										articleCheckPassed = true;
									}

									if (!articleCheckPassed)
									{
										string sLocalStrKey = "InvalidDirectShipment";
										this.LoadLocalString(ref sLocalStrKey, sLocalStrKey);
										this.SetValidationMessage(this.GetDecoratedName("ebDirectShip"), sLocalStrKey);
									}
									else
									{
										this.SaveStateValue("CheckIssuesIssueTransaction", oIssueTransaction);

										bool numPartsCostedMismatchWorkOrder = false;
										double numPartsIssued = 0;
										double numPartsCosted = 0;

										// This overload also returns whether the receipt
										// transaction belongs to this work order; on direct
										// shipment GetPartsQuantity counts issued parts only in
										// that case, so otherwise unCosted is the negated costed
										// count.
										result += GetPartsQuantity(out numPartsIssued, out numPartsCosted, out numPartsCostedMismatchWorkOrder, true);

										double unCosted = numPartsIssued - numPartsCosted;


										double quantity = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));

										if (quantity > unCosted)
										{
											if (!CurrentUser.HasAccess(CreateIssTranAccessID))
											{
												string sLocalStrKey = "CICostedExceedsUncosted";
												this.LoadLocalString(ref sLocalStrKey, sLocalStrKey, quantity.ToString(), unCosted.ToString());
												result += OpenMessageBox(sLocalStrKey);
											}
											else
											{
											double lbQty = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));
												double issQty = lbQty - unCosted;

												this.SaveStateValue("CheckIssuesIssueTransactionQuantity", issQty);

												double addCostQty = quantity - unCosted;

												string strMessage = string.Empty;

												// When the flag from GetPartsQuantity is true, the
												// CICostedExceedsUncosted text is shown with three
												// quantities; otherwise CICostedWOMismatch is shown
												// after the grid is reloaded. Neither case opens a
												// Yes/No box, although issQty is still saved.
												if (numPartsCostedMismatchWorkOrder)
												{
													strMessage = this.LoadLocalString("CICostedExceedsUncosted", quantity.ToString(), unCosted.ToString(), addCostQty.ToString());

													result += OpenMessageBox(strMessage);
												}
												else
												{
													strMessage = this.LoadLocalString("CICostedWOMismatch");
													result += ReloadMaterialsUsageGrid();

													result += OpenMessageBox(strMessage, CmdShowMessageBox.MessageBoxType.Ok);
												}
										}

										}
										else
										{
											IMaterialCost oMaterialCost = (IMaterialCost) CompList.GetByID("MaterialsCost");

											// The part number comes from the issue transaction's
											// own Part, since the stock information's part is not
											// loaded on this branch.
											result += AddNewMaterialUsage(oIssueTransaction.StockArea.StockArea,
												oIssueTransaction.StockInformation.StockLocation.LocationName,
												oIssueTransaction.Part.PartNumber, quantity,
												oMaterialCost.Comments, 
												GetCurrentTaskKey());
											result += ReloadMaterialsUsageGrid();
										}
									}
								}
							}
						}
					}
				}


				return result;

		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="numPartsIssued"></param>
		/// <param name="numPartsCosted"></param>
		/// <param name="IsDirectShip"></param>
		/// <returns></returns>
		public Welririx.Core.Result GetPartsQuantity(out double numPartsIssued, out double numPartsCosted, bool IsDirectShip)
		{
			// Discards the work order match flag, which only the direct shipment path sets.
			bool workOrderNumberIsSame = false;
			return GetPartsQuantity(out numPartsIssued, out numPartsCosted, out workOrderNumberIsSame, IsDirectShip);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="numPartsIssued"></param>
		/// <param name="numPartsCosted"></param>
		/// <param name="workOrderNumberIsSame"></param>
		/// <param name="IsDirectShip"></param>
		/// <returns></returns>
		public Welririx.Core.Result GetPartsQuantity(out double numPartsIssued, out double numPartsCosted, out bool workOrderNumberIsSame, bool IsDirectShip)
		{
			// Both counts start at 0 and stay 0 if the work order fails to load. For stock issues,
			// the issued count sums ActualIssueQuantity over the issue transactions for this work
			// order at the key from GetStockInformationKey, and the costed count sums QuantityUsed
			// over material costs for the same key and work order. For direct shipment, the issued
			// count is the receipt transaction's ActualIssueQuantity only when its work order
			// matches, and the costed count sums costs for that transaction, part and work order.
			Result result = Result.Success;
			numPartsIssued = 0;
			numPartsCosted = 0;
			workOrderNumberIsSame = false;
			IWorkOrder oWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
			result += oWorkOrder.LoadByKey();

			if (result.IsSuccess)
			{
				if (!IsDirectShip)
				{
					int StkKey = 0;
					IIssueTransaction oIssueTransaction = (IIssueTransaction) CompList.GetByID("IssueTransaction");
					result += GetStockInformationKey(oIssueTransaction.StockArea.StockAreaKey, oIssueTransaction.StockInformation.StockLocation.StockLocationKey, oIssueTransaction.StockInformation.Part.PartKey,  out StkKey);

					if (result.IsSuccess)
					{
						IIssueTransactionCollection oTransColl = (IIssueTransactionCollection) NewComponent("Welririx.Inventory.IssueTransactionCollection");
						oTransColl.StockInformation = StkKey;
						oTransColl.WorkOrder = oWorkOrder.WorkOrderNumber;
						result += oTransColl.Load();
						if (result.IsSuccess)
						{
							foreach (IIssueTransaction oTrans in oTransColl)
							{
								numPartsIssued = numPartsIssued + oTrans.ActualIssueQuantity;
							}
							IMaterialCostCollection oMatCostColl = (IMaterialCostCollection) NewComponent("Welririx.WorkManagement.MaterialCostCollection");
							if (oMatCostColl != null)
							{
								oMatCostColl.StockInformation = StkKey;
								oMatCostColl.WorkOrder = oWorkOrder.WorkOrderNumber;
								result += oMatCostColl.Load();
								if (result.IsSuccess)
								{
									foreach (IMaterialCost oMatCost in oMatCostColl)
									{
										numPartsCosted = numPartsCosted + oMatCost.QuantityUsed;
									}
								}
							}
						}
					}
				}
				else
				{
					IIssueTransaction oIssueTransaction = (IIssueTransaction) this.CompList.GetByID("IssueTransaction");
					if (oIssueTransaction != null)
					{
						IIssueTransaction oDirShipTransactionKey = (IIssueTransaction)this.NewComponent("Welririx.Inventory.IssueTransaction");
						oDirShipTransactionKey.TransactionNumber = oIssueTransaction.ReceiptTransactionNumber.TransactionNumber;
						// Assignment replaces the work order load result with this load's result;
						// the work order comparison below runs whether or not this load found
						// data.
						result = oDirShipTransactionKey.LoadByKey();

						if (oDirShipTransactionKey.WorkOrder.WorkOrderNumber == oWorkOrder.WorkOrderNumber)
						{
							numPartsIssued = oDirShipTransactionKey.ActualIssueQuantity;
							workOrderNumberIsSame = true;
						}

						IMaterialCostCollection oMatCostColl = (IMaterialCostCollection)NewComponent("Welririx.WorkManagement.MaterialCostCollection");
						if (oMatCostColl != null)
						{
							oMatCostColl.DirectShipmentTransaction = oIssueTransaction.ReceiptTransactionNumber.TransactionNumber;
							oMatCostColl.Part = oIssueTransaction.Part.PartKey;
							oMatCostColl.WorkOrder = oWorkOrder.WorkOrderNumber;
							result += oMatCostColl.Load();
							if (result.IsSuccess)
							{
								foreach (IMaterialCost oMatCost in oMatCostColl)
								{
									numPartsCosted = numPartsCosted + oMatCost.QuantityUsed;
								}
							}
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="p_ButtonPressed"></param>
		/// <returns></returns>
		public Welririx.Core.Result OnCheckIssuesAddAdditionalPartsConfirmationClose(params object[] p_ButtonPressed)
		{
			// The first argument is read as a boolean string. On Yes, the state saved by
			// RuleAddMaterialsUsageCheckIssues is read back and the transactions child applet is
			// called with the work order, issue transaction, instance id and shortfall quantity,
			// with its save routed to OnSaveCreateIssueTransactionForm. A No answer does nothing
			// here; only a null argument reloads the grid.
			Result result = Result.Success;
			if (p_ButtonPressed != null)
			{
				bool yes = Converter.StringToBoolean(Converter.CastToString(p_ButtonPressed[0]));
				if (yes)
				{
					IIssueTransaction oIssueTransaction = (IIssueTransaction) this.GetStateValue("CheckIssuesIssueTransaction");

					double issueTransactionQuantity = Converter.CastToDouble(this.GetStateValue("CheckIssuesIssueTransactionQuantity"));

					IWorkOrder oWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");

					result += CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet", new EventDelegate(OnSaveCreateIssueTransactionForm), oWorkOrder, oIssueTransaction, VContext.InstanceId, issueTransactionQuantity);
				}
			}
			else
			{
				result += ReloadMaterialsUsageGrid();
			}
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="objs"></param>
		/// <returns></returns>
		public Welririx.Core.Result OnSaveCreateIssueTransactionForm(params object[] objs)
		{
			// Callback from the transactions applet. A first argument, when present, is taken as a
			// stock information key and loaded into the IssueTransaction component before the
			// counts are recomputed.
			Result result = Result.Success;


			IIssueTransaction oIssueTransaction = (IIssueTransaction) this.CompList.GetByID("IssueTransaction");


			if (objs != null && objs.Length > 0)
			{
				oIssueTransaction.StockInformation.StockInformationKey = Converter.CastToInt(objs[0]);
				oIssueTransaction.StockInformation.LoadByKey();
			}


			double numPartsIssued = 0;
			double numPartsCosted = 0;

			result += GetPartsQuantity(out numPartsIssued, out numPartsCosted, false);


			// Nothing is added when no parts are issued; otherwise the recorded quantity is capped
			// at the uncosted amount. Example: 8 issued, 5 costed and a quantity of 4 give
			// unCosted 3, so 3 is recorded rather than 4. The grid is reloaded in every case.
			if (numPartsIssued > 0)
			{
				double unCosted = numPartsIssued - numPartsCosted;
				double quantity = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));
				int StkKey = 0;
				IIssueTransaction oStockIssueTransaction = (IIssueTransaction) this.CompList.GetByID("IssueTransaction");

				result += GetStockInformationKey(oStockIssueTransaction.StockArea.StockAreaKey, oStockIssueTransaction.StockInformation.StockLocation.StockLocationKey, oStockIssueTransaction.StockInformation.Part.PartKey, out StkKey);

				if (quantity <= unCosted)
				{
					IMaterialCost oMaterialCost = (IMaterialCost) CompList.GetByID("MaterialsCost");

					result += AddNewMaterialUsage(oStockIssueTransaction.StockArea.StockArea,
						oStockIssueTransaction.StockInformation.StockLocation.LocationName,
						oStockIssueTransaction.StockInformation.Part.PartNumber, quantity,
						oMaterialCost.Comments, 
						GetCurrentTaskKey());
				}
				else
				{
					IMaterialCost oMaterialCost = (IMaterialCost) CompList.GetByID("MaterialsCost");
					result += AddNewMaterialUsage(
						oStockIssueTransaction.StockArea.StockArea,
						oStockIssueTransaction.StockInformation.StockLocation.LocationName,
						oStockIssueTransaction.StockInformation.Part.PartNumber, unCosted, 
						oMaterialCost.Comments, GetCurrentTaskKey());

				}
			}
			result += ReloadMaterialsUsageGrid();
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="StkArea"></param>
		/// <param name="StkLoc"></param>
		/// <param name="StkPrt"></param>
		/// <param name="StkKey"></param>
		/// <returns></returns>
		public Welririx.Core.Result GetStockInformationKey(int StkArea, int StkLoc, int StkPrt, out int StkKey)
		{
			// Loads the area, location and part by key, then the stock information by ID from
			// them, and returns its key, or 0 otherwise. A location key of 1 is assigned but not
			// loaded. A successful load with no data found becomes an Error result with a fixed
			// message. If the component cannot be created, the key is 0 and Success is returned.
			Result result = Result.Success;
			int retKeyValue = 0;

			IStockInformation oStkInfo = (IStockInformation)ServerApplication.NewComponent("Welririx.Inventory.StockInformation", (IComponent)null, CurrentUser);

			if (oStkInfo != null)
			{
				oStkInfo.StockArea.StockAreaKey = StkArea;
				oStkInfo.StockArea.IsDeleted = 0;
				result = oStkInfo.StockArea.LoadByKey();

				oStkInfo.StockLocation.StockLocationKey = StkLoc;
				if (StkLoc != 1)
				{
					oStkInfo.StockLocation.StockArea = oStkInfo.StockArea;
					oStkInfo.StockLocation.IsDeleted = 0;
					result += oStkInfo.StockLocation.LoadByKey();
				}

				oStkInfo.Part.PartKey = StkPrt;
				oStkInfo.Part.IsDeleted = 0;
				result += oStkInfo.Part.LoadByKey();

				oStkInfo.IsDeleted = 0;
				result += oStkInfo.LoadByID();

				if (result.IsSuccess)
				{
					if (!result.IsNoDataFound)
					{
						retKeyValue = oStkInfo.StockInformationKey;
					}
					else
					{
						result = new Result(67890, ResultSeverity.Error, "This part is not stored in the location specified.");
					}
				}
			}

			StkKey = retKeyValue;

			return result;
		}
	}
}
