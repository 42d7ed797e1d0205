using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Prefs;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for GroupProjectCreatorApplet.
	/// </summary>
	public class GroupProjectCreatorApplet : GroupProjectApplet
	{
		/// <summary>
		/// Default entry point: shows the create page inline and records that later pages should
		/// open in the same window.
		/// </summary>
		public override Result InitView()
		{
			//This is the default view.
			CurrentAction = Info.Action_CreateGroupProject;
			CurrentPage = Info.Page_CreateGroupProject;
			//default to open in the same window
			SaveStateValue("_OpenNewWindow", (object)false);
			return base.SetViewPage(PageUrl);
		}

		/// <summary>
		/// Loads the group project list from the given component list before the base view init
		/// runs, so the base view is reached only when the list loaded.
		/// </summary>
		public Result InitView(ComponentList CL) 
		{
			Result result = Result.Success;
			//set this control to open in the same window
			SaveStateValue("_OpenNewWindow", (object)false);


			result = this.LoadGroupProjectList(false, CL);

			if (result.IsSuccess)
			{
				result = base.InitView(true);	
			}
			return result;
		}

		/// <summary>
		/// A bool argument picks a popup (true) or the same window (false); any other value, null
		/// included, falls back to the parameterless default view.
		/// </summary>
		public override Result InitView(object OpenInNewWindow)
		{
			Result result = Result.Success;
			try
			{
				if (OpenInNewWindow is Boolean)
				{
					// The choice is saved to state before the page opens so later pages follow the
					// same window mode.
					SaveStateValue("_OpenNewWindow", (bool)OpenInNewWindow);
					CurrentPage = Info.Page_CreateGroupProject;

					if ((bool)OpenInNewWindow)
					{
						//This is Not Inline
						result = base.OpenWindow(PageUrl, 800, 636);
					}
					else
					{
						result = base.SetViewPage(PageUrl);
					}


				}
				else
				{
					result = this.InitView();
				}
			}
			catch (Exception ex)
			{
				base.OpenErrorBox(ex);
			}
			return result;
		}

		/// <summary>
		/// Window mode comes from the user's OpenNewWindows preference, not from the caller; only
		/// the select-asset-groups action does anything further.
		/// </summary>
		public Result InitView(string action, object param)
		{
			Result result = Result.Success;
			UserPreferences up = this.CurrentUser.Preferences;
			if (up.OpenNewWindows == false)
			{
				SaveStateValue("_OpenNewWindow", (object)false);
			}
			else
			{
				SaveStateValue("_OpenNewWindow", (object)true);
			}

			if (action.Equals(Info.Action_CreateFromSelectedAssetGroups))
			{
				this.CurrentAction = action;
				this.CurrentPage = "CreateGroupActivityAssetsFromAssets.aspx";
				//The trigging event had better have already saved the assets 
				//in its state.		

				IAssetGroupItemCollection assetGroupItems = (IAssetGroupItemCollection)base.CompList.GetByID(Info.Bind_SelectedAssets);
				// Needs both the SelectedAssets collection already in the component list and a
				// param; otherwise nothing is added, no window opens, and Success is returned.
				if (assetGroupItems != null && param != null)
				{
					//pre-condition OK
					//the asset group keys should be in the 
					//container that was passed in
					if (param is int)
					{
						IAssetGroup aGroup = (IAssetGroup)base.NewComponent("Welririx.AssetManagement.AssetGroup");
						aGroup.GroupKey =  Converter.CastToInt(param);
						result += aGroup.LoadByKey();
						if (result.IsSuccess)
						{
							foreach (IAssetGroupItem assetGroupItem in ((IAssetGroup)aGroup).GroupAssets)
							{
								result += assetGroupItems.Add(assetGroupItem);
							}
							result += OpenWindow(PageUrl, 810, 750);
						}
					}
						//in case called from the ActivityCreatorApplet
						//the param will be the asset group which is saved
						//in the state seetings of the 
						//results of the call to LoadSchedulableAssets
						//SchedulableAssetsGrid_LoadClientData
					else if (param is IAssetGroup)
					{
						IAssetGroup aGroup = (IAssetGroup)param;
						// A group passed in may already be loaded; loading it again is skipped.
						if (!((IReadOnlyComponent)aGroup).IsLoaded)
						{
							result += aGroup.LoadByKey();
						}
						
						if (result.IsSuccess)
						{
							foreach (IAssetGroupItem assetGroupItem in ((IAssetGroup)aGroup).GroupAssets)
							{
								result += assetGroupItems.Add(assetGroupItem);
							}
							result += OpenWindow(PageUrl, 810, 750);
						}

					}
						//if this was triggered from the AssetGroupViewer then
						//the gridState object that is passed in would have
						//the selected asset group rows
					else if (param is GridState && ((GridState)param).SelectedRows.Count > 0) 
					{
						//we need to iterate thru the gridstate object
						//to get the assetGroup and load it so that we can 
						//add the asset items to the groupProjectPane.
						foreach (GridState.GridRow row in ((GridState)param).SelectedRows)
						{
							foreach (GridState.GridCell cell in row.Cells)
							{  
								//The first key that we find should be an AssetGroup key
								//found the key to an AssetGroup

								if (cell.Column.Bind != null && 
									cell.Column.Bind.Equals("AssetGroup.GroupKey"))
								{
									IAssetGroup aGroup = (IAssetGroup)base.NewComponent("Welririx.AssetManagement.AssetGroup");
									if (aGroup != null)
									{
										aGroup.GroupKey =  Converter.CastToInt(cell.Value);
										result += aGroup.LoadByKey();
										if (result.IsSuccess)	
										{
											foreach (IAssetGroupItem assetGroupItem in ((IAssetGroup)aGroup).GroupAssets)
											{
												IComponent comp;
												// Assets are matched by asset key so a group sharing
												// assets with another selected group adds each asset
												// once; an asset is added only when the lookup
												// reports no data found.
												Result findResult = assetGroupItems.FindByKey((object)assetGroupItem.Asset.AssetKey, out comp);
												if (findResult.IsNoDataFound)
												{	
													result += assetGroupItems.Add( (IComponent)assetGroupItem);
												}
											}
										}
									}
									break;
								}
							}//end of foreach
						}//end of foreach
						// The window opens even when some group loads failed; those failures are
						// still gathered into the result.
						result += OpenWindow(PageUrl, 810, 750);
					}
				}//end of if !=null
			}//end of if FromAsset GroupView
			return result;
		}//end of InitView.

		/// <summary>
		/// Builds the selected asset list from raw asset keys and always opens in the same window
		/// mode.
		/// </summary>
		public Result InitView(ArrayList assetKeyList)
		{
			Result result = Result.Success;
			CurrentPage = "CreateGroupActivityAssetsFromAssets.aspx";
			IAssetGroupItemCollection assetGroupItems = (IAssetGroupItemCollection)base.CompList.GetByID(Info.Bind_SelectedAssets);
			SaveStateValue("_OpenNewWindow", (object)false);
			if (assetKeyList != null && assetGroupItems != null)
			{
				for (int i = 0; i < assetKeyList.Count; i++)
				{
					IAssetGroupItem assetgroupItem = 
							(IAssetGroupItem)Welririx.Core.ServerApplication.NewComponent("Welririx.AssetManagement.AssetGroupItem", base.CurrentUser);
					if (assetgroupItem != null)
					{	
						assetgroupItem.Asset.AssetKey = Converter.CastToInt(assetKeyList[i]);
						// Plain assignment, not +=, so the returned result shows only the last
						// asset's load plus the window open; earlier failures are lost.
						result = assetgroupItem.Asset.LoadByKey();
						if (result.IsSuccess)
						{
							// Key and order are 1-based list positions: the third key in the list
							// gets 3. A failed load leaves a gap in the numbering.
							assetgroupItem.GroupItemKey = i + 1;
							assetgroupItem.ComponentOrder = i + 1;
							assetGroupItems.Add(assetgroupItem);
						}
					}
				}
				result += OpenWindow(PageUrl);
			}
			return result;
		}
		
		public Result CloseViewRule()
		{
			return base.CloseView(true);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Removed after the base clean-up so the window mode does not carry into the next use
			// of this applet.
			ClearStateValue("_OpenNewWindow");
		}

		public Result OnGridZoom(int assetKey) 
		{
			Result result = Result.Success;
			result += base.OpenApplet("Welririx.AssetManagement.AssetInfoViewerApplet", new object[]{assetKey, true});

			return result;
		}
		public Result OnGridZoom(string assetViewerParams) 
		{
			Result result = Result.Success;
			result += base.OpenApplet("Welririx.AssetManagement.AssetInfoViewerApplet", new object[]{assetViewerParams, true});
			return result;
		}

	}//end of GroupProjectCreatorApplet
}
