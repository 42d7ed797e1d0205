/*
 * Extends the work order viewer with four features: a range check on a performance indicator that
 * can create a work order or offer to create one, a status-check tab, a linked-work-order tab, and
 * a group cost tab. The tab swap methods fill a tab with its grid control and then reload the
 * collection or grid state behind it. The reload methods fetch a collection from CompList by id,
 * clear it, refill it, and then ask the grid state to refresh. Saved state values such as
 * "WorkOrderLink", "WorkOrderKey" and "CostingMethod" decide what gets loaded, and Result values
 * are chained so most later steps run only after earlier ones succeed.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Report;
using Welririx.UI.Ajax;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderViewerApplet : InfoViewerApplet
	{
		/// <summary>
		/// Loads the historical indicator record by key and acts only when its value lies outside
		/// the closed range LowestValue to HighestValue. For example, with a range of 10 to 50, a
		/// value of 55 triggers the indicator's CreateWorkOrder setting. The method returns the
		/// load result unchanged when the component cannot be created, when no data is found, when
		/// the value is in range, or when the setting matches neither case below.
		/// </summary>
		private Result CheckValueInRange( int HistPerfKey )
		{			
			Result result         = Result.Success;
			
			IHistoricalPerformanceIndicator	historical = (IHistoricalPerformanceIndicator)NewComponent( "Welririx.AssetManagement.HistoricalPerformanceIndicator" );

			if (historical != null)
			{
				historical.PerformanceHistoryKey = HistPerfKey;

				result = historical.LoadByKey();

				// LoadByKey can report success together with a no-data flag, so both conditions
				// are needed before reading Value and PerformanceKey.
				if ( result.IsSuccess && !result.IsNoDataFound )
				{
					// Value out of range
					if ( ( historical.Value < historical.PerformanceKey.LowestValue ) || ( historical.Value > historical.PerformanceKey.HighestValue ) )
					{

						// Only Always and Confirm have cases, so any other setting leaves the work
						// order untouched.
						switch (historical.PerformanceKey.CreateWorkOrder)
						{
							case AlwaysConfirmNever.Always :
								// Verify no Workorder already exists for this Asset/Activity
								IWorkOrderCollection	wocoll = ServerApplication.NewComponent( "Welririx.WorkManagement.WorkOrderCollection", base.CurrentUser ) as IWorkOrderCollection;
								// The three filters select open work orders ("N" for IsCompleted)
								// for the same asset key and activity definition key. Any match
								// suppresses creation and leads to the informational message in
								// the else branch.
								DBOperativeCollection	dbwo = new DBOperativeCollection();
								dbwo.Add( new IDOperativeByCommonID( "WorkManagement", "WorkOrder.Asset.AssetKey", ComparisonOperator.Equals, historical.PerformanceKey.Asset.AssetKey ) );
								dbwo.Add( new IDOperativeByCommonID( "WorkManagement", "WorkOrder.Activity.ActivityDefinitionKey", ComparisonOperator.Equals, historical.PerformanceKey.Activity.ActivityDefinitionKey ) );
								dbwo.Add( new IDOperativeByCommonID( "WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.Equals, "N" ));
								wocoll.Load( dbwo  );
								if ( wocoll.Count <= 0 )
								{	// Create Work Order
									IWorkOrder inewWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");

									if (inewWO == null)
									{ 
										// A break here leaves the switch with result still holding
										// the successful load result, so the caller sees success
										// even though no work order was made.
										break;
									}

									// Fill from Standard WorkOrder if defined
									if (historical.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey > 1)
									{
										// A standard work order key must be greater than 1 to be
										// used as a template. The += folds any fill failure into
										// result, which the check below turns into an early exit
										// before any transaction begins.
										result += inewWO.FillFromStandardWorkOrder( historical.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey  );
									}

									if (!result.IsSuccess)
									{
										break;
									}

									// Override Activity
									inewWO.Activity.ActivityCode = historical.PerformanceKey.Activity.ActivityCode;

									// Set Default Asset Information
									inewWO.Asset.AssetKey   = historical.PerformanceKey.Asset.AssetKey;
									inewWO.AssetType.AssetType = historical.PerformanceKey.Asset.AssetType.AssetType;
									inewWO.Address.AddressKey = historical.PerformanceKey.Asset.Address.AddressKey;
									inewWO.IsCompleted = false;

									// The transaction name "AddWO" must match the names passed to
									// CommitTransaction and RollBackTransaction below.
									result = ((IComponent)inewWO).BeginTransaction("AddWO");

									if (!result.IsSuccess)
									{
										break;
									}
								
									result = inewWO.ValidateAndAdd();

									if (result.IsSuccess)
									{
										// The message lookup that follows runs only when the
										// commit succeeds, so a failed commit is reported to the
										// caller.
										result = ((IComponent)inewWO).CommitTransaction("AddWO");
									
										if (result.IsSuccess)
										{
											string val = "Value Out Of Range";
											// val starts as the English default and is replaced by
											// the localized "ValueOutOfRange" text, filled with
											// the indicator code and the new work order number.
											// result becomes the lookup's result, so a missing
											// string does not undo the committed work order.
											result = base.LoadLocalString( ref val, "ValueOutOfRange", new string[] { historical.PerformanceKey.Code.Code, inewWO.WorkOrderNumber.ToString() } );
											if ( val != null && val.Length > 0 )
											{
												base.OpenMessageBox( val );
											}
										}
									}
									else
									{
										// Rollback runs only when ValidateAndAdd fails, and its
										// result is added to that failure, so the caller still
										// sees an unsuccessful result.
										result += ((IComponent)inewWO).RollBackTransaction("AddWO");
									}
								}                      
								else
								{
									// Only the first matching open work order is reported. Its
									// number appears in the message only when it is greater than
									// 1; otherwise the message has no parameter.
									IWorkOrder curWO = wocoll[0] as IWorkOrder;
									string msg = NullDefault.StringDefault;
									if (curWO != null && curWO.WorkOrderNumber > 1)
									{
										msg += base.LoadLocalString("WO_PI_EXISTS_PARAM", new string[] { curWO.WorkOrderNumber.ToString() });
									}
									else
									{
										msg += base.LoadLocalString("WO_PI_EXISTS");
									}

									result += base.OpenMessageBox( msg, CmdShowMessageBox.MessageBoxType.Information );
								}
								break;
							
							// Confirm creates nothing here. It tells the user the indicator is out
							// of range and opens the create-work-order applet with the activity
							// code and asset key. The standard work order key is added as a third
							// argument only when it exceeds NullDefault.IntDefault.
							case AlwaysConfirmNever.Confirm :
								// Ask to Create Work Order Y/N
								string val1 = "Indicator Out Of Range";
								result = base.LoadLocalString( ref val1, "IndicatorOutOfRange", new string[] { historical.PerformanceKey.Code.Code } );
								if ( val1 != null && val1.Length > 0 )
								{
									base.OpenMessageBox( val1 );
								}
								int thisAssetKey = historical.PerformanceKey.Asset.AssetKey;
								string thisActivityCode = historical.PerformanceKey.Activity.ActivityCode;
                                if (historical.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey > NullDefault.IntDefault)
                                {
                                	result = CallChildApplet( "Welririx.WorkManagement.CreateWorkOrderApplet", null, new object[]{ thisActivityCode,thisAssetKey,historical.PerformanceKey.StandardWorkOrder.StandardWorkOrderKey} );
					            }
                                else
                                {
                                	result = CallChildApplet( "Welririx.WorkManagement.CreateWorkOrderApplet", null, new object[]{ thisActivityCode,thisAssetKey});
					            }
								
								break;
						}						
					}
				}
			}
			return result;
		}

		#region "Status Checks"
		public Result Swap_StatusChecks( params object [] keys )
		{
			Result result = Result.Success;

			// keys[0] carries the tab id that FillTab fills with the status check grid control.
			result = FillTab( VContext.SourceID, (string) keys[0], PagePath + "/WorkOrderSCGrid.ascx" );

			// Hide Buttons if ReadOnly
			string status;
			result += GetWorkFlowDefaultString( "Status", out status );
			if (result.IsSuccess)
			{
				// The reload runs only when the workflow "Status" default could be read, and its
				// result replaces the earlier combined result.
				result = ReloadStatusCheckCollection();
	
				// In the "CreateStatusDisplayOnly" workflow status, add, delete and edit are
				// switched off on the live grid. Nothing changes if the control is not on the
				// page.
				if (status == "CreateStatusDisplayOnly")
				{
					Grid grid = (Grid)base.FindControl( "WorkOrderSCGrid1" );
					if (grid != null)
					{
						grid.CanAdd = false;
						grid.CanDelete = false; 
						grid.CanEdit = false;
					}
				}
			}
			return result;
		}

		public Result LoadStatusChecks()
		{
			Result result = Result.Success;
		
			// Load Status Checks for the current milestone and above
			if( result.IsSuccess )
			{
				// find StatusCheck DataGrid and fillup data
				Grid                statusCheckGrid  = (Grid) base.FindControl( "WorkOrderSCGrid1" );

				if ( statusCheckGrid != null )
				{
					// The work order comes from CompList under bo_WorkOrder. Its activity supplies
					// the milestones, and each milestone supplies its own status checks.
					IWorkOrder		workOrder		= (IWorkOrder)base.CompList.GetByID( bo_WorkOrder );
					IMilestoneCollection		milestoneColl	= (IMilestoneCollection)NewComponent("Welririx.WorkManagement.MilestoneCollection");
					milestoneColl							= workOrder.Activity.Milestones;
		
					foreach( IMilestone milestone in milestoneColl )
					{
						bool visible = true;
						
						// logic for determining visibility
						if (milestone.MilestoneOrder > workOrder.Milestone.MilestoneOrder)
						{
							visible = false;
						}

						if (visible)
						{
							IStatusCheckCollection statusCheckColl	= 
								(IStatusCheckCollection)NewComponent("Welririx.WorkManagement.StatusCheckCollection");
							statusCheckColl		= milestone.StatusCheckMilestone;
                     
							foreach (IStatusCheck statusCheck in statusCheckColl)
							{
								string rowkey = statusCheckGrid.AddRow();
								statusCheckGrid.SetCellData( rowkey, "gcMilestoneCode", milestone.Code );
								statusCheckGrid.SetCellData( rowkey, "gcStatusCheckCode", statusCheck.CheckTitle );
								statusCheckGrid.SetCellData( rowkey, "gcMilestoneName", statusCheck.CheckFormula);
								statusCheckGrid.SetCellData( rowkey, "gcStatusCheckKey", statusCheck.StatusCheckKey );
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Set Grid State property to refresh the grid data
		/// </summary>
		/// <returns></returns>
		private Result SetStatusCheckStateProperty()
		{
			Result result = Result.Success;
			
			// The decorated name identifies this applet instance's grid, so the lookup finds the
			// stored GridState. If no state is stored, the method does nothing and still returns
			// success.
			string gridName = base.GetDecoratedName("WorkOrderSCGrid1");
			GridState state = base.GetControlValue(gridName) as GridState;
			if (state != null)
			{
				state.Refresh(true);
			}
	     		
			return result;
		} 
		/// <summary>
		/// Loads the StatusCheck Collection state property
		/// </summary>
		/// <returns></returns>
		public Result ReloadStatusCheckCollection ()
		{
			Result result = Result.Success;

			string checkCode = "";
            				
			// Create wostatuscheckcollection
			IStatusCheckCollection wostscoll = (IStatusCheckCollection)CompList.GetByID( bo_StatusCheckCol );

			// The collection is created and registered in CompList on first use, so later calls
			// find it under bo_StatusCheckCol and only clear it.
			if ( wostscoll == null )
			{
				wostscoll = (IStatusCheckCollection)NewComponent("Welririx.WorkManagement.StatusCheckCollection");
				CompList.Add( wostscoll, bo_StatusCheckCol );
				if( wostscoll == null )
				{
					// A null component is treated as an expired session, and the method returns at
					// once without touching the grid.
					result = this.HandleSessionExpiration();
					return result;
				}
			}
			
			// Remove all rows from the wostatuscheckcollection
			result = wostscoll.Clear();

			/// clear all the rows from grid									
			if( result.IsSuccess )																										 
			{
                // find StatusCheckDataGrid and fillup data																				 
                string gridName                    = base.GetDecoratedName("WorkOrderSCGrid1");
				if( gridName != null && gridName.Length > 0 )
				{
					Grid statusCheckGrid			   = (Grid)base.FindControl(gridName);
					GridState gstate				   = base.GetControlValue(gridName) as GridState;
					IWorkOrder workOrder               = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
					
					// The live Grid is preferred. The stored GridState is used when the control is
					// not on the current page. With neither, no rows are written, but the refresh
					// at the end may still run.
					if  ( (statusCheckGrid != null) || (gstate != null) )
					{
						if (statusCheckGrid != null)
						{
							statusCheckGrid.State.ClearData();
						}
						else if (gstate != null)
						{
							gstate.ClearData();
						}
					
						// Load StatusChecks for milestones below and including
						// the current milestone
						foreach ( IMilestone milestone in workOrder.Activity.Milestones )
						{
							if ( milestone.MilestoneOrder <= workOrder.Milestone.MilestoneOrder )
							{
								foreach ( IStatusCheck statusCheck in milestone.StatusCheckMilestone )
								{
									// Only effective status checks produce rows.
									if (statusCheck.IsEffective)
									{
										bool ok = false;
										// When the formula has a handler key greater than 1, the
										// handler event is invoked with the work order. "Yes"
										// requires a successful call that returns a boxed bool
										// equal to true; a null, a non-bool or a failed call gives
										// "No". Because result is overwritten on each call, the
										// last handler's outcome decides whether the grid refresh
										// below runs.
										if (statusCheck.CheckFormula.HandlerKey > 1)
										{
											object result_obj = null;
											result = ServerApplication.InvokeSpecificEvent(statusCheck.CheckFormula.HandlerKey, base.CurrentUser,
												ref result_obj, new object[] { workOrder } );

											if (result.IsSuccess)
											{
												if (result_obj != null && result_obj.GetType() == typeof(bool) )
												{
													ok = (bool) result_obj;							
												}
											}

											if (ok)
											{
												checkCode = "Yes";
											}
											else
											{
												checkCode = "No";
											}
										}
			                                        
										else
										{
											// if the script logic is empty the status check may still need to be acknowledged
											// since we don't know what the script is validating, it is assumed that it is true, therefore Y.
											checkCode = "Yes";
										}
										
										// The same four columns are written whether rows go to the
										// live grid or to the stored state.
										if (statusCheckGrid != null)
										{ 
											string rowKey = statusCheckGrid.AddRow();

											statusCheckGrid.SetCellData(rowKey, "gcCheckTitle", statusCheck.CheckTitle);
											statusCheckGrid.SetCellData(rowKey, "gcSOP", statusCheck.Comments);
											statusCheckGrid.SetCellData(rowKey, "gcIsSatisfied", checkCode);
											statusCheckGrid.SetCellData(rowKey, "gcStatusCheckKey", statusCheck.StatusCheckKey);
										}
										else if (gstate != null)
										{
											string rowKey = gstate.AddRow();

											gstate.SetCellData(rowKey, "gcCheckTitle", statusCheck.CheckTitle);
											gstate.SetCellData(rowKey, "gcSOP", statusCheck.Comments);
											gstate.SetCellData(rowKey, "gcIsSatisfied", checkCode);
											gstate.SetCellData(rowKey, "gcStatusCheckKey", statusCheck.StatusCheckKey);
										}
									}
								}
							}
						}
					}
                                        	
					// The refresh is skipped when the clear or the last handler invocation failed.
					if( result.IsSuccess )
					{
						result = this.SetStatusCheckStateProperty();
					}							   
				}
			}   

			return result;
		}

		#endregion


		#region "Linked Work Orders"
		public Result SwapLinkedWorkOrders( params object [] keys )
		{
			Result result = Result.Success;

			// The linked collection is reloaded before the tab is filled. The value returned to
			// the caller is FillTab's result.
			result += this.ReloadLinkedWorkOrderCollection();
			result = FillTab( VContext.SourceID, (string) keys[0], PagePath+"/LinkedWorkOrdersGrid.ascx" );
			return result;
		}

		public Result AddLinkedWorkOrder()
		{
			Result result = Result.Success;

			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID( bo_WorkOrder );

			// Save off the required information for the return.  The add process
			// resets the statesave and causes problems on the return
            this.SaveStateValue( "WorkOrderLink", workOrder.WorkOrderNumber );

			// ReturnFromAddLinkedWorkOrder is registered as the callback that runs when the link
			// applet returns.
			result = CallChildApplet( "Welririx.WorkManagement.LinkWorkOrderApplet", new Welririx.UI.Web.Events.EventDelegate(this.ReturnFromAddLinkedWorkOrder), workOrder );

			return result;
		}

		/// <summary>
		/// Loads the LinkedWorkOrderCollection state property
		/// </summary>
		/// <returns></returns>
		private Result SetLinkedGridStateProperty()
		{
			Result result = Result.Success;
			
			// The grid name comes from GetControlName, unlike the status check grid, which uses
			// GetDecoratedName.
			string gridName = GetControlName("gdLinkedGrid1");
			GridState state = base.GetControlValue(gridName) as GridState;
			if (state != null)
			{
				state.Refresh(true);
			}
	     		
			return result;
		}  
		/// <summary>
		/// This overload accepts and ignores event arguments, then forwards to the parameterless
		/// reload.
		/// </summary>
		public Result ReloadEstimatedTaskCollection( params object[] EstTaskCollection )
		{
			Result result = Result.Success;
			result = this.ReloadEstimatedTaskCollection();

			return result;
		}
		/// <summary>
		/// Loads the EstimatedTaskCollection state property
		/// </summary>
		/// <returns></returns>
		public Result ReloadEstimatedTaskCollection()
		{
			Result result = Result.Success;

			IWorkOrder						workOrder        = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
			IEstimatedTaskCollection		estTaskColl    = (IEstimatedTaskCollection)CompList.GetByID( bo_EstTaskColl );

			/// Set Workorder if it is set in View State
			if (GetStateValue( "WorkOrderKey" ) != null )
			{
				int workorderKey = (int)GetStateValue( "WorkOrderKey" );
			
				
				// When either component is missing from CompList, the session is treated as
				// expired.
				if( (estTaskColl == null) || (workOrder == null) )
				{
					result = this.HandleSessionExpiration();
					return result;
				}

				// Remove all rows from the Collection
				result = estTaskColl.Clear();

				// Check for success
				if (result.IsSuccess)
				{
					// The collection is filtered by the work order key from state, not by the
					// CompList work order's own number.
					estTaskColl.WorkOrder = workorderKey;
					result    = estTaskColl.Load();

					if (result.IsSuccess)
					{
						GridState grid =  GetControlValue( GetControlName("EstTasksGrid") ) as GridState;

						if( grid != null )
						{
							// Update the grid Data
							result = UpdateGridRows(grid);

							// Load the states into the footer
							if (result.IsSuccess)
							{
								// The work order is reloaded only after the grid rows were updated
								// successfully, so the footer reflects the same data.
								workOrder.Load();
							}
						}
					}
				}
			} 
            
			return result;
		}
		/// <summary>
		/// Loads the LinkedWorkOrderCollection state property
		/// </summary>
		/// <returns></returns>
		public Result ReloadLinkedWorkOrderCollection()
		{
			Result result = Result.Success;
			
			// Do we Have anything to actually load?
			if (GetStateValue( "WorkOrderLink" ) != null)
			{
            
				// The collection must already be in CompList under bo_WorkOrderCol; unlike the
				// status checks, it is never created here.
				IWorkOrderCollection wocoll = (IWorkOrderCollection)CompList.GetByID( bo_WorkOrderCol );

				if (wocoll == null)
				{
					result = this.HandleSessionExpiration();
					return result;
				}

				// Remove all rows from the opcollection
				result = wocoll.Clear();

				// Check for success
				if (result.IsSuccess && ( (int)GetStateValue( "WorkOrderLink" ) > 1 ) )
				{
	      			
					// Load the collection with some filters
					DBOperativeCollection filters = new DBOperativeCollection();
					// Loads the members of the link group other than the current work order. For
					// example, with a saved link of 120 and a "WorkOrderKey" of 125, every work
					// order linked to 120 except 125 is loaded. When the saved link is 1 or less,
					// the collection stays empty after the clear.
					filters.Add(new IDOperativeByCommonID( "WorkManagement", 
						           "WorkOrder.WorkOrderLink.WorkOrderNumber", 
						           ComparisonOperator.Equals, (int)GetStateValue("WorkOrderLink") ));
					filters.Add(new IDOperativeByCommonID( "WorkManagement", 
						           "WorkOrder.WorkOrderNumber", 
						           ComparisonOperator.NotEquals, (int)GetStateValue("WorkOrderKey") ));
					result = wocoll.Load(filters);

					if (result.IsSuccess)
					{
						result = SetLinkedGridStateProperty();
					}
				}
			}
            
			return result;
		}
        /// <summary>
		/// Return from the link work order applet; reloads the work order
		/// </summary>
		/// <returns></returns>
		public Result ReturnFromAddLinkedWorkOrder( params object[] Val )
		{
			Result result = Result.Success;		

			// After the link applet returns, the whole work order is reloaded so the new link
			// shows up.
			result += ReloadWorkOrder(false);

			return result;
		}

		public Result DeleteLinkedWorkOrder( params object[] Keys )
		{
			Result result = Result.Success;
			IWorkOrder workOrder = (IWorkOrder)Welririx.Core.ServerApplication.NewComponent( "Welririx.WorkManagement.WorkOrder", null, base.CurrentUser );
			int woNumber = 0;

			string gridName = GetControlName("gdLinkedGrid1");
			GridState state = base.GetControlValue(gridName) as GridState;

			// Only the first deleted key in the grid state is used, parsed as the work order
			// number to unlink.
			woNumber = int.Parse( state.DeletedKeys[0].ToString() );
			workOrder.WorkOrderNumber = woNumber;
			result = workOrder.Load();

			// A load that succeeds but returns the no-data code skips the transaction, so the
			// method returns success without changing anything.
			if ( result.IsSuccess && (result.Code != Result.NoDataFound.Code) )
			{
				// The provider transaction "UpdateWO" wraps the removal. The grid state is cleared
				// and the viewer reloaded only after a successful commit, and a failed removal is
				// rolled back.
				result = workOrder.GetProvider().BeginTransaction("UpdateWO");
				result += workOrder.RemoveFromLinkedWorkOrderGroup();
				
				if (result.IsSuccess)
				{
					result = workOrder.GetProvider().Commit("UpdateWO");
					if (result.IsSuccess)
					{
						state.ClearData();
						result += ReloadWorkOrder(false);
					}
				}
				else
				{
					result += workOrder.GetProvider().Rollback("UpdateWO");
				}
			}
				
			return result;
		}

        public Result AddGroupUsageTab()
		{
			Result result = Result.Success;

			// The tab is added once per viewer, guarded by the GroupCosts slot of m_TabLoaded, and
			// only when "LinkedWOUsage" information is available. Setting the flag below makes
			// later calls do nothing.
			if( (bool)m_TabLoaded[(int)Tabs.GroupCosts] == false && HasInformation( "LinkedWOUsage" ))
			{
				string tabId;
				string caption  = "";
				tabId = m_GroupCostsTabId;
					
				result += LoadLocalString(ref caption, "GroupUsage");

				string icon     = "WorkOrder/16x16_ResourceUsageGroup.gif";
				string appletId = this.Context.InstanceId;
				string moniker  = "Welririx.WorkManagement.WorkOrderViewerApplet";
				string method   = "Swap_GroupUsages";

                // When the tab pane is on the page, the page is added directly with
                // "LoadGroupUsages" as its select rule. Otherwise a CmdAddTab command is queued
                // for the client.
                TabPane pane = (TabPane) FindControl("tpnWorkOrderInfo");
				if (pane != null)
				{
					TabPage page = new TabPage();
					page.TabId = tabId;
					page.Title = caption;
					page.AppletId = appletId;
					page.Method = method;
					page.Moniker = moniker;
					page.Icon = icon;
					page.OnSelectRule = "LoadGroupUsages";
					pane.Pages.Add(page);
				}
				else
				{
					Page.AddCommand(new CmdAddTab(tabId, caption, icon, 0, appletId, moniker, method ));
				}

				m_TabLoaded[(int)Tabs.GroupCosts] = true;
			}

            return result;
        }

        public Result Swap_GroupUsages ( params object [] keys )
        {
            Result result               = Result.Success;
			// keys[0] is the tab id. The cost grid control is placed first so that LoadGroupUsages
			// can find the grid or its state.
			result = FillTab( VContext.SourceID, (string) keys[0], PagePath+"/LinkedWorkOrderCostsGrid.ascx" );

			result += LoadGroupUsages();

            return result;
        }

        public Result LoadGroupUsages()
        {
            Result result                  = Result.Success;
            IWorkOrder webworkorder        = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
			// Marks the group costs tab as current.
			m_CurrentTabId = m_GroupCostsTabId;
			DataSet ds                     = null;
			DataSet ds2                    = null;

			// Load Other WO's For this group to build collective summation
			IWorkOrderCollection wocoll = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
			// Filtering by the link number loads every work order in the group, the current one
			// included.
			wocoll.WorkOrderLink = webworkorder.WorkOrderLink.WorkOrderNumber;
			result += wocoll.Load();

			// The costing method must be in saved state; it is passed unchanged to each work
			// order's cost summary.
			string sCostingMethod = this.GetStateValue("CostingMethod").ToString();

			foreach( IWorkOrder wo in wocoll)
			{
					// Load First Set
					if (ds == null)
					{
						result  += wo.SummarizeWorkManagementCosts(out ds, sCostingMethod);
						ds.Tables[0].Columns.Add( "gcWorkOrderKey", typeof (int) );
						ds.Tables[0].Columns.Add( "gcAssetType", typeof (string) );
						ds.Tables[0].Columns.Add( "gcAssetID", typeof (string) );
						
						foreach (DataRow row in ds.Tables[0].Rows)
						{
							row["gcWorkOrderKey"] = wo.WorkOrderNumber;
							row["gcAssetType"] = wo.AssetType.Description;
							row["gcAssetID"] = wo.Asset.GetFormattedAssetID();
						}
					}
					else
					{
						// Merge
						result += wo.SummarizeWorkManagementCosts(out ds2, sCostingMethod);
						ds2.Tables[0].Columns.Add( "gcWorkOrderKey", typeof (int) );
						ds2.Tables[0].Columns.Add( "gcAssetType", typeof (string) );
						ds2.Tables[0].Columns.Add( "gcAssetID", typeof (string) );
						foreach (DataRow row in ds2.Tables[0].Rows)
						{
							row["gcWorkOrderKey"] = wo.WorkOrderNumber;
							row["gcAssetType"] = wo.AssetType.Description;
							row["gcAssetID"] = wo.Asset.GetFormattedAssetID();
						}
						// Merge matches tables by name. Columns missing from the base schema are
						// dropped because of MissingSchemaAction.Ignore, and rows are appended
						// unless the table defines a primary key, in which case rows with equal
						// keys are overwritten.
						ds.Merge(ds2, false, MissingSchemaAction.Ignore);
					}					
			}	

			// With no linked work orders, ds stays null and the grid is left as it is.
			if (ds != null)
			{
				Grid summGrid = (Grid)FindControl("gdGroupCosts");
				if (summGrid != null)
				{
					result += summGrid.AddData(ds.Tables[0]) ;
				}
				else
				{
					// When the grid control is not on the page, the rows go to the first stored
					// state whose name contains "gdGroupCosts".
					GridState state = (GridState)GetControlValueContaining("gdGroupCosts");
					if (state != null)
					{
						state.AddData(ds.Tables[0], false);
					}
				}
			}                                       			

            return result;
        }

        public Result OnFailureCodePopup()
		{
			Result result = Result.Success;

			IWorkOrder workOrder = ( IWorkOrder ) CompList.GetByID( bo_WorkOrder );

			if ( workOrder != null )
			{
                int customizedAssetType = 1;
                string assetUnitType = "";
                // The asset's type and unit type are passed to the popup only when the asset key
                // is greater than 1; otherwise type 1 and an empty unit type are sent.
                int assetKey = workOrder.Asset.AssetKey;
                if ( assetKey > 1 )
                {
                    customizedAssetType = workOrder.Asset.AssetType.AssetType;
                    assetUnitType = workOrder.Asset.UnitType;
                }
                
				// The source id is saved as "PopupSession" before the popup opens, so it is
				// available when OnFailureCodePopupClosed runs.
				SaveStateValue("PopupSession", VContext.SourceID);
				result = CallChildApplet( "Welririx.AssetManagement.FailureCodePopupApplet", new Welririx.UI.Web.Events.EventDelegate( this.OnFailureCodePopupClosed ),
				                          customizedAssetType, assetUnitType );
			}
		
			return result;
		}
        #endregion
	}
}
