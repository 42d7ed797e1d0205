/*
 * Adds material usage rows for a group project only after checking how many issued units of a part
 * are still uncosted, and hosts the stock area, location and employee popups of the same applet.
 * RuleAddMaterialsUsageCheckIssues validates the stock area and page, then asks GetPartsQuantity,
 * which uses GetStockInformationKey, for issued and costed totals. When the entered quantity fits
 * within the uncosted balance, a row is added and the grid reloaded; otherwise a message or a
 * Yes/No confirmation is shown. The state values "CheckIssuesIssueTransaction" and
 * "CheckIssuesIssueTransactionQuantity" are saved before that confirmation and read back in
 * OnCheckIssuesAddAdditionalPartsConfirmationClose. That handler opens the transactions applet,
 * whose save callback OnSaveCreateIssueTransactionForm recomputes the totals and adds the row.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Collections;
using Welririx.UI.Web.Events;
using Welririx.Inventory;
using Welririx.Core.Rules;
using Welririx.Rules;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// MODULE: GroupProjectCostsAddApplet.cs
	/// DATE:	November 09, 2012
	/// PURPOSE:This file contains all custom rule methods for GroupProjectCostsAddApplet
	/// </summary>
	public partial class GroupProjectCostsAddApplet : VisualApplet
	{
		#region Rules
		/// <summary>
		/// Serves two issue types chosen by the rbIssue control: the first branch works from the
		/// stock information of the issue, and the else branch works from a receipt transaction and
		/// asks GetPartsQuantity for its direct-ship totals.
		/// </summary>
		public Result RuleAddMaterialsUsageCheckIssues()
		{
			//This rule is executed on the CheckIssues command button

			Result res = Result.Success;
			IIssueTransaction iIssueTran = (IIssueTransaction)this.CompList.GetByID("IssueTransaction");
			if (iIssueTran != null)
			{
				// The control value is turned into a string and compared in upper case with
				// "TRUE", so any other value, including an empty one, takes the else branch.
				string isExistingIG = this.GetControlValueContaining("rbIssue").ToString();
				if (isExistingIG.ToUpper() == "TRUE")//issue type is 'Issue'
				{
					iIssueTran.StockArea.IsDeleted = 0;
					res = iIssueTran.StockArea.Load();
					// The no-data test reads the result of the area Load just above, so a missing
					// area and an area the user has no access to both put the InvalidStockArea
					// message on ebStockArea and end the rule with that result.
					if (res.IsNoDataFound || iIssueTran.StockArea.HasStockAreaAccess() == false)
					{
						string message = "InvalidStockArea";
						LoadLocalString(ref message, message);
                        SetValidationMessage(GetDecoratedName("ebStockArea"), message);
						return res;
					}
					else
					{
						// The loaded area is linked into the stock information and its location
						// before the location is loaded, then the part is looked up by the issue's
						// part number, and only then the stock information itself. Each result is
						// added into res, which the IsSuccess test further down reads.
						iIssueTran.StockInformation.StockArea = iIssueTran.StockArea;
						iIssueTran.StockInformation.StockLocation.IsDeleted = 0;
						iIssueTran.StockInformation.StockLocation.StockArea = iIssueTran.StockArea;
						res += iIssueTran.StockInformation.StockLocation.LoadByID();
						iIssueTran.StockInformation.Part.IsDeleted = 0;
						iIssueTran.StockInformation.Part.PartNumber = iIssueTran.Part.PartNumber;
						res += iIssueTran.StockInformation.Part.LoadByID();
						iIssueTran.StockInformation.IsDeleted = 0;
						res += iIssueTran.StockInformation.LoadByID();					
					}

					// When page validation fails, nothing is added and res is returned as it
					// stands.
					if (ValidatePageControls())
					{
						res += ValidateChildApplets();
						// Only a successful result with Information severity goes on, so any other
						// severity stops the check here without a message from this method.
						if (res.IsSuccess && res.Severity == ResultSeverity.Information)
						{
							// Saved before any dialog opens, because the confirmation close
							// handler reads this transaction back from state.
							SaveStateValue("CheckIssuesIssueTransaction", iIssueTran);
							double numPartsIssued = 0;
							double numPartsCosted = 0;
							// Passing false selects the totals keyed on stock area, location and
							// part.
							res += GetPartsQuantity(out numPartsIssued, out numPartsCosted, false);

							// Example: 5 issued and 3 already costed leave 2 uncosted.
							double uncostedQty = numPartsIssued - numPartsCosted;

							double newUsageQty = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));
							if (newUsageQty > uncostedQty)
							{
								// Users without CreateIssTranAccessID access only get a box
								// showing the entered and uncosted quantities, and no row is
								// added.
								if (CurrentUser.HasAccess(CreateIssTranAccessID) == false)
								{
									string message = "CICostedExceedsUncosted";
									LoadLocalString(ref message, message, newUsageQty.ToString(), uncostedQty.ToString());
									res += OpenMessageBox(message);
								}
								else
								{
									// Here cost holds the entered quantity read again from
									// ebQuantity, so the saved quantity equals exceedAmount.
									// Example: with 2 uncosted and 5 entered, 3 is saved for the
									// transactions applet.
									double cost = Converter.CastToDouble(this.GetControlValue(GetDecoratedName("ebQuantity")));
									double quantity = Converter.CastToDouble(cost - uncostedQty);
									SaveStateValue("CheckIssuesIssueTransactionQuantity", quantity);

									double exceedAmount = newUsageQty - uncostedQty;
									//This part has too many uncosted units. Issuing 6.0 will result in 4.9 extra units to be costed. Do you wish to proceed?
									string message = "CICostedExceedsIssue";
									LoadLocalString(ref message, message, newUsageQty.ToString(), uncostedQty.ToString(), exceedAmount.ToString());
									// No row is added here; the Yes/No answer is handled by
									// OnCheckIssuesAddAdditionalPartsConfirmationClose.
									res += OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.YesNo, new EventDelegate(this.OnCheckIssuesAddAdditionalPartsConfirmationClose), CmdShowMessageBox.MessageBoxButton.Yes | CmdShowMessageBox.MessageBoxButton.No);
								}
							}
							else
							{
								// When the quantity fits, the new row uses the stock area name,
								// location name, part number, the entered quantity and the
								// comments of the MaterialsCost component, and the grid is then
								// reloaded to show it.
								IGroupProjectPartCost materialsCost =
									(IGroupProjectPartCost)CompList.GetByID("MaterialsCost");
								res += AddNewMaterialUsage(iIssueTran.StockArea.StockArea,
									iIssueTran.StockInformation.StockLocation.LocationName,
									iIssueTran.StockInformation.Part.PartNumber,  // New row added to the Material Usage grid
									Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity"))),
									materialsCost.Comments);
								res += ReloadMaterialsUsageGrid();
							}	
						}
					}
				}
				else // isExistingIG.ToUpper() == "FALSE"    
				{
                    // Same area check as the issue branch, but the part is loaded from the issue
                    // transaction's own part rather than through the stock information.
                    iIssueTran.StockArea.IsDeleted = 0;
                    res += iIssueTran.StockArea.Load();
                    if (res.IsNoDataFound || iIssueTran.StockArea.HasStockAreaAccess() == false)
                    {
                        string message = "InvalidStockArea";
                        LoadLocalString(ref message, message);
                        SetValidationMessage(GetDecoratedName("ebStockArea"), message);
                        return res;
                    }
                    iIssueTran.Part.IsDeleted = 0;
                    res += iIssueTran.Part.LoadByID();

					if (ValidatePageControls())
					{
						res += ValidateChildApplets();
						if (res.IsSuccess && res.Severity == ResultSeverity.Information)
						{
							bool IsValid = false;
							// The receipt transaction must carry the same stock area key and part
							// key as this issue; otherwise InvalidDirectShipment is shown on
							// ebDirectShip and the rule returns.
							iIssueTran.ReceiptTransactionNumber.LoadByKey();
							if ((iIssueTran.StockArea.StockAreaKey == iIssueTran.ReceiptTransactionNumber.StockArea.StockAreaKey) &&
								(iIssueTran.Part.PartKey == iIssueTran.ReceiptTransactionNumber.Part.PartKey))
								IsValid = true;
							if (!IsValid)
							{
								string message = "InvalidDirectShipment";
								LoadLocalString(ref message, message);
								SetValidationMessage(GetDecoratedName("ebDirectShip"), message);
								return res;
							}
						
							SaveStateValue("CheckIssuesIssueTransaction", iIssueTran);
							bool groupProjectIsSame = false;
							double numPartsIssued = 0;
							double numPartsCosted = 0;
							// Passing true selects the receipt-based totals; groupProjectIsSame
							// reports whether the receipt's transaction belongs to the current
							// group project.
							res += GetPartsQuantity(out numPartsIssued, out numPartsCosted, out groupProjectIsSame, true);

							double uncostedQty = numPartsIssued - numPartsCosted;

							double newUsageQty = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));
							if (newUsageQty > uncostedQty)
							{
								if (CurrentUser.HasAccess(CreateIssTranAccessID) == false)
								{
									string message = "CICostedExceedsUncosted";
									LoadLocalString(ref message, message, newUsageQty.ToString(), uncostedQty.ToString());
									res += OpenMessageBox(message);
								}
								else
								{
									double cost = Converter.CastToDouble(this.GetControlValue(GetDecoratedName("ebQuantity")));
									double quantity = Converter.CastToDouble(cost - uncostedQty);
									SaveStateValue("CheckIssuesIssueTransactionQuantity", quantity);

									double exceedAmount = newUsageQty - uncostedQty;
      
									//This part has too many uncosted units. Issuing 6.0 will result in 4.9 extra units to be costed. Do you wish to proceed?
									string message = string.Empty;

									// When the group project differs, numPartsIssued stays 0, so
									// uncosted is minus the costed total and any positive entry
									// lands here. Example: 3 costed gives -3 uncosted. In both
									// cases only a message is shown and no row is added.
									if (groupProjectIsSame)
									{
										message = LoadLocalString("CICostedExceedsUncosted", newUsageQty.ToString(), uncostedQty.ToString(), exceedAmount.ToString());
										res += this.OpenMessageBox(message);
										return res; 
									}
									else
									{
										message = LoadLocalString("CICostedGPMismatch");
										res += this.ReloadMaterialsUsageGrid();
										res += this.OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Ok);
									}
								}
							}
							else
							{
								IGroupProjectPartCost materialsCost =
									(IGroupProjectPartCost)CompList.GetByID("MaterialsCost");
								// Within the uncosted balance the row takes its part number from
								// the issue transaction's part, not from the stock information.
								res += AddNewMaterialUsage(iIssueTran.StockArea.StockArea,
									iIssueTran.StockInformation.StockLocation.LocationName,
									iIssueTran.Part.PartNumber,  // New row added to the Material Usage grid
									Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity"))),
									materialsCost.Comments);
								res += ReloadMaterialsUsageGrid();
							}	
						}
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Same totals as the overload below, with the group project flag dropped.
		/// </summary>
		public Result GetPartsQuantity(out double numPartsIssued, out double numPartsCosted, bool IsDirectShip)
		{
			bool groupProjectKeyIsSame = false;
			return GetPartsQuantity(out numPartsIssued, out numPartsCosted, out groupProjectKeyIsSame, IsDirectShip);
		}

		/// <summary>
		/// Both totals and the flag are set to zero first, so if loading the group project fails
		/// the caller sees zero issued and zero costed.
		/// </summary>
		public Result GetPartsQuantity(out double numPartsIssued, out double numPartsCosted, out bool groupProjectKeyIsSame, bool IsDirectShip)
		{
			Result res = Result.Success;
			numPartsIssued = 0;
			numPartsCosted = 0;
			groupProjectKeyIsSame = false;

			IGroupProject iGroupProject = (IGroupProject)CompList.GetByID("GroupProject");
			res += iGroupProject.LoadByKey();
			
			if (res.IsSuccess)
			{
				if (!IsDirectShip)
				{
					#region direct issue transaction
					int stockinfokey = 0;
					IIssueTransaction iIssueTran = (IIssueTransaction)CompList.GetByID("IssueTransaction");
					// The stock information key is resolved from the current issue's area,
					// location and part; if that fails the totals stay zero.
					res += GetStockInformationKey(iIssueTran.StockArea.StockAreaKey, iIssueTran.StockInformation.StockLocation.StockLocationKey,
						iIssueTran.StockInformation.Part.PartKey, out stockinfokey);

					if (res.IsSuccess)
					{
						//issue transactions issue qty
						IIssueTransactionCollection iIssueTransCollection =
							(IIssueTransactionCollection)NewComponent("Welririx.Inventory.IssueTransactionCollection");
						// Issued units are the sum of ActualIssueQuantity over issue transactions
						// with this stock information and group project.
						iIssueTransCollection.StockInformation = stockinfokey;
						iIssueTransCollection.GroupProject = iGroupProject.GroupProjectKey;
						res += iIssueTransCollection.Load();
						if (res.IsSuccess)
						{
							foreach (IIssueTransaction iIssueTran2 in iIssueTransCollection)
							{
								numPartsIssued += iIssueTran2.ActualIssueQuantity;
							}

							//group project material costs qty
							IGroupProjectPartCostCollection iGPPartCostCollection =
								(IGroupProjectPartCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectPartCostCollection");
							if (iGPPartCostCollection != null)
							{
								iGPPartCostCollection.StockInformation = stockinfokey;
								iGPPartCostCollection.GroupProject = iGroupProject.GroupProjectKey;
								res += iGPPartCostCollection.Load();
								if (res.IsSuccess)
								{
									foreach (IGroupProjectPartCost iGPPartCost in iGPPartCostCollection)
									{
										numPartsCosted += iGPPartCost.QuantityUsed;
									}
								}
							}

							IMaterialCostCollection iMaterialCostCollection = NewComponent<IMaterialCostCollection>();
							DBOperativeCollection dboCollMCKeyForGPK = new DBOperativeCollection();
							dboCollMCKeyForGPK.Add(new IDOperativeByCommonID("WorkManagement", "MaterialCost.Source", ComparisonOperator.Equal, "D"));
							dboCollMCKeyForGPK.Add(new IDOperativeByCommonID("WorkManagement", "MaterialCost.StockInformation", ComparisonOperator.Equal, stockinfokey));
							dboCollMCKeyForGPK.Add(new IDOperativeByCommonID("WorkManagement", "MaterialCost.WorkOrder.GroupProject", ComparisonOperator.Equal, iGroupProject.GroupProjectKey));
							res = iMaterialCostCollection.Load(dboCollMCKeyForGPK);
							foreach (IMaterialCost iMatCostGPK in iMaterialCostCollection)
							{
								numPartsCosted += iMatCostGPK.QuantityUsed;
							}
						}
					}
					#endregion
				}
				else
				{
					#region direct ship transactions
					// The transaction named by the receipt number is loaded on its own, and its
					// issued quantity counts only when its group project key matches the current
					// one, which also sets the flag.
					IIssueTransaction iDirectIssueTran = (IIssueTransaction)CompList.GetByID("IssueTransaction");
					if (iDirectIssueTran != null)
					{
						IIssueTransaction dirIssueTran = (IIssueTransaction)NewComponent("Welririx.Inventory.IssueTransaction");
						dirIssueTran.TransactionNumber = iDirectIssueTran.ReceiptTransactionNumber.TransactionNumber;
						res = dirIssueTran.LoadByKey();
						if (dirIssueTran.GroupProject.GroupProjectKey == iGroupProject.GroupProjectKey)
						{
							numPartsIssued = dirIssueTran.ActualIssueQuantity;
							groupProjectKeyIsSame = true;
						}

						//group project material costs qty
						IGroupProjectPartCostCollection iGPPartCostCollection =
							(IGroupProjectPartCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectPartCostCollection");
						if (iGPPartCostCollection != null)
						{
							// Costed units here are filtered by the direct shipment transaction
							// number, the part and the group project, both in the part costs and
							// in the Source "D" material costs below.
							iGPPartCostCollection.DirectShipmentTransaction = iDirectIssueTran.ReceiptTransactionNumber.TransactionNumber;
							iGPPartCostCollection.Part = iDirectIssueTran.Part.PartKey;
							iGPPartCostCollection.GroupProject = iGroupProject.GroupProjectKey;
							res += iGPPartCostCollection.Load();
							if (res.IsSuccess)
							{
								foreach (IGroupProjectPartCost iGPPartCost in iGPPartCostCollection)
								{
									numPartsCosted += iGPPartCost.QuantityUsed;
								}
							}
						}

						IMaterialCostCollection iMaterialCostCollection = NewComponent<IMaterialCostCollection>();
						DBOperativeCollection dboCollMCKeyForGPK = new DBOperativeCollection();
						dboCollMCKeyForGPK.Add(new IDOperativeByCommonID("WorkManagement", "MaterialCost.Source", ComparisonOperator.Equal, "D"));
						dboCollMCKeyForGPK.Add(new IDOperativeByCommonID("WorkManagement", "MaterialCost.WorkOrder.GroupProject", ComparisonOperator.Equal, iGroupProject.GroupProjectKey));
						dboCollMCKeyForGPK.Add(new IDOperativeByCommonID("WorkManagement", "MaterialCost.DirectShipmentTransaction", ComparisonOperator.Equal, iDirectIssueTran.ReceiptTransactionNumber.TransactionNumber));
						dboCollMCKeyForGPK.Add(new IDOperativeByCommonID("WorkManagement", "MaterialCost.Part", ComparisonOperator.Equal, iDirectIssueTran.Part.PartKey));
						res = iMaterialCostCollection.Load(dboCollMCKeyForGPK);
						foreach (IMaterialCost iMatCostGPK in iMaterialCostCollection)
						{
							numPartsCosted += iMatCostGPK.QuantityUsed;
						}
					}
					#endregion
				}
			}
			return res;
		}

		/// <summary>
		/// The first element is turned into a string and then a boolean; when it is true, the
		/// transactions applet opens with the group project, the saved issue transaction, this
		/// instance's id and the saved quantity. A false answer does nothing, and a null array
		/// reloads the grid.
		/// </summary>
		public Result OnCheckIssuesAddAdditionalPartsConfirmationClose(params object[] p_ButtonPressed)
		{
			// This rule is the close event for the confirmation dialog launched from RuleAddMaterialsUsageCheckIssues
			Result res = Result.Success;

			if (p_ButtonPressed != null)
			{
				// yes was selected => Launch Issue transactional applet
				bool anyButtonPressed = Converter.StringToBoolean(Converter.CastToString(p_ButtonPressed[0]));

				if (anyButtonPressed)
				{
					IIssueTransaction iIssueTransaction = (IIssueTransaction)base.GetStateValue("CheckIssuesIssueTransaction");
					double qty = Converter.CastToDouble(base.GetStateValue("CheckIssuesIssueTransactionQuantity"));
					IGroupProject iGroupProject = (IGroupProject)this.CompList.GetByID("GroupProject");
					res += this.CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet", new EventDelegate(OnSaveCreateIssueTransactionForm),
						new Object[] { iGroupProject, iIssueTransaction, this.VContext.InstanceId, qty });
				}
			}
			else
			{
				res += this.ReloadMaterialsUsageGrid();
			}

			return res;
		}

		public Result OnSaveCreateIssueTransactionForm(params object[] objs)
		{
			// This rule is executed by Save button of transactions applet
			 Result res = Result.Success;
			// When the transactions applet returns values, the first one is taken as a stock
			// information key and loaded, so the totals below use that stock information.
			IIssueTransaction iIssueTran = (IIssueTransaction)CompList.GetByID("IssueTransaction");
			if (objs != null && objs.Length > 0)
			{
				iIssueTran.StockInformation.StockInformationKey = Converter.CastToInt(objs[0]);
				iIssueTran.StockInformation.LoadByKey();
			}

			double numPartsIssued = 0;
			double numPartsCosted = 0;
			res += GetPartsQuantity(out numPartsIssued, out numPartsCosted, false);
			// With nothing issued, no row is added, but the grid is still reloaded.
			if (numPartsIssued > 0)
			{
				double uncostedQty = numPartsIssued - numPartsCosted;
				double newUsageQty = Converter.CastToDouble(GetControlValue(GetDecoratedName("ebQuantity")));

				int stockinfokey = 0;
				IIssueTransaction iIssueTran2 = (IIssueTransaction)CompList.GetByID("IssueTransaction");
				res += GetStockInformationKey(iIssueTran2.StockArea.StockAreaKey, iIssueTran2.StockInformation.StockLocation.StockLocationKey,
					iIssueTran2.StockInformation.Part.PartKey, out stockinfokey);

				// The row quantity is the smaller of the entered and uncosted amounts. Example: 5
				// issued, 3 costed and 4 entered give a row of 2.
				if (newUsageQty <= uncostedQty)
				{
					IGroupProjectPartCost materialsCost =
						(IGroupProjectPartCost)CompList.GetByID("MaterialsCost");
					res += AddNewMaterialUsage(iIssueTran2.StockArea.StockArea,
						iIssueTran2.StockInformation.StockLocation.LocationName,
						iIssueTran2.StockInformation.Part.PartNumber,  // New row added to the Material Usage grid
						Converter.CastToDouble(newUsageQty),
						materialsCost.Comments);
				}
				else
				{
					IGroupProjectPartCost materialsCost =
						(IGroupProjectPartCost)CompList.GetByID("MaterialsCost");
					res += AddNewMaterialUsage(iIssueTran2.StockArea.StockArea,
						iIssueTran2.StockInformation.StockLocation.LocationName,
						iIssueTran2.StockInformation.Part.PartNumber,  // New row added to the Material Usage grid
						Converter.CastToDouble(uncostedQty),
						materialsCost.Comments);
				}
			}
			
			res += ReloadMaterialsUsageGrid();
			return res;
		}

		/// <summary>
		/// Builds a new stock information component and loads its area, location and part by key,
		/// then the record itself by ID. StkKey stays 0 when the component is null, when any load
		/// fails, or when the lookup succeeds with no data, which becomes an error result with a
		/// message.
		/// </summary>
		public Result GetStockInformationKey(int StkArea, int StkLoc, int StkPrt, out int StkKey)
		{
			Result res = Result.Success;
            int stockInfoKey = 0;
			IStockInformation iStockInformation = (IStockInformation)ServerApplication.NewComponent("Welririx.Inventory.StockInformation", null, this.CurrentUser);
			if (iStockInformation != null)
			{
				iStockInformation.StockArea.StockAreaKey = StkArea;
                iStockInformation.StockArea.IsDeleted = 0;
                res = iStockInformation.StockArea.LoadByKey();
                iStockInformation.StockLocation.StockLocationKey = StkLoc;
                // For a location key of 1 only the key is set, and the location is not loaded
                // within the area.
                if (StkLoc != 1)
                {
                    iStockInformation.StockLocation.StockArea = iStockInformation.StockArea;
                    iStockInformation.StockLocation.IsDeleted = 0;
                    res += iStockInformation.StockLocation.LoadByKey();
                }
                iStockInformation.Part.PartKey = StkPrt;
                iStockInformation.Part.IsDeleted = 0;
                res += iStockInformation.Part.LoadByKey();

                iStockInformation.IsDeleted = 0;
                res += iStockInformation.LoadByID();

                if (res.IsSuccess)
                {
                    if (!res.IsNoDataFound)
                    {
                        stockInfoKey = iStockInformation.StockInformationKey;
                    }
                    else
                    {
                        res = new Result(67890, ResultSeverity.Error, "This part is not stored in the location specified.");
                    }
                }
			}
			StkKey = stockInfoKey;
			return res;
		}

		public Result RulePopupEmployeeWithJobClass(params object[] info)
		{
			Result res = Result.Success;
			// A labor cost with a job classification code opens the employee-by-job-class popup
			// with that code, closing into SystemPopupClosed. Without a code, the generic employee
			// search on EmployeeID runs and the result stays Success.
			IGroupProjectLaborCost iGroupProjectLaborCost = (IGroupProjectLaborCost)CompList.GetByID("GroupProjectLaborCost");
			if (iGroupProjectLaborCost.JobClassification.Code.Length > 0)
			{
                res = base.CallChildApplet("Welririx.Resources.EmployeeByJobClassPopupApplet", new EventDelegate(base.SystemPopupClosed), new object[] { iGroupProjectLaborCost.JobClassification.Code });
			}
			else
			{
				base.SystemPopupSearch("Welririx.Resources.Employee", "Employee.EmployeeID");
			}
			return res;
        }

       	//Enhancement 404344 - Adding popup buttons to Work Management Applets
		public Result OpenStockAreaPopup()
		{
			// The current ebStockArea text is passed to the stock area popup, and
			// StockAreaPopupClosed handles its close.
			string stocArea = GetControlValueContaining("ebStockArea").ToString();
			return base.CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", new EventDelegate(StockAreaPopupClosed), true, stocArea);
 
		}

        public Result StockAreaPopupClosed(params object[] info)
        {
            Result result = Result.Success;
            string stockArea = string.Empty;
            try
            {
                // Only a string first value is taken: it fills ebStockArea and refreshes the unit
                // of issue from the part and location controls. An exception is shown in an error
                // box, and the result gathered so far is returned.
                if (info != null && info.Length > 0 && info[0] is string)
                {
                    stockArea = info[0].ToString();
                    result += base.SetControlValue(base.GetDecoratedName("ebStockArea"), stockArea);
                    string partNumber = GetControlValue(GetDecoratedName("ebPartNumber")).ToString();
                    string stockLocation = GetControlValue(GetDecoratedName("ebLocationName")).ToString();
                    result += SetUnitsOfIssue(partNumber,stockArea,stockLocation);
                }

            }
            catch (Exception exc)
            {
                base.OpenErrorBox(exc);
            }
            return result;
        }

        public Result SetUnitsOfIssue(string PartNumber,string StkArea,string StkLoc)
        {
            Result r = Result.Success;
            // All three values must be non-empty; otherwise nothing is changed and Success is
            // returned.
            if (PartNumber != null && PartNumber.Length > 0 && StkArea != null && StkArea.Length > 0 && StkLoc != null && StkLoc.Length > 0)
            {
                IStockInformation iStockInformation = (IStockInformation)ServerApplication.NewComponent("Welririx.Inventory.StockInformation", null, this.CurrentUser);
                if (iStockInformation != null)
                {
                    // The part is found by number, the area by name, and the location by name
                    // within that area before the stock information is loaded. Only when every
                    // load succeeds is the issue unit code written to ebUnitOfIssue.
                    iStockInformation.Part.PartNumber = PartNumber;
                    iStockInformation.Part.IsDeleted = 0;
                    r += iStockInformation.Part.LoadByID();

                    iStockInformation.StockArea.StockArea = StkArea;
                    iStockInformation.StockArea.IsDeleted = 0;
                    r += iStockInformation.StockArea.LoadByID();

                    iStockInformation.StockLocation.LocationName = StkLoc;
                    iStockInformation.StockLocation.StockArea = iStockInformation.StockArea;
                    iStockInformation.StockLocation.IsDeleted = 0;
                    r+= iStockInformation.StockLocation.LoadByID();

                    iStockInformation.IsDeleted = 0;
                    r += iStockInformation.LoadByID();
                    if (r.IsSuccess)
                    {
                        r += SetControlValue(GetDecoratedName("ebUnitOfIssue"), iStockInformation.IssueUnitOfMeasure.Code);
                    }
                }
            }
            return r;
        }
		
        public Result OpenLocationPopup()
        {
            Result result = Result.Success;
            try
            {
                string stockArea = GetControlValue(GetDecoratedName("ebStockArea")).ToString();
                string partNumber = GetControlValue(GetDecoratedName("ebPartNumber")).ToString();
                string locationName = GetControlValue(GetDecoratedName("ebLocationName")).ToString();

                // The area, location and part from the controls and a caption are passed to the
                // location applet, and LocationPopupClosed handles its close. An exception is
                // shown in an error box and Success is returned.
                result = base.CallChildApplet("Welririx.Inventory.Transactions.ShowAreaPartLocationApplet", new EventDelegate(LocationPopupClosed), stockArea, locationName, partNumber, "Stock Location Popup");
            }
            catch (Exception exc)
            {
                base.OpenErrorBox(exc);
            }
            return result;
        }
		//Enhancement done
		#endregion
	}
}
