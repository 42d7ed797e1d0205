/*
 * Builds a to-do grid listing the current user's work orders and lets the user drill from a row
 * into the work order or its asset. InitializeToDoListGrid first defines the columns, then
 * ReturnDataTable loads the rows, and the grid is filled only if both steps succeed. The grid
 * columns and the query must name the same WorkOrder bind paths, because the returned table is
 * bound to the columns by those paths. A hidden asset-key column carries the key that
 * ZoomToDoListGrid reads when a user zooms from the asset ID column.
 */
using System;
using System.Collections.Specialized;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Welririx.Value;
using Welririx.Core.Metadata;
using Welririx.Core.Query;
using Welririx.Property;
using Welririx.Resources;
using Welririx.AssetManagement;
using Unit = System.Web.UI.WebControls.Unit;


namespace Welririx.WorkManagement
{
    /// <summary>
    /// Serves as both a visual applet and an IToDoList provider; only grid setup, loading and asset
    /// zoom do any work.
    /// </summary>
    public class WorkOrderToDoListApplet : Welririx.UI.Web.VisualApplet, IToDoList
    {
		/// <summary>
		/// Entry point that rebuilds the passed grid from scratch for the given user. The parameter
		/// dictionary is not read.
		/// </summary>
		public Result InitializeToDoListGrid(Grid oGrid, IAccessUser oUser, StringDictionary oParameters)
		{
			Result result = Result.Success;

			Grid oGrid1 = oGrid;
			// Clearing first keeps columns from being added twice if the same grid is initialized
			// again.
			oGrid1.Columns.Clear();
			oGrid1.UseBindForId = true;

			result = this.SetupGridColumns(oGrid1);

			DataTablePager oDataTable=null;

			// Rows are filtered on this employee ID, so each user sees only work orders assigned
			// to them.
			string sEmployeeID = oUser.Employee.EmployeeID;

			// The += merges the column-setup result with the load result, so a failure in either
			// step makes the combined result fail.
			result += this.ReturnDataTable(sEmployeeID, out oDataTable);

			// On failure the grid keeps its columns but gets no rows, and the failed result is
			// returned to the caller.
			if(result.IsSuccess)
			{
				oGrid1.AddData(oDataTable);
			}

			return result;
		}


		public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters)
		{
			Result result = Result.Success;
			return result;
		}


		public Result InitView()
		{
			return Result.Success;
		}


		public Result OnValidate()
		{
			return Result.Success;
		}


		public Result PopulateToDoListActionCommands(MenuCommandCollection oCommands)
		{
			return Result.Success;
		}


