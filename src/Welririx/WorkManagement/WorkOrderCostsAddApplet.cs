namespace Welririx.WorkManagement
{
	using System;
	using System.Data;
	using System.Web;

	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.Core.Business;
	using Welririx.Core.ConfigurationNew;
	using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web.Controls;
	using Welririx.Common;
	using Welririx.Resources;

	using Welririx.ResourcesManager;

	using Welririx.Inventory;
	using Welririx.ResourcesManager.Scheduling;

	/// <summary>
	/// Description of WorkOrderCostsAddApplet.
	/// </summary>
	public partial class WorkOrderCostsAddApplet : VisualApplet
	{
		/// <summary>
		/// Access IDs used for creating an issue transaction and for returning from one.
		/// </summary>
		protected const int	CreateIssTranAccessID		= 6971;
		protected const int	ReturnFromIssTranAccessID	= 6978;

		protected const string CostTransactionName = "AddWOCost";

		private bool m_bCostNewScheduleOnly;
		private bool m_bCostNewEstimateOnly;
		private bool m_bUseAllRecords;
		private bool m_bSetVehicleFieldsAfterAssetInlinePopup;

		/// <summary>
		/// Gets the configuration file used by this visual applet.
		/// </summary>
		protected override string MenuConfigFile
		{
			get { return "Costing.config"; }
		}

		/// <summary>
		/// Session key used to remember which field opened a popup.
		/// </summary>
		protected string SessionPopupSource
		{
			// Keyed by the context instance ID so each applet instance keeps its own popup source
			// in session.
			get { return ((Welririx.Core.Context)VContext).InstanceId + "_SOURCE"; }
		}

		/// <summary>
		/// Constructor - Instantiate an instance of WorkOrderCostsAddApplet.
		/// </summary>
		public WorkOrderCostsAddApplet()
		{
		}

		/// <summary>
		/// Sets the Page to display when this applet starts.
		/// Uses any provided workorder object as a parameter to be used when viewing this Applet.
		/// Will add the given workorder into the CompList.
		/// </summary>	
		/// <param name="bNewWindow">UNDOCUMENTED</param>
		/// <param name="wo">Work Order to processing costs against.</param>
		/// <returns>Result of OpenPane or SetViewPage
		/// <para>Success</para>
		/// <para>Failure</para></returns>
		public Result InitView(bool bNewWindow, object wo)
		{
			Result res = Result.Success;

			// An IWorkOrder is loaded only if not already loaded. An int is treated as a work
			// order number. Any other value adds no work order.
			if (wo is IWorkOrder)
			{
				if (!((IWorkOrder)wo).IsLoaded)
				{
					((IWorkOrder)wo).LoadByKey();
				}
				// First time we've got the work order so put it in the comp-list
				CompList.Add((IWorkOrder)wo, "WorkOrder");
			}
			else
			{
				if (wo is int)
				{
					IWorkOrder testWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
					testWO.WorkOrderNumber = (int)wo;
					testWO.LoadByKey();
					CompList.Add(testWO, "WorkOrder");
				}
			}

			// A new window opens at 800 by 756. Otherwise the page replaces the current view.
			if (bNewWindow)
			{
				res = OpenWindow(PagePath + PAGEURL, 800, 756);
			}
			else
			{
				// Load the page into the current window.  If this is not quailified, visual applets
				// assume the page to be in their own directory.
				res = SetViewPage(PagePath + PAGEURL);
			}
			return res;
		} // end InitView

		/// <summary>
		/// Initialise the costing screen.
		/// </summary>
		/// <param name="iWorkOrderNumber">Work Order number to price against.</param>
		/// <param name="bCostNewSchedule">Loaded to cost the new schedules associated with this workorder</param>
		/// <returns> Result.Success </returns>
		public Result InitView(int iWorkOrderNumber, bool bCostNewSchedule)
		{
			Result res = Result.Success;

			// Only work order numbers above 1 are loaded. Otherwise no "WorkOrder" component is
			// added, and later look-ups by that ID find nothing from this call.
			if (iWorkOrderNumber > 1)
			{
				IWorkOrder testWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
				testWO.WorkOrderNumber = iWorkOrderNumber;
				res += testWO.LoadByKey();

				CompList.Add(testWO, "WorkOrder");
			}

			// Exactly one of the two mode flags is set. InitialLoad uses them to skip the usual
			// cost type and activity set-up.
			if (bCostNewSchedule)
			{
				res += OpenWindow(PagePath +"/CostNewSchedules_ResMan.aspx", 800, 636);
				m_bCostNewScheduleOnly = true;
			}
			else
			{
				// This assignment replaces any result from loading the work order, so a load
				// failure is not returned on this branch.
				res = OpenWindow(PagePath + PAGEURL, 800, 636);
				m_bCostNewEstimateOnly = true;
			}

			return res;
		} // end InitView replacement method

		/// <summary>
		/// Initializes the view on the page. The Engine sets the default page if none is currently set.
		/// </summary>
		/// <returns>Success or an Error Code Result.</returns>
		public override Result InitView()
		{
			Result res = Result.Success;
			res = SetViewPage(PagePath + PAGEURL);

			return res;

		}


		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			try
			{
				res = base.SetDefaultValues();
				if (res.IsSuccess)
				{
					// Cleared first so a repeated default pass starts from fresh components
					// instead of keeping earlier cost records under the same IDs.
					res = CompList.Clear();
					if (res.IsSuccess)
					{
						// Written before the configuration is read so a value exists even when the
						// ResourceUsage config or its work order section is absent. A configured
						// type overwrites it below.
						SaveStateValue("CostingMethod", "No Checks");

						SaveStateValue("SelectToBeDeletedMatCost", null);

						SaveStateValue("CheckIssuesIssueTransaction", null);

						SaveStateValue("CheckIssuesIssueTransactionQuantity", 0);

						SaveStateValue("InStandardsUsageGrid", false);

						ILaborCost newLabor = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");
						CompList.Add(newLabor, "LaborCost");

						IVehicleCost newVehicle = (IVehicleCost)NewComponent("Welririx.WorkManagement.VehicleCost");
						CompList.Add(newVehicle, "VehicleCost");

						IPlantEquipmentCost newPlantEquipment = (IPlantEquipmentCost)NewComponent("Welririx.WorkManagement.PlantEquipmentCost");
						CompList.Add(newPlantEquipment, "PlantEquipmentCost");

						IFleetEquipmentCost newFleetEquipment = (IFleetEquipmentCost)NewComponent("Welririx.WorkManagement.FleetEquipmentCost");
						CompList.Add(newFleetEquipment, "FleetEquipmentCost");

						IContractorCost newContractor = (IContractorCost)NewComponent("Welririx.WorkManagement.ContractorCost");
						CompList.Add(newContractor, "ContractorCost");

						IToolCost newTool = (IToolCost)NewComponent("Welririx.WorkManagement.ToolCost");
						CompList.Add(newTool, "ToolCost");

						IExtraItemCost newExtra = (IExtraItemCost)NewComponent("Welririx.WorkManagement.ExtraItemCost");
						CompList.Add(newExtra, "ExtraItemCost");

						IMaterialCost newMaterial = (IMaterialCost)NewComponent("Welririx.WorkManagement.MaterialCost");
						CompList.Add(newMaterial, "MaterialsCost");

						IIssueTransaction newIssueTransaction = (IIssueTransaction)NewComponent("Welririx.Inventory.IssueTransaction");
						CompList.Add(newIssueTransaction, "IssueTransaction");

						// Two extra labour cost components are held under separate IDs from the
						// "LaborCost" entry. The second starts dated today.
						ILaborCost newLabor2 = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");
						CompList.Add(newLabor2, "persist");

						ILaborCost newLabor3 = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");
						CompList.Add(newLabor3, "persist2");

						newLabor3.ChargeDateTime = DateTime.Today;

						IUsageGroupTypeCollection usageGroupTypeColl = (IUsageGroupTypeCollection)NewComponent("Welririx.ResourcesManager.Scheduling.UsageGroupTypeCollection");
						DBOperativeCollection filters = new DBOperativeCollection();

						//Not Null - not expired
						DBOperativeCollection filterCollection = new DBOperativeCollection();
						// The first group keeps usage group types with no effective date or one on
						// or before today. A type effective today is included.
						filterCollection.Add<IUsageGroupType>(x => x.EffectiveDate == null);
						filterCollection.Add<IUsageGroupType>(x => x.EffectiveDate <= ServerApplication.GetDateToday());
						// Each pair is wrapped in its own nested collection so its null test and
						// date test are combined together as one unit before the two groups are
						// joined.
						filters.Add(new IDOpNestCollection(filterCollection, Concatinator.Or, Concatinator.And));

						//Not-Null - expired
						DBOperativeCollection filterCollection2 = new DBOperativeCollection();
						// The second group keeps types with no expiry or one strictly after today.
						// A type expiring today is already excluded, while one expiring tomorrow
						// is still loaded.
						filterCollection2.Add<IUsageGroupType>(x => x.ExpireDate == null);
						filterCollection2.Add<IUsageGroupType>(x => x.ExpireDate > ServerApplication.GetDateToday());
						filters.Add(new IDOpNestCollection(filterCollection2, Concatinator.Or, Concatinator.And));

						usageGroupTypeColl.Load(filters);
						CompList.Add(usageGroupTypeColl, "UsageGroups");

						//Load the default Costing Method for work orders
						ResourceUsageConfig config = (ResourceUsageConfig)ServerApplication.ConfigContext.GetConfig("ResourceUsage");
						if (config != null)
						{
							SectionConfigElement workOrder = config.Config.GetSectionWorkOrder();
							if (workOrder != null)
							{
								string costingMethod = workOrder.CostingMethod.Type;
								// An empty or null configured type falls back to the same "No
								// Checks" default, never to an empty string.
								if (costingMethod == null || costingMethod == "")
								{
									costingMethod = "No Checks";
								}
								SaveStateValue("CostingMethod", costingMethod);
							}
						}
					}
		
				}
			}
			catch(Exception e)
			{
				res = new Result(this, ResultCode.APPLET_DEFAULTS_FAIL, ResultSeverity.ERROR_LOCAL, "There was an error while setting the Default Values on this page", e);
	
			}

			return res;
		} // end SetDefaultValues




		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			res = base.InitialLoad();

			//If we have entered to cost new schedules only - then bypass the details tab
			if (m_bCostNewScheduleOnly || m_bCostNewEstimateOnly)
			{
				if(m_bCostNewEstimateOnly)
				{
					res += SwapDetailsPage("Estimates");
					res += LoadCurrentUsagesGrid();
				}
				else
				{
					//Auto select the Schedule gridview - so they don't need to scroll and click it
					res += RuleSelectSchedules();
				}
				res += LoadCurrentUsagesGrid();
			}
			else
			{
				// The cost type list and default activity are set up only if the base load
				// succeeded. A failed list fill also skips the default activity.
				if (res.IsSuccess)
				{
					DropDownBox dropDownBoxCostType = (DropDownBox)FindControl("DropDownBoxCostType");
					if (dropDownBoxCostType != null)
					{
						res = this.AddDropdownItems(dropDownBoxCostType);
					}

					if (res.IsSuccess)
					{
						//Default Activity at the start of this screen
						res += this.SetDefaultActivity();
					}
	
					LoadCurrentUsagesGrid();
				}
			}
			return res;
		}


		/// <summary>
		/// Retrieve session State Settings.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			// These unboxing casts need every key to hold a bool already. SaveStateSettings writes
			// all four, so state must have been saved once before it is read back.
			m_bCostNewScheduleOnly		    = (bool)GetStateValue("m_bCostNewScheduleOnly");
			m_bCostNewEstimateOnly          = (bool)GetStateValue("m_bCostNewEstimateOnly");
			m_bUseAllRecords				= (bool)GetStateValue("m_bUseAllRecords");
			m_bSetVehicleFieldsAfterAssetInlinePopup       = (bool)GetStateValue("m_bSetVehicleFieldsAfterAssetInlinePopup");
			return base.RetrieveStateSettings();
		} // end of RetrieveStateSettings


		/// <summary>
		/// Save session State Settings.
		/// </summary>
		protected override void SaveStateSettings()
		{
			SaveStateValue("m_bCostNewScheduleOnly",	        m_bCostNewScheduleOnly);
			SaveStateValue("m_bCostNewEstimateOnly",	        m_bCostNewEstimateOnly);
			SaveStateValue("m_bUseAllRecords",					m_bUseAllRecords);
			SaveStateValue("m_bSetVehicleFieldsAfterAssetInlinePopup",		m_bSetVehicleFieldsAfterAssetInlinePopup);

			base.SaveStateSettings();

		} // end of SaveStateSettings

		/// <summary>
		/// Clean up all saved state variables
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// Clears the keys written in SetDefaultValues and SaveStateSettings, plus other keys
			// this applet uses, so a later instance does not read stale values.
			base.CleanUpStateSettings ();

			ClearStateValue("CostingMethod");
			ClearStateValue("SelectToBeDeletedMatCost");
			ClearStateValue("CheckIssuesIssueTransaction");
			ClearStateValue("CheckIssuesIssueTransactionQuantity");
			ClearStateValue("InStandardsUsageGrid");
			ClearStateValue("m_bCostNewScheduleOnly");
			ClearStateValue("m_bCostNewEstimateOnly");

			ClearStateValue("DateChargeTo");
			ClearStateValue("TimeCharge");
			ClearStateValue("SV_SourceId");
			ClearStateValue("SV_CostComponent");
			ClearStateValue("m_bUseAllRecords");
			ClearStateValue("BudgetControlID");
			ClearStateValue("m_bSetVehicleFieldsAfterAssetInlinePopup");

		} // end of CleanUpStateSettings


		/// <summary>
		/// Load all records from all the cost tables related to the workorder.
		/// </summary>
		/// <returns></returns>
		public Result LoadCurrentUsagesGrid()
		{
			Result resSuccess = Result.Success;

			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");

			Boolean usedGridState = false;
			string gridStateName = GetDecoratedName("gridResourceUsage");
			// Prefers the posted grid state, decorated with this applet's name. The Grid control
			// is looked up only when no grid state was used.
			if(gridStateName != null && gridStateName.Length > 0)
			{
				object controlGridState = GetControlValue(gridStateName);
				if(controlGridState != null && controlGridState is 	GridState)
				{
					if(workOrder != null)
					{
						// first summarise and load the datatable from the database
						DataSet summaryDataSet;
						// CostingMethod is always written in SetDefaultValues, as "No Checks" or
						// the configured type, so ToString is called on a stored value here.
						string costingMethod = GetStateValue("CostingMethod").ToString();
						resSuccess = workOrder.SummarizeWorkManagementCosts(out summaryDataSet, costingMethod);
                        // Only the first table of the summary is shown. A null data set or one
                        // with no tables leaves the grid unchanged.
                        if (controlGridState != null && resSuccess.IsSuccess && summaryDataSet != null && summaryDataSet.Tables.Count > 0)
						{
							resSuccess = ((GridState)controlGridState).AddData(summaryDataSet.Tables[0], false);
						}
						// Set once the grid state exists and a work order is present, even if
						// summarising failed. This stops the Grid control path below from running
						// a second summary.
						usedGridState = true;
					}
				}
			}
			if(!usedGridState)
			{
				Grid workOrderGrid = (Grid)FindControl("gridResourceUsage");
			
				if(workOrderGrid != null && workOrder != null)
				{
					// first summarise and load the datatable from the database
					DataSet summaryDataSet;
					string costingMethod = GetStateValue("CostingMethod").ToString();
					resSuccess = workOrder.SummarizeWorkManagementCosts(out summaryDataSet, costingMethod);
					if (workOrderGrid != null && resSuccess.IsSuccess && summaryDataSet != null && summaryDataSet.Tables.Count > 0)
					{
						resSuccess = workOrderGrid.AddData(summaryDataSet.Tables[0], false);
					}
				}
			}
			return resSuccess;
		}

		/// <summary>
		/// Create a new datatable and add the needed columns.
		/// Search for the work order and cycle through all the Material Costs related to it.
		/// Populate the datatable with the related material cost details.
		/// Add the datatable to the materials usage grid.
		/// </summary>
		/// <returns></returns>
		public Result LoadAutoRecordGrid()
		{
			Result resSuccess = Result.Success;

			DataSet pMaterialsUsageDataSet = new DataSet();
			pMaterialsUsageDataSet.Tables.Add();
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcCostKey",			System.Type.GetType("System.Int32"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcTask",				System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcStockArea",			System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcLocation",			System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcPart",				System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcQuantityUsed",		System.Type.GetType("System.Double"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcUOM",				System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcRate",				System.Type.GetType("System.Decimal"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcChargeFrom",		System.Type.GetType("System.DateTime"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcSourceBudgetNum",	System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcDestBudgetNum",		System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcComments",			System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcTransactionNum",	System.Type.GetType("System.Int32"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcTotalCost",			System.Type.GetType("System.Decimal"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcActivity",			System.Type.GetType("System.String"));

			DataRow dRow;

			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
			if(workOrder != null)
			{
				// Reloaded each time so the grid reflects material costs saved since the work
				// order was first loaded.
				workOrder.MaterialCosts.Load();

				Boolean isDirectShipment = false;

				foreach(IMaterialCost materialCost in workOrder.MaterialCosts)
				{
					dRow = pMaterialsUsageDataSet.Tables[0].NewRow();

					// A material cost counts as a direct shipment when its shipment transaction
					// number is above 1. Such a row takes its stock area from the shipment and its
					// unit from the part's stock unit, not from stock information.
					if (materialCost.DirectShipmentTransaction.TransactionNumber > 1)
					{
						isDirectShipment = true;
					}
					else
					{
						isDirectShipment = false;
					}

					dRow["gcCostKey"] = materialCost.CostKey;
					dRow["gcTask"] = materialCost.Task.TaskCode;
					dRow["gcPart"] = materialCost.Part.PartNumber;
					dRow["gcQuantityUsed"] = materialCost.QuantityUsed;
					dRow["gcRate"] = materialCost.Rate;
					dRow["gcChargeFrom"] = materialCost.ChargeDateTime;
					dRow["gcSourceBudgetNum"] = materialCost.SourceBudgetKey.Code;
					dRow["gcDestBudgetNum"] = materialCost.DestinationBudgetKey.Code;
					dRow["gcComments"] = materialCost.Comments;
					dRow["gcTransactionNum"] = materialCost.TransactionNumber.TransactionNumber;
					dRow["gcTotalCost"] = materialCost.TotalCost;
					dRow["gcActivity"] = workOrder.Activity.ActivityCode;

					// The flag is reset on every pass above, so one direct shipment does not carry
					// over to later rows.
					if (isDirectShipment)
					{
						dRow["gcStockArea"] = materialCost.DirectShipmentTransaction.StockArea.StockArea;
						dRow["gcLocation"] = "";	//no location for a direct shipment
						dRow["gcUOM"] = materialCost.Part.StockUnitOfMeasure.Code;
					}
					else
					{
						dRow["gcStockArea"] = materialCost.StockInformation.StockArea.StockArea;
						dRow["gcLocation"] = materialCost.StockInformation.StockLocation.LocationName;
						dRow["gcUOM"] = materialCost.StockInformation.IssueUnitOfMeasure.Code;
					}
					pMaterialsUsageDataSet.Tables[0].Rows.Add(dRow);
				}
				{
					Grid gridMaterialsUsage = (Grid)FindControl("gridMaterialsUsage");
					// Falls back to a grid state whose name contains "gridMaterialsUsage" when the
					// control itself is not on the page.
					if(gridMaterialsUsage != null)
	                {
						gridMaterialsUsage.AddData(pMaterialsUsageDataSet.Tables[0], 
							false);
					}
					else
					{
						GridState gridMaterialsUsage2 = (GridState)GetControlValueContaining("gridMaterialsUsage");
						if(gridMaterialsUsage2 != null)
						{
							gridMaterialsUsage2.AddData(pMaterialsUsageDataSet.Tables[0], 
								false);
						}
					}
				}
			}

			return resSuccess;
		}

		/// <summary>
		/// Create a new datatable and add the needed columns.
		/// Search for the work order and cycle through all the Material Costs related to it.
		/// Populate the datatable with the related material cost details.
		/// Add the datatable to the materials usage grid.
		/// </summary>
		/// <returns></returns>
		public Result LoadCheckIssuesGrid()
		{
			Result resSuccess = Result.Success;

			DataSet pMaterialsUsageDataSet = new DataSet();
			pMaterialsUsageDataSet.Tables.Add();
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcCostKey",			System.Type.GetType("System.Int32"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcTask",				System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcStockArea",			System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcLocation",			System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcPart",				System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcQuantityUsed",		System.Type.GetType("System.Double"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcUOM",				System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcRate",				System.Type.GetType("System.Decimal"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcChargeFrom",		System.Type.GetType("System.DateTime"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcSourceBudgetNum",	System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcDestBudgetNum",		System.Type.GetType("System.String"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcComments",			System.Type.GetType("System.String"));
			// This grid has no transaction number column, unlike the auto record grid. Rows here
			// must not set "gcTransactionNum".
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcTotalCost",			System.Type.GetType("System.Decimal"));
			pMaterialsUsageDataSet.Tables[0].Columns.Add("gcActivity",			System.Type.GetType("System.String"));

			DataRow dRow;

			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
			if(workOrder != null)
			{
				workOrder.MaterialCosts.Load();

				Boolean isDirectShipment = false;

				foreach(IMaterialCost materialCost in workOrder.MaterialCosts)
				{
					dRow = pMaterialsUsageDataSet.Tables[0].NewRow();

					if (materialCost.DirectShipmentTransaction.TransactionNumber > 1)
					{
						isDirectShipment = true;
					}
					else
					{
						isDirectShipment = false;
					}

					dRow["gcCostKey"] = materialCost.CostKey;
					dRow["gcTask"] = materialCost.Task.TaskCode;
					dRow["gcPart"] = materialCost.Part.PartNumber;
					dRow["gcQuantityUsed"] = materialCost.QuantityUsed;
					dRow["gcRate"] = materialCost.Rate;
					dRow["gcChargeFrom"] = materialCost.ChargeDateTime;
					dRow["gcSourceBudgetNum"] = materialCost.SourceBudgetKey.Code;
					dRow["gcDestBudgetNum"] = materialCost.DestinationBudgetKey.Code;
					dRow["gcComments"] = materialCost.Comments;
					dRow["gcTotalCost"] = materialCost.TotalCost;
					dRow["gcActivity"] = workOrder.Activity.ActivityCode;

					if (isDirectShipment)
					{
						dRow["gcStockArea"] = materialCost.DirectShipmentTransaction.StockArea.StockArea;
						dRow["gcLocation"] = "";	//no location for a direct shipment
						dRow["gcUOM"] = materialCost.Part.StockUnitOfMeasure.Code;
					}
					else
					{
						dRow["gcStockArea"] = materialCost.StockInformation.StockArea.StockArea;
						dRow["gcLocation"] = materialCost.StockInformation.StockLocation.LocationName;
						dRow["gcUOM"] = materialCost.StockInformation.IssueUnitOfMeasure.Code;
					}
					pMaterialsUsageDataSet.Tables[0].Rows.Add(dRow);
				}
				{
					Grid gridMaterialsUsage = (Grid)FindControl("gridMaterialsUsage");
					if(gridMaterialsUsage != null)
	                {
						gridMaterialsUsage.AddData(pMaterialsUsageDataSet.Tables[0], 
							false);
					}
					else
					{
						GridState gridMaterialsUsage2 = (GridState)GetControlValueContaining("gridMaterialsUsage");
						if(gridMaterialsUsage2 != null)
						{
							gridMaterialsUsage2.AddData(pMaterialsUsageDataSet.Tables[0], 
								false);
						}
					}
				}
			}

			return resSuccess;
		}

		/// <summary>
		/// Calls a child applet that will open the asset look-up for Vehicle and pass in the asset type as a filter
		/// </summary>
		/// <returns></returns>
		public Result EventAssetInlinePopupVeh()
		{
			IDBOperativeCollection filter = new DBOperativeCollection();
			string source = (string)GetControlValue(VContext.SourceID);
			// An asset ID filter is added only when the source field has text. With an empty
			// source the look-up opens unfiltered.
			if (source != null && source.Length > 0)
				filter.Add(new IDOperativeByCommonID("AssetManagement", "Asset.ID", ComparisonOperator.Like, source));
			// The filter, the number, the control path and the "Vehicle" type are passed
			// positionally. Their order must match what the look-up applet expects.
			// OnAssocInlinePopupCloseVeh receives the result when it closes.
			return this.CallChildApplet("Welririx.AssetManagement.AssetControlLookupApplet", 
							new EventDelegate(OnAssocInlinePopupCloseVeh), 
							new object[]{ filter, 37, PagePath + "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx", "Vehicle" });
		}

	} // end class WorkOrderCostsAddApplet
}
