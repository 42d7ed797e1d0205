namespace Welririx.WorkManagement
{
	using System;
	using System.Web.UI;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Utility;
	using Welririx.Core.Security;
	using Welririx.Core.Search;
	using Welririx.Inventory;
	using Welririx.Inventory.Transactions;
	using Welririx.Resources;
	using Welririx.Resources.Budgets;
	using Welririx.Assets;
	using ACC = Welririx.Assets.ACC;
	
	public partial class WorkOrderCostsAddApplet : VisualApplet
	{
		#region Add new Material Usage
		/// <summary>
		/// Adds a new material usage cost and refreshes the current form.
		/// </summary>
		/// <param name="StockArea"></param>
		/// <param name="StockLocation"></param>
		/// <param name="PartNumber"></param>
		/// <param name="usage"></param>
		/// <param name="comments"></param>
		/// <param name="taskKey"></param>
		/// <returns></returns>
		private Result AddNewMaterialUsage(string StockArea, string StockLocation, string PartNumber, double usage, string comments, int taskKey)
		{
			Result retVal = Result.Success;
			int TaskDefinitionKey = GetTaskDefinitionKey();

			bool bWOCreationSuccesful;
			// The out flag decides the path. When no work order is available, the cost is not
			// saved and is only kept in state for later use.
			retVal += UseCurrentWorkOrderNumber(GetActivityKey(), out bWOCreationSuccesful);
			if (bWOCreationSuccesful)
			{
				IWorkOrder WorkOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
				retVal += AddNewMaterialUsageAndRefresh(StockArea, StockLocation, PartNumber, usage, comments, TaskDefinitionKey, WorkOrder.WorkOrderNumber);
			}
			else
			{
				IMaterialCost materialCost = (IMaterialCost)NewComponent("Welririx.WorkManagement.MaterialCost");
				materialCost.StockInformation.StockArea.StockArea = StockArea;
				materialCost.StockInformation.StockLocation.LocationName = StockLocation;
				materialCost.Part.PartNumber = PartNumber;
				materialCost.QuantityUsed = usage;
				materialCost.Comments = comments;
				materialCost.Task.TaskDefinitionKey = TaskDefinitionKey;
				
                //This applet has no save button, thus, the Postback action will not set the material cost state value and must be set in this method.
                SaveStateValue("SV_CostComponent", materialCost);
			}

			return retVal;
		}

		/// <summary>
		/// Adds and saves a MaterialUsage (only used with the No Checks costing method) and refreshes the current form.
		/// </summary>
        /// <param name="StockArea">The code of the stock area of the material</param>
        /// <param name="StockLocation">The name of the stock location of the material</param>
        /// <param name="PartNumber">The number of the material part</param>
        /// <param name="usage">The quantity used of the material</param>
        /// <param name="comments">Comments on the material usage</param>
        /// <param name="taskDefnKey">The task definition key of the work order task that the material usage is being charged</param>
        /// <param name="WorkOrderNumber">The work order number that this material is being charged to</param>
		/// <returns>A result object indicating if it was successfull</returns>
		private Result AddNewMaterialUsageAndRefresh(string StockArea, string StockLocation, string PartNumber, double usage, string comments, int taskDefnKey, int WorkOrderNumber)
		{
			Result retVal = Result.Success;
			ILaborCost laborCost = (ILaborCost)CompList.GetByID("persist");
			IMaterialCost materialCost = (IMaterialCost)CompList.GetByID("MaterialsCost");
			IIssueTransaction issueTransaction = (IIssueTransaction)CompList.GetByID("IssueTransaction");

			// Defaults to "True", so every method except "Check Issues" follows the stock-issue
			// path. Under "Check Issues" the radio button value decides, and it is compared in
			// upper case against "TRUE" and "FALSE".
			string isIssue = "True";

			//Value is blank when no checks is on.
			if (GetStateValue("CostingMethod").ToString() == "Check Issues")
				isIssue = GetControlValueContaining("rbIssue").ToString();

			materialCost.QuantityUsed = usage;
			materialCost.Comments = comments;
			// Copies the labor charge time down to whole seconds, so the material cost's time
			// matches it without fractions. For example, 10:15:30.750 becomes 10:15:30. The new
			// value has an unspecified DateTimeKind.
			materialCost.ChargeDateTime = new DateTime(laborCost.ChargeDateTime.Year, laborCost.ChargeDateTime.Month, laborCost.ChargeDateTime.Day, laborCost.ChargeDateTime.Hour, laborCost.ChargeDateTime.Minute, laborCost.ChargeDateTime.Second);
			materialCost.Part.PartNumber = PartNumber;
			materialCost.WorkOrder.WorkOrderNumber = WorkOrderNumber;
			materialCost.Task.TaskDefinitionKey = taskDefnKey;

			//Load the correct stock area and location if applicable
			if (StockArea.Length > 0)
			{
				materialCost.StockInformation.StockArea.IsDeleted = (short)0;
				materialCost.StockInformation.StockArea.StockArea = StockArea;
				retVal += materialCost.StockInformation.StockArea.LoadByID();
			}

			// The location is looked up only for issues and only when a name was given. The
			// location's area key is taken from the issue transaction component, not from the area
			// loaded above.
			if (isIssue.ToUpper() == "TRUE" && StockLocation.Length > 0)
			{
				materialCost.StockInformation.StockLocation.IsDeleted = 0;
				materialCost.StockInformation.StockLocation.LocationName = StockLocation;
				materialCost.StockInformation.StockLocation.StockArea.IsDeleted = 0;
				materialCost.StockInformation.StockLocation.StockArea.StockArea = StockArea;
				materialCost.StockInformation.StockLocation.StockArea.StockAreaKey = issueTransaction.StockInformation.StockLocation.StockArea.StockAreaKey;
				retVal += materialCost.StockInformation.StockLocation.LoadByID();
			}

			//Because it will only be a right button stockline, IsChargeable won't be set to true at any point, skipped the out part of 'in or out'.
			if (isIssue.ToUpper() == "TRUE" && materialCost.StockInformation.StockLocation.LocationName.Length > 0 && materialCost.StockInformation.StockArea.StockArea.Length > 0)
			{
				materialCost.StockInformation.Part.IsDeleted = 0;
				materialCost.StockInformation.Part.PartNumber = PartNumber;
				retVal += materialCost.StockInformation.Part.LoadByID();

				materialCost.StockInformation.IsDeleted = 0;
				retVal += materialCost.StockInformation.LoadByID();
			}
			else
			{
				//Just using PartNumber was getting stuck on the PartKey from a previous selection in the search.
				materialCost.Part.IsDeleted = 0;
				retVal += materialCost.Part.LoadByID();
			}

			// For a direct shipment under "Check Issues", the receipt number and part key come
			// from the issue transaction component. Any stock information loaded above is cleared.
			if (GetStateValue("CostingMethod").ToString() == "Check Issues" && isIssue.ToUpper() == "FALSE")
			{
				materialCost.DirectShipmentTransaction.TransactionNumber = issueTransaction.ReceiptTransactionNumber.TransactionNumber;
				materialCost.Part.PartKey = issueTransaction.Part.PartKey;
	
				//stockLocation is not available because it is a direct shorcut -> this.StockLocation becomes defaulted to 1, so then it will be set to this.part.default.
				materialCost.StockInformation.Clear();
				// A key of 1 is what the checks below treat as the default. Every key test in this
				// method uses "> 1" or "!= 1", so the stock-based rate branches are not taken for
				// this cost.
				materialCost.StockInformation.StockInformationKey = 1; 
			}

			//There is no labour rate because the material inputs always have the stock information key, so the labour cost rate is never defaulted. Check if it was plugged in first, if not the Welririx code does not work.
			if (laborCost.Rate != 0)
			{
				materialCost.Rate = laborCost.Rate;
			}
			else if (GetStateValue("CostingMethod").ToString() == "No Checks") 
			{
				// The stock record's average cost is preferred. The part's bill cost is the
				// fallback when only the part is known.
				if (materialCost.StockInformation.StockInformationKey > 1)
				{
					materialCost.Rate = materialCost.StockInformation.AverageCost;
				}
				else if (materialCost.Part.PartKey != 1)//Default
				{
					materialCost.Rate = materialCost.Part.BillCost;
				}
			}
			else if (GetStateValue("CostingMethod").ToString() == "Check Issues") //There is no labour rate because the material inputs always have the stock information key, so the labour cost rate is never defaulted. Check if it was plugged in first, if not the Welririx code does not work.
			{
				// A transaction number of 1 or less counts as unset. Only a real direct-shipment
				// number supplies the rate; otherwise the component works the rate out itself.
				if (materialCost.DirectShipmentTransaction.TransactionNumber > 1)//Accounts for default
				{
					materialCost.Rate = materialCost.DirectShipmentTransaction.UnitCost;
				}
				else
				{
					materialCost.SetRateForCheckIssues();
				}
			}

			//Fill in labour cost columns self-calculated fields
			materialCost.TotalCost = (decimal)((double)materialCost.Rate * materialCost.QuantityUsed);
			// A budget key of 1 or less is stored as null rather than as a default budget
			// reference.
			materialCost.DestinationBudgetKey = (laborCost.DestinationBudgetKey.BudgetNumberKey > 1) ? laborCost.DestinationBudgetKey : null;
			materialCost.SourceBudgetKey = (laborCost.SourceBudgetKey.BudgetNumberKey > 1) ? laborCost.SourceBudgetKey : null;
	
            // The save transaction starts only if every load succeeded. Otherwise nothing is
            // written and the failed result is returned.
            if (retVal.IsSuccess)
            {
                retVal += materialCost.BeginTransaction("AddMatCost");
                if (retVal.IsSuccess)
                {
                    retVal += materialCost.Add();
                }
                if (retVal.IsSuccess)
                {
                    IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
                    // Material costs are reloaded after the add, so the total recalculation
                    // includes the new row. The commit happens only when both the reload and the
                    // recalculation succeed.
                    retVal += wo.MaterialCosts.Load();
                    retVal += CalculateAndSetTotalCost(WorkOrderCostType.Material.ToString());
                }

                if (retVal.IsSuccess)
                {
                    materialCost.CommitTransaction("AddMatCost");
                }
                else
                {
                    materialCost.RollBackTransaction("AddMatCost");
                }
            }

			return retVal;
		}

		private Result AddNewMaterialUsageAutoRecord(int taskKey, bool bIsDirectShip)
		{
			Result retVal = Result.Success;
			int TaskDefinitionKey = GetTaskDefinitionKey();

			bool bWOCreationSuccesful;
			retVal += UseCurrentWorkOrderNumber(GetActivityKey(), out bWOCreationSuccesful);

			if (bWOCreationSuccesful)
			{
				IWorkOrder WorkOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
				retVal += AddNewMaterialUsageAutoRecordAndRefresh(TaskDefinitionKey, bIsDirectShip, WorkOrder.WorkOrderNumber);
			}
			else
			{
				IMaterialCost materialCost = (IMaterialCost)NewComponent("Welririx.WorkManagement.MaterialCost");
				materialCost.Source = "False";

				if (bIsDirectShip)
					materialCost.Source = "True";

				materialCost.Task.TaskDefinitionKey = TaskDefinitionKey;

				//This applet has no save button, thus, the Postback action will not set the material cost state value and must be set in this method.
				SaveStateValue("SV_CostComponent", materialCost);
			}

			return retVal;
		}

		/// <summary>
		/// Records the issue (or direct shipment) transaction, adds the matching material cost and refreshes the current form.
		/// </summary>
		/// <param name="taskDefnKey">The task definition key of the work order task that the material usage is being charged</param>
		/// <param name="bIsDirectShip">True when the parts are a direct shipment</param>
		/// <param name="WorkOrderNumber">The work order number that this material is being charged to</param>
		/// <returns>A result object indicating if it was successfull</returns>
		private Result AddNewMaterialUsageAutoRecordAndRefresh(int taskDefnKey, bool bIsDirectShip, int WorkOrderNumber)
		{
			Result retVal = Result.Success;
			ILaborCost laborCost = (ILaborCost)CompList.GetByID("persist");
			IMaterialCost materialCost = (IMaterialCost)CompList.GetByID("MaterialsCost");
			// This transaction is opened before the issue or receipt is posted. Every path below
			// that does not add the cost rolls it back.
			retVal += materialCost.BeginTransaction("AddMatCost");

			IIssueTransaction oIssue;
			IReceiptTransaction oReceipt;
			bool bValid;

			retVal += AddAutoRecordTransaction(bIsDirectShip, out oIssue, out oReceipt, out bValid);

			// The cost is added only when the posting succeeded and no known posting error was
			// reported to the user.
			if (retVal.IsSuccess && bValid != false)
			{
				string sStockLocation;

				if (bIsDirectShip)
				{
					// For a direct shipment, the cost points at the receipt. Its part key is
					// overwritten further down with the issue's part key.
					materialCost.DirectShipmentTransaction.TransactionNumber = oReceipt.TransactionNumber;
					materialCost.Part.PartKey = oReceipt.Part.PartKey;
				}
				else
				{
					materialCost.StockInformation.StockArea.StockArea = oIssue.StockInformation.StockArea.StockArea;
					materialCost.StockInformation.StockArea.IsDeleted = 0;
					retVal += materialCost.StockInformation.StockArea.LoadByID();
					sStockLocation = oIssue.StockInformation.StockLocation.LocationName;

					if (sStockLocation.Length > 0)
					{
						materialCost.StockInformation.StockLocation.IsDeleted = 0;
						materialCost.StockInformation.StockLocation.LocationName = sStockLocation;
						materialCost.StockInformation.StockLocation.StockArea.IsDeleted = 0;
						materialCost.StockInformation.StockLocation.StockArea.StockArea = oIssue.StockInformation.StockArea.StockArea;
						materialCost.StockInformation.StockLocation.StockArea.StockAreaKey = oIssue.StockInformation.StockLocation.StockArea.StockAreaKey;
						retVal += materialCost.StockInformation.StockLocation.LoadByID();
					}

					materialCost.StockInformation.Part.PartNumber = oIssue.Part.PartNumber;
					materialCost.StockInformation.Part.IsDeleted = 0;
					retVal += materialCost.StockInformation.Part.LoadByID();

					materialCost.StockInformation.IsDeleted = 0;
					retVal += materialCost.StockInformation.LoadByID();
				}

				// The issue transaction component supplies quantity, comments, time and unit cost
				// in both branches. Its unit cost was already rescaled from the receipt when the
				// parts were shipped directly.
				materialCost.TransactionNumber.TransactionNumber = oIssue.TransactionNumber;
				double dQty = oIssue.Quantity;
				materialCost.QuantityUsed = dQty;
				materialCost.Comments = oIssue.Comments;
				materialCost.ChargeDateTime = oIssue.TransactionDateTime;
				materialCost.WorkOrder.WorkOrderNumber = WorkOrderNumber;
				materialCost.Task.TaskDefinitionKey = taskDefnKey;
				materialCost.Rate = oIssue.UnitCost;
				materialCost.TotalCost = (decimal)((double)materialCost.Rate * materialCost.QuantityUsed);
				materialCost.DestinationBudgetKey = (laborCost.DestinationBudgetKey.BudgetNumberKey > 1) ? laborCost.DestinationBudgetKey : null;
				materialCost.SourceBudgetKey = (laborCost.SourceBudgetKey.BudgetNumberKey > 1) ? laborCost.SourceBudgetKey : null;

				materialCost.Part.PartKey = oIssue.Part.PartKey;

				// Any failed area, location, part or stock load stops the add and rolls the
				// transaction back.
				if (retVal.IsSuccess)
				{
					retVal += materialCost.Add();
					if (retVal.IsSuccess)
					{
						IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
						retVal += wo.MaterialCosts.Load();
						retVal += CalculateAndSetTotalCost(WorkOrderCostType.Material.ToString());

						if (retVal.IsSuccess)
						{
							materialCost.CommitTransaction("AddMatCost");
						}
						else
						{
							materialCost.RollBackTransaction("AddMatCost");
						}
					}
					else
					{
						materialCost.RollBackTransaction("AddMatCost");
					}
				}
				else
				{
					retVal += materialCost.RollBackTransaction("AddMatCost");
				}
			}
			else
			{
				retVal += materialCost.RollBackTransaction("AddMatCost");
			}

			return retVal;
		}

		/// <summary>
		/// 3)All these reference IssueTransaction, and so I couldn't just create a two sets of the same functions(Material and Issue)
		/// </summary>
		/// <param name="directShipment"></param>
		/// <param name="issueTransaction"></param>
		/// <param name="oReceipt"></param>
		/// <returns></returns>
		protected Result AddAutoRecordTransaction(bool directShipment, out IIssueTransaction issueTransaction, out IReceiptTransaction oReceipt, out bool valid)
		{
			Result retVal = Result.Success;
			ILaborCost laborCost = (ILaborCost)CompList.GetByID("persist");
			oReceipt = null;
			valid = true;

			issueTransaction = (IIssueTransaction)CompList.GetByID("IssueTransaction");

			if (issueTransaction != null)
			{
				if (directShipment == false)
				{
					// The issue uses its own transaction. It is committed or rolled back here,
					// apart from the caller's cost transaction.
					retVal += issueTransaction.BeginTransaction("AddIssueTransaction");
					if (retVal.IsSuccess)
					{
						IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
						issueTransaction.WorkOrder.WorkOrderNumber = wo.WorkOrderNumber;

						// Collections must be processed with the issue, or the issue lines are not
						// posted.
						issueTransaction.ProcessCollectionsRecursively = true; //Needed by Issue Transaction 
						retVal += issueTransaction.AddIssue(false);

						if (retVal.IsSuccess)
						{
							retVal += issueTransaction.CommitTransaction("AddIssueTransaction");
						}
						else
						{
							retVal += issueTransaction.RollBackTransaction("AddIssueTransaction");

                            // The rollback comes first. Each code listed below then replaces the
                            // combined result with the message box result and clears valid. The
                            // caller then sees the problem as handled, not as a failure, and adds
                            // no cost.
                            if (retVal.Code == 67893)
                            {
                                //you need to rollback otherwise it will lock the part/stockline
                                //you want to stop processing not just pop up an error because even if you do the issue works
                                string isMessage = "NotEnoughQty";
                                LoadLocalString(ref isMessage, isMessage);
                                retVal = OpenMessageBox(isMessage);
                                valid = false;
                            }
                            if (retVal.Code == 1254996)
                            {
                                string isMessage = "QuantitiesNotMatch";
                                LoadLocalString(ref isMessage, isMessage);
                                retVal = OpenMessageBox(isMessage);
                                valid = false;
                            }
                            if (retVal.Code == 1254994)
                            {
                                string isMessage = "TrackedPartsRequired";
                                LoadLocalString(ref isMessage, isMessage);
                                retVal = OpenMessageBox(isMessage);
                                valid = false;
                            }
                            if (retVal.Code == 1254990)
                            {
                                // For this code the text from the result itself is shown, with no
                                // local string.
                                retVal = OpenMessageBox(retVal.Description);
                                valid = false;
                            }
                            if (retVal.Code == 1256999)
                            {
                                string isMessage = "NoUnitCost";
                                LoadLocalString(ref isMessage, isMessage);
                                retVal = OpenMessageBox(isMessage);
                                valid = false;
                            }
                        }
                    }
                }
                else if (directShipment == true)
                {
                    // The receipt is a new component that copies its part, quantity, people, time,
                    // location, cost and comments from the issue.
                    oReceipt = (IReceiptTransaction)NewComponent("Welririx.Inventory.ReceiptTransaction");

                    //Copy info from Issue to Receipt
                    oReceipt.StockArea = issueTransaction.StockArea;
					oReceipt.Part = issueTransaction.Part;
					oReceipt.Quantity = issueTransaction.Quantity;
					oReceipt.TransactionBy = issueTransaction.TransactionBy;
					oReceipt.TransactionDateTime = issueTransaction.TransactionDateTime;
					oReceipt.TransactionLocation = issueTransaction.TransactionLocation;

                    // Budget keys are copied as key values from the labor cost, not as references.
                    oReceipt.SourceBudgetKey.BudgetNumberKey = laborCost.SourceBudgetKey.BudgetNumberKey;
                    oReceipt.DestinationBudgetKey.BudgetNumberKey = laborCost.DestinationBudgetKey.BudgetNumberKey;

                    oReceipt.UnitCost = issueTransaction.UnitCost;
					oReceipt.Comments = issueTransaction.Comments;

                    oReceipt.BeginTransaction("SaveReceiptTrans");
                    oReceipt.ProcessCollectionsRecursively = true;

                    // The issue is recorded against the receipt only if the receipt posted. The
                    // receipt transaction is committed only when both succeed.
                    retVal += oReceipt.AddDirectShipment();

                    if (retVal.IsSuccess)
                    {
                        IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
                        issueTransaction.WorkOrder.WorkOrderNumber = wo.WorkOrderNumber;

                        issueTransaction.ProcessCollectionsRecursively = true; //Needed by Issue Transaction 
                        issueTransaction.ReceiptTransactionNumber.TransactionNumber = oReceipt.TransactionNumber;

                        if (oReceipt.NumberReceived != 0)
                        {
                            // Scales the issue's unit cost by the quantity received. For example,
                            // a unit cost of 10 with quantity 4 and 2 received gives 10 * 4 / 2 =
                            // 20. It is skipped when nothing was received, because decimal
                            // division by zero throws.
                            issueTransaction.UnitCost = oReceipt.UnitCost * (decimal)oReceipt.Quantity / (decimal)oReceipt.NumberReceived;
                        }

                        retVal += issueTransaction.AddDirectShipment(oReceipt.TransactionNumber);

                        if (retVal.IsSuccess)
                        {
                            retVal += oReceipt.CommitTransaction("SaveReceiptTrans");
                        }
                        else
                        {
                            retVal += oReceipt.RollBackTransaction("SaveReceiptTrans");
                        }
                    }
                    else
                    {
                        retVal += oReceipt.RollBackTransaction("SaveReceiptTrans");
                    }
                }
            }

            return retVal;
        }
        #endregion

        #region Remove Material Usage
        /// <summary>
        /// called from a listener, when a row in the matusage grid is deleted, use the mat cost's transactionnumber.
        /// This method will load the transaction in the mat usage grid and call the return from issue transaction form.
        /// </summary>
        /// <returns></returns>
        public Result DeleteMaterialUsageAutoRecord()
        {
            Result retVal = Result.Success;

            GridState gs = null;
            string gridMatUsages = GetDecoratedName("gridMaterialsUsage");

            if (gridMatUsages != null)
            {
                gs = (GridState)GetControlValue(gridMatUsages);

                if (gs != null && gs.DeletedKeys.Count > 0)
                {
                    // Only the first deleted key is handled. Any other deleted rows in the same
                    // postback are ignored.
                    int matCostKey = Converter.CastToInt(gs.DeletedKeys[0]);

                    //This handles only the Auto Record cost method.  IssueTransaction number is not available for either the Check Isssue or No checks methods
                    IMaterialCost materialCost = (IMaterialCost)NewComponent("Welririx.WorkManagement.MaterialCost");
                    materialCost.CostKey = matCostKey;
                    // The cost is loaded again by key, so the transactions screen gets the stored
                    // row and not the grid's copy.
                    retVal += materialCost.LoadByKey();

                    if (retVal.IsSuccess)
                    {
                        retVal += CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet",
                            new EventDelegate(OnSaveReturnFromIssueForm),
                            materialCost,
                            ((Context)VContext).InstanceId);
                    }
                }
            }

            return retVal;
        }

        public Result OnSaveReturnFromIssueForm(params object[] objs)
        {
            Result retVal = Result.Success;

            // The state value is unboxed straight to bool, so it must be set before this callback
            // runs.
            bool standardsUsageGrid = (bool)GetStateValue("InStandardsUsageGrid");

            if (standardsUsageGrid)
            {
                IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
                // In the standards grid, the whole work order is reloaded before its usage grid is
                // rebuilt.
                retVal += wo.LoadByKey();

                if (retVal.IsSuccess)
                {
                    LoadCurrentUsagesGrid();
                }
            }
            else
            {
                retVal += ReloadMaterialsUsageGrid();
            }

            return retVal;
        }
        #endregion

        #region Remove Material Usage from Check Issues method

        /// <summary>
        /// Called every time the subtract button is clicked.
        /// With the Check Issues costing method, parts cannot be taken out of the grid.
        /// If the user has certain access rights to return from issue transaction, the issue transaction screen is loaded
        /// otherwise don't remove anything and notify the client that the parts must be returned.
        /// </summary>
        /// <returns></returns>
        public Result DeleteMaterialUsageCheckIssues()
        {
            Result retVal = Result.Success;

            GridState gs = null;
            string gridMatUsages = GetDecoratedName("gridMaterialsUsage");

            if (gridMatUsages != null)
            {
                gs = (GridState)GetControlValue(gridMatUsages);

                if (gs != null && gs.DeletedKeys.Count > 0)
                {
                    //check if the user has your access id
                    if (CurrentUser.HasAccess(ReturnFromIssTranAccessID))
                    {
                        int matCostKey = Converter.CastToInt(gs.DeletedKeys[0]);

                        //This handles only the Auto Record cost method.  IssueTransaction number is not available for either the Check Isssue or No checks methods
                        IMaterialCost materialCost = (IMaterialCost)NewComponent("Welririx.WorkManagement.MaterialCost");
                        materialCost.CostKey = matCostKey;
                        retVal += materialCost.LoadByKey();

                        if (retVal.IsSuccess)
                        {
                            //NOTE MATERIAL COST IS THE OLD VALUE NEEDED TO RETURN BACK TO
                            //PUT INFO INTO STATE VALUE
                            SaveStateValue("SelectToBeDeletedMatCost", materialCost);

                            //process the response
                            string message = "ReturnParts";
                            LoadLocalString(ref message, message);

                            retVal += OpenMessageBox(
                            message,
                            CmdShowMessageBox.MessageBoxType.Question,
                            new EventDelegate(OnCheckIssuesReturnPartsConfirmationClose),
                                CmdShowMessageBox.MessageBoxButton.Yes | CmdShowMessageBox.MessageBoxButton.No);
                        }
                    }
                    else
                    {
                        string message = "PartsMustBeReturned";
                        LoadLocalString(ref message, message);

                        retVal += OpenMessageBox(message);

                        retVal += ReloadMaterialsUsageGrid();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Load the issue transaction (cost cannot be directly deleted with the Check Issues method.
        /// </summary>
        /// <param name="p_ButtonPressed"></param>
        /// <returns></returns>
        public Result OnCheckIssuesReturnPartsConfirmationClose(params object[] p_ButtonPressed)
        {
            Result retVal = Result.Success;

            if (p_ButtonPressed != null)
            {
                // The first element is the button result. Only a value that converts to true opens
                // the return screen.
                bool ok = Converter.StringToBoolean(Converter.CastToString(p_ButtonPressed[0]));

                if (ok)
                {
                    IMaterialCost materialCost = (IMaterialCost)GetStateValue("SelectToBeDeletedMatCost");

                    retVal += CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet",
                        (new EventDelegate(OnSaveReturnFromIssueForm)),
                        materialCost,
                        ((Context)VContext).InstanceId);
                    //represents that the user wishes to return the parts,
                }

                // The state value is cleared whether the answer was yes or no, and the grid is
                // reloaded either way. The row therefore stays until a return actually changes it.
                ClearStateValue("SelectToBeDeletedMatCost");

                retVal += ReloadMaterialsUsageGrid();
            }

            return retVal;
        }
        #endregion

    }
}