		/// <summary>
		/// Every column follows the same pattern: a localized header, a grid ID, a WorkOrder bind
		/// path, a 100-pixel width unless set otherwise, and the WorkOrder moniker. The order in
		/// which columns are added here sets their order in the grid.
		/// </summary>
		private Result SetupGridColumns(Grid myGrid)
		{
			Result result = Result.Success;
			GridColumn oColumn;
			string sHeader;

			sHeader = "WorkOrderNum";
			// The literal header is passed by ref as both key and target, so the localized text
			// can replace it in place.
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcWorkOrderNum", sHeader, "WorkOrder.WorkOrderNumber");

			oColumn.Width = Unit.Pixel(100);
			oColumn.DataType = DataType.Integer;
			// Zooming on the work order number uses this column's own value and opens the work
			// order viewer applet.
			oColumn.ZoomColumn = "gcWorkOrderNum";
			oColumn.DecimalPlaces = 0;
			oColumn.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Milestone";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcMilestone", sHeader, "WorkOrder.Milestone.Code");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Activity";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcActivity", sHeader, "WorkOrder.Activity.ActivityCode");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "AssetType";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcAsset", sHeader, "WorkOrder.AssetType.Description");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "AssetFrom";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcFrom", sHeader, "WorkOrder.Asset.UnitIDType.Description");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "AssetID";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcFromID", sHeader, "WorkOrder.Asset.ID");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			oColumn.Zoom = "Welririx.AssetManagement.AssetInfoViewerApplet";
			// Zooming on the asset ID goes through the ZoomToDoListGrid method rather than
			// straight to the applet, keyed by the hidden gcAssetKey column.
			oColumn.ZoomRule = "ZoomToDoListGrid";
			oColumn.ZoomColumn = "gcAssetKey";
			myGrid.Columns.Add(oColumn);

			sHeader = "AssetTo";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcTo", sHeader, "WorkOrder.Asset.UnitID2Type.Description");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "AssetToID";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcToID", sHeader, "WorkOrder.Asset.ID2");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "ParallelLine";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcParLineNo", sHeader, "WorkOrder.Asset.ParallelLineNumber");
			// The parallel line column is narrower, 25 pixels instead of 100.
			oColumn.Width = Unit.Pixel(25);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Initiated";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcInitiated", sHeader, "WorkOrder.InitiatedDateTime");
			oColumn.Width = Unit.Pixel(100);
			// The four date columns are typed DateTime so they are displayed as dates rather than
			// raw text.
			oColumn.DataType = DataType.DateTime;
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Scheduled";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcScheduled", sHeader, "WorkOrder.ScheduledDateTime");
			oColumn.Width = Unit.Pixel(100);
			oColumn.DataType = DataType.DateTime;
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Started";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcStarted", sHeader, "WorkOrder.StartDateTime");
			oColumn.Width = Unit.Pixel(100);
			oColumn.DataType = DataType.DateTime;
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Due";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcDue", sHeader, "WorkOrder.DueDateTime");
			oColumn.Width = Unit.Pixel(100);
			oColumn.DataType = DataType.DateTime;
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Maintenance";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcMaintType", sHeader, "WorkOrder.MaintenanceType.Code");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Priority";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcPriority", sHeader, "WorkOrder.Priority.Code");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Problem";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcProblem", sHeader, "WorkOrder.Problem.Code");
			oColumn.Width = Unit.Pixel(100);
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			sHeader = "Address";
			this.LoadLocalString(ref sHeader, sHeader);
			oColumn = new GridColumn("gcAddress", sHeader, "WorkOrder.Address");
			// The address has no single bind path; the address-columns applet renders it in
			// compact mode from the address fields that ReturnDataTable adds.
			oColumn.SourceMoniker = "Welririx.Property.AddressColumnsApplet";
			oColumn.SourceMode = "Compact";
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			myGrid.Columns.Add(oColumn);

			// This column is always hidden but still bound, so each row carries the asset key that
			// the asset zoom needs.
			oColumn = new GridColumn("gcAssetKey", "AssetKey", "WorkOrder.Asset.AssetKey");//hidden...
			oColumn.DataType = DataType.Integer;
			oColumn.Moniker = "Welririx.WorkManagement.WorkOrder";
			oColumn.HideAlways = true;
			myGrid.Columns.Add(oColumn);

			// Rows are keyed by work order number, which is the value ZoomToDoListGrid receives as
			// selectedKey.
			myGrid.KeyColumn = "gcWorkOrderNum";

			return result;
		}

		/// <summary>
		/// Zoom rule named by the gcFromID column. The dummy argument is not read.
		/// </summary>
		public virtual Result ZoomToDoListGrid(string gridID, GridState gridState, object selectedKey, string lastZoomColumn, IAccessUser user, object dummy)
		{
			Result result = Result.Success;
			object oState = null;
			// Cells are read by bind path, not by column ID. If no selected row has a matching
			// work order number, oState stays null and the applet is still opened with null.
			foreach (GridState.GridRow tmpRow in gridState.SelectedRows)
			{
				if (tmpRow.Cells["WorkOrder.WorkOrderNumber"].Value.Equals(selectedKey))
				{
					oState = tmpRow.Cells["WorkOrder.Asset.AssetKey"].Value;
					break;
				}
			}

			string sApplet = "Welririx.AssetManagement.AssetInfoViewerApplet";
			// The asset key found in the hidden column is passed as the first argument to the
			// asset viewer.
			result = this.OpenApplet(sApplet, new object[] { oState, true });

			return result;
		}


		/// <summary>
		/// Builds the query for the to-do rows and returns them as one flat table through dt. dt
		/// stays null unless every step succeeds.
		/// </summary>
		private Result ReturnDataTable(string sEmployeeID, out DataTablePager dt)
		{
			Result result = Result.Success;

			dt = null;
			try
			{
				// Create SearchParams that include all the required columns
				DBOperativeCollection oSearchParams = new DBOperativeCollection();
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.WorkOrderNumber"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Milestone.Code"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Activity.ActivityCode"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.AssetType.Description"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.UnitIDType.Description"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.ID"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.UnitID2Type.Description"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.ID2"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.ParallelLineNumber"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.StartDateTime"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.MaintenanceType.Code"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Priority.Code"));
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Problem.Code"));
				// The asset key is selected so the hidden gcAssetKey column has a value to bind.
				oSearchParams.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.AssetKey"));

				IAddress oAddress = (IAddress) Welririx.Core.ServerApplication.NewComponent("Welririx.Property.Address", null, CurrentUser);

				// The address component appends its own address columns to oSearchParams, so the
				// grid's address column has fields to render.
				result = oAddress.GetSearchParams("WorkManagement", "WorkOrder.Address", oSearchParams, null, null, false, false);
				
				DBOperativeCollection oWhere = new DBOperativeCollection();
				
				// Three filters: the order is assigned to this employee, it is not flagged
				// completed with "Y", and it is not cancelled.
				oWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.AssignedTo", ComparisonOperator.Equal, sEmployeeID));
				oWhere.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NotEqual, "Y"));

				oWhere.Add<IWorkOrder>(x => x.CancelWorkOrder == false);

				DataSource dsView = new DataSource();

				if (dsView != null)
				{
					SchemaLoader loader = 
						Welririx.Core.ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());

					CDBSchema oSch = null;
					// The schema starts from the asset table and is widened one related table at a
					// time, covering each table the selected paths reach.
					result = loader.GenerateSchemaByCommonID("WorkManagement", "WorkOrder.Asset", ref oSch);

					// Each step runs only if the step before it succeeded. For example, a failure
					// adding UnitIDType skips every later table, leaves dt null and returns that
					// failure.
					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.Asset.UnitIDType", ref oSch);
					}

					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.Asset.UnitID2Type", ref oSch);
					}
					
					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.AssetType", ref oSch);
					}

					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.Milestone", ref oSch);
					}
					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.Activity", ref oSch);
					}
					if (result.IsSuccess)
					{
						// Address tables are added by the address component, matching the address
						// columns it added to the search parameters.
						result = oAddress.AddTablesToSchema(loader, "WorkManagement", "WorkOrder.Address", ref oSch);
					}
					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.MaintenanceType", ref oSch);
					}
					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.Problem", ref oSch);
					}
					if (result.IsSuccess)
					{
						result = loader.AddToSchemaByCommonID("WorkManagement", "WorkOrder.Priority", ref oSch);
					}
					if (result.IsSuccess)
					{
						result = dsView.Init(oSch, CurrentUser.GetProvider());

						if (result.IsSuccess)
						{
							DataSetPager oPager = null;
							// The selected columns and where filters are run against the assembled
							// schema with no ordering argument. The result is flattened into one
							// table.
							result = dsView.Select_AsSingleTable(oSearchParams, oWhere, null, ref oPager);

							if (result.IsSuccess)
							{
								// Only the first table of the pager is returned.
								dt = oPager.Tables[0];
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// An exception is shown to the user in an error box and is not rethrown. The
				// method then returns whatever result was last assigned, and dt may still be null.
				this.OpenErrorBox(e);
			}

			return result;
		}
    }
}
