/*
 * Edits an existing work order approval type and its approval levels, and keeps the access-control
 * entries named after them in step. SetDefaultValues registers an empty approval type in CompList
 * under m_APPROVALTYPE. InitView loads that component by key, and every handler reads it back from
 * CompList. The level handlers work on the added, updated and deleted rows of the gLevels grid
 * state and write each level. They add or rename the matching access items, found by a path built
 * from the type and level names, and then call RefreshLevelsGrid, which reloads the type so later
 * duplicate checks see the current levels.
 */
using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for ApprovalViewerApplet.
	/// </summary>
	public class ApprovalTypeViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		/// <summary>
		/// Key under which the approval type component is kept in CompList; every method here looks
		/// the shared component up by it.
		/// </summary>
		private const string m_APPROVALTYPE = "WOApprovalType";

		#region "Properties"
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/ApprovalType/ApprovalTypeViewer.aspx";
			}
		}
		#endregion


		/// <summary>
		/// Loads the approval type with key TypeKey into the CompList component and opens the
		/// viewer page only if that load succeeds; when no component is found under m_APPROVALTYPE,
		/// the result of InitInfoViewer is returned and no window opens.
		/// </summary>
		public Result InitView(int TypeKey)
		{
			Result result = Result.Success;

			result = InitInfoViewer(TypeKey, m_APPROVALTYPE);
			IWOApprovalType compType = (IWOApprovalType)CompList.GetByID(m_APPROVALTYPE);
			if (compType != null)
			{
				compType.WOApprovalTypeKey = TypeKey;
				result = compType.LoadByKey();
				if (result.IsSuccess)
				{
					result += OpenWindow(PageUrl, 700, 550);
				}
			}
			return result;
		}
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
		}
		/// <summary>
		/// Registers a fresh WOApprovalType under m_APPROVALTYPE, the component that InitView loads
		/// and every handler fetches back.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			result += base.SetDefaultValues ();
			IWOApprovalType NewApprovalType = (IWOApprovalType)NewComponent("Welririx.WorkManagement.WOApprovalType");
			if(NewApprovalType != null)
			{
				CompList.Add(NewApprovalType, m_APPROVALTYPE);
			}

			return result;
		}

		public Result OnSaveApproval()
		{
			Result result = Result.Success;
			bool nameOk = true;
			//if data checks out ok
			//Retrieve updated info
			IWOApprovalType apprType = (IWOApprovalType)CompList.GetByID(m_APPROVALTYPE);
			if(apprType != null)
			{
				IWOApprovalType copyapprType = (IWOApprovalType)NewComponent("Welririx.WorkManagement.WOApprovalType");
				{
					if(copyapprType != null)
					{
						copyapprType.Name = apprType.Name;
						result = copyapprType.LoadByID();
				
						// A name lookup that finds a record with another key is a duplicate, while
						// finding the edited record itself passes. Example: editing key 5 named
						// Capital finds key 5 and continues, but if Capital belongs to key 7, the
						// DuplicateName text is shown on ebName and nothing is saved.
						if(! result.IsNoDataFound && copyapprType.WOApprovalTypeKey != apprType.WOApprovalTypeKey)
						{
							nameOk = false;
							string duplicate = "DuplicateName";
							LoadLocalString(ref duplicate, duplicate);
							SetValidationMessage("ebName", duplicate);
						}
						
						if (nameOk && result.IsSuccess)
						{
							// The access-group rename and the type update share one transaction,
							// so a failure in either rolls both back; the rename runs first
							// because it reads the stored, not yet updated name to find the access
							// entry.
							result = apprType.BeginTransaction("UpdateApprovalType");
							if(result.IsSuccess)
							{
								result += UpdateApprovalTypeAccessGroup(ref apprType);
								if(result.IsSuccess)
								{
									result = apprType.UpdateWOApprovalType();
									if(result.IsSuccess)
										apprType.CommitTransaction("UpdateApprovalType");
									else
										apprType.RollBackTransaction("UpdateApprovalType");
								}
								else
								{
									apprType.RollBackTransaction("UpdateApprovalType");
									OpenMessageBox("Failed to update the specified Approval type Access Group.");
								}
							}
							// The success command is queued only when the type update succeeded.
							if(result.IsSuccess)
							{
								result = Page.AddCommand(new CmdUpdateRecordSuccess());								
							}
						}
					}
				}
			}

			return result;
		}

		public Result OnAddApprovalLevel()
		{
			Result result = Result.Success;
			//if data checks out ok
			//Retrieve updated info
			IWOApprovalType apprType = (IWOApprovalType)CompList.GetByID(m_APPROVALTYPE);
			GridState gsLevels = (GridState)GetControlValue("gLevels");
			if(apprType != null
				&& gsLevels != null)
			{
				// Each newly added grid row becomes a new level; cells are matched by their
				// column's Bind name, other columns are ignored, and a null Amount converts to 0.
				foreach(GridState.GridRow dr in gsLevels.AddedRows)
				{
					IWOApprovalLevel apprLevel = (IWOApprovalLevel)NewComponent("Welririx.WorkManagement.WOApprovalLevel");
					if(apprLevel != null)
					{
						foreach(GridState.GridCell dc in dr.Cells)
						{
							switch (dc.Column.Bind)
							{
								case "Name":
									apprLevel.Name = dc.Value.ToString();
									break;
								case "Description":
									apprLevel.Description = dc.Value.ToString();
									break;
								case "Amount":
									apprLevel.Amount = Convert.ToDecimal(dc.Value); 
									break;
							}
						} // foreach
						
						// Pointing the level at this type lets the type's level list load the
						// existing siblings, which are compared case-insensitively: adding tier1
						// when Tier1 exists is rejected.
						apprLevel.ApprovalType.WOApprovalTypeKey = apprType.WOApprovalTypeKey;
											
						bool LevelExists = false;
						result += apprLevel.ApprovalType.WOApprovalLevels.Load();
						if(result.IsSuccess)
						{
							foreach(IWOApprovalLevel testLevel in apprLevel.ApprovalType.WOApprovalLevels)
							{
								if(testLevel.Name.ToUpper() == apprLevel.Name.ToUpper())
								{
									LevelExists = true;
								}
							}
						}

						if(! LevelExists)
						{
							result += apprLevel.AddWOApprovalLevel();
							Result aResult = Result.Success;
							int iLevelAccessKey = 0;
							if(result.IsSuccess)
							{
								// The access group for this type's levels is found by a path
								// ending in the type name and Approval Levels; an item named after
								// the level is added only when the group id is positive and no
								// item of that name is found in the group.
								string[] stringPath = {"Work Management", "Setup", "Work Order Approval Types", "Approval Types",
														  apprLevel.ApprovalType.Name,"Approval Levels"};
								iLevelAccessKey =CurrentUser.GetGroupId(out aResult, stringPath);
								if (result.IsSuccess && iLevelAccessKey > 0)
								{
									IAccessItem item = (IAccessItem)NewComponent("Welririx.Core.AccessControl.AccessItem");
									item.AccessGroup.AccessGroupKey = iLevelAccessKey;
									item.AccessName = apprLevel.Name;
									result += item.Load();

									if (result.IsNoDataFound && result.IsSuccess)
									{
										item.BeginTransaction("AddNewAccessItem");
										result += item.Add();

										if (result.IsSuccess)
											item.CommitTransaction("AddNewAccessItem");
										else
											item.RollBackTransaction("AddNewAccessItem");
									}
								}
						    RefreshLevelsGrid();
							}

						}
						else
						{
							OpenMessageBox("Approval Level already exists for this type");
							RefreshLevelsGrid();
						}
					}
				}
			}
			return result;
		}
 
		public Result OnUpdateApprovalLevel()
		{
			Result result = Result.Success;
			//if data checks out ok
			//Retrieve updated info
			GridState gsLevels = (GridState)GetControlValue("gLevels");
			if( gsLevels != null)
			{
				// Updated rows are applied onto the stored level: the first pass loads it by its
				// key cell and the second overwrites name, description and amount, so loading
				// after the edits would discard them.
				foreach(GridState.GridRow dr in gsLevels.UpdatedRows)
				{
					IWOApprovalLevel apprLevel = (IWOApprovalLevel)NewComponent("Welririx.WorkManagement.WOApprovalLevel");
					if(apprLevel != null)
					{
						foreach(GridState.GridCell dc in dr.Cells)
						{
							if(dc.Column.Bind == "WOApprovalLevelKey")
							{
								apprLevel.WOApprovalLevelKey = Converter.CastToInt(dc.Value);
								apprLevel.LoadByKey();
							}
						}
						foreach(GridState.GridCell dc in dr.Cells)
						{
							switch (dc.Column.Bind)
							{
								case "Name":
									apprLevel.Name = dc.Value.ToString();
									break;
								case "Description":
									apprLevel.Description = dc.Value.ToString();
									break;
								case "Amount":
									apprLevel.Amount = Convert.ToDecimal(dc.Value); 
									break;
							}
						} // foreach
			
						// A separate load gives the pre-edit name, since apprLevel already holds
						// the new one; the old name exempts an unchanged name from the duplicate
						// check and locates the access item.
						string oldLvName = "";
						IWOApprovalLevel oldLevel = (IWOApprovalLevel)NewComponent("Welririx.WorkManagement.WOApprovalLevel");
						if(oldLevel != null)
						{
							oldLevel.WOApprovalLevelKey = apprLevel.WOApprovalLevelKey;
							oldLevel.LoadByKey();
							oldLvName = oldLevel.Name;
						}
						
						if( ! LevelDuplicated(apprLevel.Name , oldLvName))
						{
							// result carries over from earlier rows, so once it holds a failure or
							// a no-data state, no further rows are written.
							if(result.IsSuccess && !result.IsNoDataFound)
							{
								result = apprLevel.UpdateWOApprovalLevel();
								if(result.IsSuccess)
								{
									Result aResult = Result.Success;
									int iLevelAccessKey = 0;
									// The access path uses the old level name: renaming Tier1 to
									// Tier2 under type Capital looks up Work Management/Setup/Work
									// Order Approval Types/Approval Types/Capital/Approval
									// Levels/Tier1 and then renames that item to Tier2.
									iLevelAccessKey =CurrentUser.GetAccessId(@"Work Management/Setup/Work Order Approval Types/Approval Types/" +
																				apprLevel.ApprovalType.Name + "/Approval Levels/" +  oldLvName,
																				out aResult);
									if (result.IsSuccess && iLevelAccessKey > 0)
									{
										IAccessItem item = (IAccessItem)NewComponent("Welririx.Core.AccessControl.AccessItem");
										item.AccessId = iLevelAccessKey;
										result += item.LoadByKey();

										if (result.IsSuccess)
										{
											item.AccessName = apprLevel.Name;
											item.BeginTransaction("UpdateLevelAccess");
											result += item.Update();
											if (result.IsSuccess)
												item.CommitTransaction("UpdateLevelAccess");
											else
												item.RollBackTransaction("UpdateLevelAccess");
										}
									}
									RefreshLevelsGrid();
								}
							}
						}
						else
						{
							string duplicate = "DuplicateLevel";
							LoadLocalString(ref duplicate, duplicate);
							OpenMessageBox(duplicate);
							RefreshLevelsGrid();
						}
					}
				}
			}

			return result;
		}

		public Result OnDeleteApprovalLevel()
		{

			Result result = Result.Success;
			Result aResult = Result.Success;
			//if data checks out ok
			//Retrieve updated info
			GridState gsLevels = (GridState)GetControlValue("gLevels");
			DBOperativeCollection ops = new DBOperativeCollection();
			if( gsLevels != null)
			{
				// Each deleted key is loaded first so its type key is available for the log query;
				// a level that has approval log entries for that level and type is kept, and a
				// message is shown instead.
				foreach(int numKeyToDelete in gsLevels.DeletedKeys)
				{
					IWOApprovalLevel delLevel = (IWOApprovalLevel)NewComponent("Welririx.WorkManagement.WOApprovalLevel");
					IWOApprovalLogCollection levelHasGotIt = (IWOApprovalLogCollection)NewComponent("Welririx.WorkManagement.WOApprovalLogCollection");
					IWOApprovalLog LevelLog = (IWOApprovalLog)NewComponent("Welririx.WorkManagement.WOApprovalLog");

					if(delLevel != null)
					{
						delLevel.WOApprovalLevelKey = numKeyToDelete;
						result = delLevel.LoadByKey();
						if (result.IsSuccess && !result.IsNoDataFound)
						{
							// The ops collection is renewed for each deleted key, so only that
							// key's two filters are applied.
							ops = new DBOperativeCollection();
							ops.Add(new IDOperativeByCommonID("WorkManagement", "WOApprovalLog.ApprovalLevel", ComparisonOperator.Equal,delLevel.WOApprovalLevelKey));
							ops.Add(new IDOperativeByCommonID("WorkManagement", "WOApprovalLog.ApprovalType", ComparisonOperator.Equal,delLevel.ApprovalType.WOApprovalTypeKey));
							aResult = levelHasGotIt.Load(ops);
							if( ! aResult.IsNoDataFound && aResult.IsSuccess)
							{
								OpenMessageBox("Approval Log exists for this Level");
							}
							else
							{
								result = delLevel.Delete();
							}
						}
					}
				}
				// The grid is refreshed once, after all deletions.
				RefreshLevelsGrid();

			}

			return result;
			}

		#region Private Methods
		/// <summary>
		/// Returns false when the name is unchanged; otherwise compares exactly, case-sensitive,
		/// against the levels of the CompList type as last loaded. Example: oldName Tier1 and Name
		/// Tier2, with an existing Tier2, gives true.
		/// </summary>
		private bool LevelDuplicated(string Name, string oldName)
		{
			if(Name == oldName)
			{
				return false;
			}

			bool levelExists = false;	
			IWOApprovalType compType = (IWOApprovalType)CompList.GetByID(m_APPROVALTYPE);
			foreach(IWOApprovalLevel test in compType.WOApprovalLevels)
			{
				if(Name == test.Name)
				{
					levelExists = true;
					break;
				}
			}
			return levelExists;
		}
		#region uUpdateApprovalTypeAccessGroup
		/// <summary>
		/// Finds the type's access entry by its stored name, so it must run before the type update
		/// writes the new name; for a type named Capital, the path ends in Approval
		/// Types/Capital/Capital. Nothing is renamed unless a positive id is found, and exceptions
		/// go to OpenErrorBox.
		/// </summary>
		private Result UpdateApprovalTypeAccessGroup(ref IWOApprovalType woType)
		{
			Result result = Result.Success;
			try
			{
				if (woType != null)
				{
					Result aResult = Result.Success;
					int iAccessId = 0;
					IWOApprovalType oldType = (IWOApprovalType) NewComponent("Welririx.WorkManagement.WOApprovalType");
					if(oldType != null)
					{
						oldType.WOApprovalTypeKey = woType.WOApprovalTypeKey;
						oldType.LoadByKey();
						iAccessId = CurrentUser.GetAccessId(@"Work Management/Setup/Work Order Approval Types/Approval Types/" + oldType.Name +
																			 "/" + oldType.Name, out aResult);
					}
					if (aResult.IsSuccess && iAccessId > 0)
					{
						result += UpdateTypeAccessGroup(iAccessId, woType.Name);
					}
				}
			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}	
			return result;
		}
		#endregion

		//----------------------------------------------------------------------
		private Result UpdateTypeAccessGroup(int nAccessId, string sNewName)
		{
			// Renames the access item with id nAccessId and its access group to sNewName in one
			// transaction; the group is renamed only after the item update succeeds, and either
			// failure rolls back.
			Result result = Result.Success;
			try
			{
				IAccessItem accessItem = (IAccessItem) NewComponent("Welririx.Core.AccessControl.AccessItem");
				if (accessItem != null)
				{
					accessItem.AccessId = nAccessId;
					accessItem.LoadByKey();
					accessItem.AccessGroup.LoadByKey();
					accessItem.BeginTransaction("UpdateTypeAccessItem");
					accessItem.AccessName = sNewName;
					result += accessItem.Update();
					if (result.IsSuccess)
					{
						accessItem.AccessGroup.AccessGroupName = sNewName;
						result += accessItem.AccessGroup.Update();
					}
					if (result.IsSuccess)
						accessItem.CommitTransaction("UpdateTypeAccessItem");
					else
						accessItem.RollBackTransaction("UpdateTypeAccessItem");
				}

			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}	
			return result;
		}
		//----------------------------------------------------------------------

		public void RefreshLevelsGrid()
		{
			// Reloads the approval type before refreshing the gLevels grid, so the level list used
			// by LevelDuplicated matches what was just written; nothing is refreshed if the reload
			// fails.
			Result result = Result.Success;
			IWOApprovalType apprType = (IWOApprovalType)CompList.GetByID(m_APPROVALTYPE);
			if(apprType != null)
			{
				result = apprType.LoadByKey();
				if(result.IsSuccess)
				{
					GridState gsLevels = (GridState)GetControlValue("gLevels");
					if(gsLevels != null)
					{
						gsLevels.Refresh(true);
					}
				}				
			}
		}
		#endregion
	}
}
