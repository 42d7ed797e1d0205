/*
 * Runs a multi-page wizard and its modal views that build a group project. The user picks an
 * activity and adds assets through a lookup applet, and each asset that passes the activity's
 * asset type rules becomes a new work order. The group project and its orders are then saved in
 * nested transactions. SetDefaultValues creates the components once and binds them into CompList.
 * Every other handler fetches them by bind ID, so all handlers work on the same collections. The
 * current page, the user's choices and the save counts are kept in state values so they survive
 * postbacks. Navigation handlers set CurrentPage before calling SetViewPage(PageUrl), because
 * PageUrl is rebuilt from CurrentPage on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.AssetManagement;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Works with the state helpers, CompList and view helpers it inherits. Child applets and
	/// message boxes call back into the public methods below through EventDelegate.
	/// </summary>
	public class GroupProjectApplet : WorkManagementBaseApplet
	{
		/// <summary>
		/// Holds the page names, bind IDs, choice values and result codes that the handlers compare
		/// against. Each applet instance creates its own copy.
		/// </summary>
		protected GroupProjectAppletInfo Info = new GroupProjectAppletInfo();

		/// <summary>
		/// Joins the base path, the group project page folder and the current page name. Because it
		/// reads CurrentPage each time, assign CurrentPage first and then read PageUrl.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + Info.Page_GroupProjectPagePath + this.CurrentPage;
			}
		}

		protected string AssetTypes
		{
			get
			{
				// A missing state value becomes an empty string, so callers can test Length
				// without a null check. The value is written from
				// SecureAssetTypesForActivityDefinition and handed to the asset lookup as its
				// third parameter.
				string assets = (string)GetStateValue("AssetTypes");
				if (assets == null) {	
					assets = "";	
				} 
				return assets;
			}
			set
			{
				SaveStateValue("AssetTypes", value);
			}
		}

		protected string UserChoiceForInvalidAssets
		{
			get
			{
				// Empty means no choice has been stored for the invalid assets page.
				// OnPreviousPage and the summary count both rely on that: an empty choice skips
				// the page when going back, and it never matches the ignore choice when counting.
				string choice = (string)GetStateValue("ChoiceInvalidAssets");
				if (choice == null) {	
					choice = "";
				}	
				return choice;
			}
			set
			{
				SaveStateValue("ChoiceInvalidAssets", value); 
			}
		}

		protected string UserChoiceForExistingWOs
		{
			get
			{
				// Empty means the existing work orders page has not stored a choice.
				// OnPreviousPage then skips that page, and the summary subtracts nothing for
				// existing orders.
				string choice = (string)GetStateValue("ChoiceExistingWOs");
				if (choice == null) {	
					choice = "";
				}
				return choice;
			}
			set
			{
				SaveStateValue("ChoiceExistingWOs", value); 
			}
		}

		protected ArrayList CurrentActionArrayList 
		{
			get
			{
				// When nothing is stored, the getter returns a new empty list without saving it,
				// so changes to that list are not kept. The saved page reads item 0 as a long
				// result code and items 1 and 2 as int counts.
				ArrayList curactlist = (ArrayList)GetStateValue("CurrentActionArrayList");
				if (curactlist == null) {	
					curactlist = new ArrayList();	
				}	
				return curactlist;
			}
				
			set
			{
				SaveStateValue("CurrentActionArrayList", value);
			}
		}

		/// <summary>
		/// The base cleanup runs first, and then the wizard's own keys are dropped. After this, a
		/// restarted wizard has empty choices, no existing group project flag and no pending asset
		/// removals.
		/// </summary>
		protected override void CleanUpStateSettings() 
		{
			base.CleanUpStateSettings();
			ClearStateValue("AssetTypes");
			ClearStateValue("ChoiceInvalidAssets");
			ClearStateValue("ChoiceExistingWOs");
			ClearStateValue("CurrentActionArrayList");
			ClearStateValue("SessionSource");
			ClearStateValue("UsingExistingGP");
			ClearStateValue("foundWO");
			ClearStateValue("PopupSession");
			ClearStateValue("CurrentPage");								
			ClearStateValue("RemoveAssets");
		}

		/// <summary>
		/// Every component is created here and bound under an Info bind ID. All later handlers
		/// fetch the same instances through CompList.GetByID, so this must run before any of them.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;
			try
			{
				res = base.SetDefaultValues();
				if (res.IsSuccess)
				{
					// CompList is cleared first, so a repeated call replaces the bound components
					// instead of adding a second one under the same ID. If the clear fails,
					// nothing is created and its result is returned.
					res = CompList.Clear();
					if (res.IsSuccess)
					{
						//Create all components.
						IGroupProject curGP;
						// The group project and the two work order collections keep their default
						// AutoLoad. Every other component below has AutoLoad set to false.
						curGP = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
						CompList.Add(curGP, Info.Bind_GroupProject);

						IWorkOrder curWO;	//current Work Order
						// This single order is the form's working copy of the chosen activity and
						// milestone. The wizard copies it into each new order it creates.
						curWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
						curWO.AutoLoad = false;
						CompList.Add(curWO, Info.Bind_WorkOrder);

						IWorkOrderCollection curWOC;	//current Work Order Collection
						curWOC = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
						// Holds the orders that CheckExistingWorkOrders finds already in the
						// system for the selected assets. The summary page counts from it.
						CompList.Add(curWOC, Info.Bind_ExistingWorkOrders);

						curWOC = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
						// Holds the orders that belong to the group: new ones built by the wizard
						// and existing ones added by lookup. SaveGroupProject writes this
						// collection.
						CompList.Add(curWOC, Info.Bind_GroupWorkOrders);

						IAssetGroupItemCollection curAGIC;	//current Asset Group Item Collection
						curAGIC = (IAssetGroupItemCollection)NewComponent("Welririx.AssetManagement.AssetGroupItemCollection");
						curAGIC.AutoLoad = false;
						// Three asset item collections follow, for the selected, valid and invalid
						// assets. The summary counts the selected and invalid ones, and
						// AddSelectedAssets fills the selected one.
						CompList.Add(curAGIC, Info.Bind_SelectedAssets);

						curAGIC = (IAssetGroupItemCollection)NewComponent("Welririx.AssetManagement.AssetGroupItemCollection");
						curAGIC.AutoLoad = false;
						CompList.Add(curAGIC, Info.Bind_ValidAssets);

						curAGIC = (IAssetGroupItemCollection)NewComponent("Welririx.AssetManagement.AssetGroupItemCollection");
						curAGIC.AutoLoad = false;
						CompList.Add(curAGIC, Info.Bind_InvalidAssets);

						IAssetGroup curAG;	//current Asset Group
						curAG = (IAssetGroup)NewComponent("Welririx.AssetManagement.AssetGroup");
						curAG.AutoLoad = false;
						CompList.Add(curAG, Info.Bind_AssetGroup);

						IActivityDefinition curAct;	//current Activity
						curAct = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
						curAct.AutoLoad = false;
						CompList.Add(curAct, Info.Bind_Activity);

						ITaskDefinitionCollection curTDC;	//current Task Collection
						curTDC = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
						curTDC.AutoLoad = false;
						CompList.Add(curTDC, Info.Bind_TaskDefinitions);
					}
				}
			}
			catch (Exception e)
			{
				// An exception is shown in an error box and is not turned into a result. The
				// method then returns whatever res held before the throw.
				this.OpenErrorBox(e);
			}
			return res;
		}

		public override Result InitView()
		{
			// Shows the page named by the current value of CurrentPage.
			return SetViewPage(PageUrl);
		}

		/// <summary>
		/// Opens the wizard on a saved group project. The state flag makes SaveGroupProject call
		/// Update instead of Add, and RemoveActivityAssetRule asks before detaching loaded orders.
		/// </summary>
		public Result InitView(int GPkey)
		{
			this.SaveStateValue("UsingExistingGP", true);
			IGroupProject curGp = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
			curGp.GroupProjectKey = GPkey;
			Result res = curGp.LoadByKey();
			if (res.IsSuccess)
			{
				// On a successful load, the group order binding is replaced by the project's own
				// WorkOrders collection, so grid edits go straight into it. The view is opened
				// even when the load failed, and both results are combined.
				CompList.RemoveByID(Info.Bind_GroupWorkOrders);
				CompList.Add(curGp.WorkOrders, Info.Bind_GroupWorkOrders);
			}

			res += InitView();
			return res;
		}

		/// <summary>
		/// Builds the task checkboxes only on the activity task page. It then runs both choice
		/// handlers, so the Next button matches the stored choice after a reload. Each handler runs
		/// only while the result is still a success.
		/// </summary>
		protected override Result InitialLoad(string id) 
		{
			Result res = Result.Success;
			string curPage = (string)GetStateValue("CurrentPage");
            if (curPage.CompareTo(Info.Page_CreateGroupProjectActTask) == 0)
            {
                res = LoadTaskList();
            }

			if (res.IsSuccess) 
			{
				res += OnInvalidAssetChoiceChange();
			}

			if (res.IsSuccess) 
			{
				res += OnExistingWOChoiceChange();
			}
			return res;
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			try
			{
				res = base.InitialLoad();
				if (res.IsSuccess)
				{
					// Turns the page's compiled type name into its file name. For example,
					// "ASP.summary_aspx" becomes "summary.aspx", which can then be compared with
					// the Info page names.
					string curPageName = this.VContext.Page.ViewPage.ToString();
					curPageName = curPageName.Replace("ASP.", "").Replace("_aspx", ".aspx");

					// The check uses IndexOf, so any action whose text contains the create work
					// order action enters this block. The check for the asset group action further
					// down can only be reached when that action's text also contains it.
					if (CurrentAction.IndexOf(Info.Action_CreateWorkOrder) > -1)
					{
						if (curPageName.Equals(Info.Page_CreateGroupSelectActivity))
						{ //1st page
							// The first page fills its activity tree starting from the node named
							// "Root".
							res += PopulateChildNodes("Root");
						}
						else if (curPageName.Equals(Info.Page_CreateGroupActivityAssets))
						{ //2nd page
							if (CurrentAction.Equals(Info.Action_CreateFromSelectedAssetGroups))
							{
								// When starting from asset groups, the activity code box is
								// enabled and the milestone box is disabled.
								// ActivityDefinitionPopupClosed enables the milestone box once an
								// activity is chosen.
								res += EnableControl("ebActivityCode", true);
								res += EnableControl("ebMilestone", false);
							}
						}
						else if (curPageName.Equals(Info.Page_CreateGroupInvalidAssets))
						{ //3rd page
							// Puts the stored choice back into the radio list. Next is enabled
							// only when that choice is to ignore invalid assets.
							if (UserChoiceForInvalidAssets.Length > 0)
							{
								SetControlValue("Choices1", UserChoiceForInvalidAssets);
								if (UserChoiceForInvalidAssets.Equals(Info.Choice_IgnoreInvalidAssets))
								{
									res += Page.AddCommand(new CmdSetInternalButtonDisabled("navNext", false));
								}
							}
						}
						else if (curPageName.Equals(Info.Page_CreateGroupExistingWO))
						{ //4th page
							// On the existing work orders page, any stored choice is enough to
							// enable Next.
							if (UserChoiceForExistingWOs.Length > 0)
							{
								SetControlValue("Choices1", UserChoiceForExistingWOs);
								res += Page.AddCommand(new CmdSetInternalButtonDisabled("navNext", false));
							}
						}
						else if (curPageName.Equals(Info.Page_CreateGroupProjectSummary))
						{ //5th page
							
							// The count of new orders starts at the number of selected assets.
							// Example: 10 selected assets, 3 invalid with the ignore choice, gives
							// 7. Then 2 existing orders with the do-not-duplicate choice gives 5.
							int totalWOs = 0;
							IAssetGroupItemCollection selAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
							if (selAssets != null)
							{
								if (selAssets.Count > 0)
								{
									totalWOs = selAssets.Count;	
									IAssetGroupItemCollection invalidAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_InvalidAssets);
									//If any of the assets are invalid, check if we are skipping them or not
									
									if (invalidAssets != null && invalidAssets.Count > 0) {	
										if (UserChoiceForInvalidAssets.Equals(Info.Choice_IgnoreInvalidAssets)) {	
											totalWOs -= invalidAssets.Count;
										}
									}
								}
							}

							//Are we adding or ignoring WOs already in the system ?
							IWorkOrderCollection existingWOs = (IWorkOrderCollection)CompList.GetByID(Info.Bind_ExistingWorkOrders);
							if (existingWOs != null && existingWOs.Count > 0)
							{
								// The do-not-duplicate choice subtracts every existing order. The
								// add-existing choice subtracts only the orders counted below and
								// reports that number in ttlMsg1.
								if (UserChoiceForExistingWOs.Equals(Info.Choice_DoNotCreateDuplicateWOs))
								{
									totalWOs -= existingWOs.Count;	
								}
								else if (UserChoiceForExistingWOs.Equals(Info.Choice_AddExistingWOs))
								{
									int duplicatesFound = 0;
									foreach (IWorkOrder w in existingWOs)
									{
										// Orders that are not yet loaded are loaded first, so
										// their GroupProject key can be read.
										if (!w.IsLoaded)	{	
											w.LoadByKey();	
										}
										// Each existing order whose group project key is above 1
										// adds to duplicatesFound. For example, 3 such orders
										// subtract 3 from the total and put "3 existing work
										// orders will be added to this group." into the label.
										if (w.GroupProject.GroupProjectKey > 1) {	
											duplicatesFound ++;	
										}
									}
									if (duplicatesFound > 0) {	
										totalWOs -= duplicatesFound;
										Label dupeMsg = (Label)this.FindControl("ttlMsg1");
										if (dupeMsg != null)	{	
											dupeMsg.Text += duplicatesFound.ToString();
											dupeMsg.Text += " existing work orders will be added to this group.";
											dupeMsg.Visible = true;
										}
									}
								}
							}
							// The label is left unchanged when the page has no control with this
							// ID.
							Label ttlNumOfNewWOs = (Label)this.FindControl("ttlNumOfNewWOs");
							if (ttlNumOfNewWOs != null) {	
								ttlNumOfNewWOs.Text = totalWOs.ToString();
							}
						}
						else if (curPageName.Equals(Info.Page_CreateGroupProjectSaved))
						{ //6th page
							// This reads the list that the save step leaves behind. Its first item
							// must be a boxed long equal to the saved result code before items 1
							// and 2 are cast to int.
							if (CurrentActionArrayList.Count > 0)
							{
								//We check if the returned result was the saved result code
								if (CurrentActionArrayList[0] is long && ((long)CurrentActionArrayList[0]) == Info.Result_info_saved_group_project)
								{
									int newWOs = (int)CurrentActionArrayList[1];
									int existingWOs = (int)CurrentActionArrayList[2];
									
									Label ttlMsg1 = (Label)this.FindControl("ttlMsg1");
									if (ttlMsg1 != null)	{	
										// Only non-zero counts add text. For example, 4 new orders
										// and 0 existing orders give "4 work orders were created.
										// ".
										if (newWOs > 0)	{	
											ttlMsg1.Text += newWOs.ToString();
											ttlMsg1.Text += " work orders were created. ";
										}
										if (existingWOs > 0)	{	
											ttlMsg1.Text += existingWOs.ToString();
											ttlMsg1.Text += " existing work orders were added.";
										}
										
										// The label becomes visible whenever it holds any text,
										// including text it had before these additions.
										if (ttlMsg1.Text.Length > 0) {	
											ttlMsg1.Visible = true;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// An exception becomes a severe result with code 1050 that carries the exception.
				// The choice handlers below run only while res still reports success.
				res += new Result(this, 1050L, ResultSeverity.Severe, "There was an error while initializing this page", e);
			}
			if (res.IsSuccess) 
			{
				res += OnInvalidAssetChoiceChange();
			}

			if (res.IsSuccess) 
			{
				res += OnExistingWOChoiceChange();
			}
			return res;
		}

		public Result CloseRule()
		{
			// Closes the modal view and passes false to CloseModalView.
			return this.CloseModalView(false);
		}

		public Result OpenInfoviewer()
		{
			Result res = Result.Success;
			try
			{
				IGroupProject curGP = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
				if (curGP != null) {	
					// Opens the viewer on the current group project key. Nothing happens when the
					// component is not bound.
					res = CallChildApplet("Welririx.WorkManagement.GroupProjectViewerApplet", null, curGP.GroupProjectKey);
				}
			}
			catch (Exception e)
			{
				res = new Result(this, 1053L, ResultSeverity.Severe, "There was an error while opening the InfoViewer", e);
			}
			return res;
		}

		public Result SelectAssetsPopup()
		{
			// The activity is loaded first so that AssetTypes is current before it is passed to
			// the lookup. When there is no activity, the lookup is not opened, and the no-data
			// result is returned with the validation message already set.
			Result res = LoadSelectedActivity();
			if (!res.IsNoDataFound)
			{
				object[] p = new object[3];
				p[0] = true;
				p[1] = false;
				p[2] = this.AssetTypes;
				// The caller's source ID is saved before the child applet opens. The selected rows
				// come back through AddSelectedAssets.
				SaveStateValue("SessionSource", this.VContext.SourceID);
				res = CallChildApplet("Welririx.AssetManagement.AssetLookupApplet", new EventDelegate(AddSelectedAssets), p);
			}
			return res;
		}

		//Loads selected assets to the validated assets collection
		public Result AddSelectedAssets(params object[] objs)
		{
			// The lookup's GridState must arrive as the first argument. Any other input returns
			// NoDataFound and changes nothing.
			Result res = Result.NoDataFound;
			if (objs != null && objs.Length > 0 && objs[0] is GridState) 
			{
				int assetsAddedCount = 0;	//Keep count of added assets to inform user if some asset(s) wasn't added.
				GridState listOfSelAssets = (GridState)objs[0];
				IAssetGroupItemCollection vAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
				// Collects every asset that loaded in this batch, whether or not it was accepted.
				// OnPreAssetsAdditionClose removes these items to undo the whole batch.
				IAssetGroupItemCollection removeAssets = base.NewComponent<IAssetGroupItemCollection>();

				if (vAssets != null) 
				{
					foreach (GridState.GridRow row in listOfSelAssets.SelectedRows) 
					{
						// The order is taken as the collection size plus one when each row is
						// handled. Example: with 3 items held, the new item gets order 4.
						int cpComponentOrder = vAssets.Count;
						Result tmpResult = Result.Success;
						IAssetGroupItem tmpVASGI = (IAssetGroupItem)NewComponent("Welririx.AssetManagement.AssetGroupItem");
						if (tmpVASGI != null) 
						{
							tmpVASGI.AutoLoad = false;
							foreach (GridState.GridCell cell in row.Cells) 
							{
								// Only the first cell bound to a name ending in ".AssetKey" or
								// "rwKey" supplies the asset key. The loop stops after that cell's
								// load.
								if (cell.Column.Bind != null && cell.Column.Bind.ToString().Length > 0 )
								{
									//Asset key ?
									if (cell.Column.Bind.ToString().EndsWith(".AssetKey")||(cell.Column.Bind.ToString().EndsWith("rwKey")))
									{
										tmpVASGI.Asset.AssetKey = Converter.CastToInt(cell.Value);
										tmpResult = tmpVASGI.Asset.LoadByKey();
										break;
									} 
								}
							}
							if(tmpResult.IsSuccess && !tmpResult.IsNoDataFound)
							{
								//Handle these asset types differently
								int assetType = tmpVASGI.Asset.AssetType.AssetType;
								// For the listed asset type codes, extra fields are copied from
								// the row's cells into the item after the asset has loaded.
								if (assetType == 81 || assetType == 21 || assetType == 31 || assetType == 28 || assetType == 68 || 
									assetType == 89 || assetType == 41 || assetType == 96 || assetType == 100) 
								{	
									 
									foreach (GridState.GridCell cell in row.Cells) 
									{
										// A cell without a bind gives an empty field name, which
										// matches none of the fields below.
										string FieldName = cell.Column.Bind != null ? cell.Column.Bind.ToString() : "";
										if (assetType == 81 || assetType == 21 || assetType == 31 || assetType == 28 || assetType == 41) 
										{
											// IndexOf(...) > 0 requires the suffix to appear after
											// at least one leading character. A bind that starts
											// with the suffix itself does not match.
											if (FieldName.IndexOf(".UnitIDAsset.ID") > 0) 
											{
												tmpVASGI.Asset.UnitIDAsset.ID = Converter.CastToString(cell.Value);
											} 
											else if (FieldName.IndexOf(".UnitID2Asset.ID") > 0) 
											{
												tmpVASGI.Asset.UnitID2Asset.ID = Converter.CastToString(cell.Value);
											} 
											else if (FieldName.IndexOf(".ParallelLineNumber") > 0) 
											{
												tmpVASGI.Asset.ParallelLineNumber = Converter.CastToString(cell.Value);
											}
										}
										// Types 68 and 89 copy ID2. Type 100 copies footage from
										// cells bound exactly to "fromFt" and "toFt", parsed as
										// doubles.
										if (assetType == 68 || assetType == 89)
										{
											if (FieldName.IndexOf(".ID2") > 0) 
											{
												tmpVASGI.Asset.ID2 = Converter.CastToString(cell.Value);
											}
										} 
										else if (assetType == 100) 
										{
											if (FieldName == "fromFt") 
											{
												tmpVASGI.FeetFromEntity = Converter.CastToDouble(cell.Value);
											} 
											else if (FieldName == "toFt") 
											{
												tmpVASGI.FeetToEntity = Converter.CastToDouble(cell.Value);
											}
										} 
									}
								}
								// The group item key is the asset key, so the same asset selected
								// twice gets the same key.
								tmpVASGI.GroupItemKey = tmpVASGI.Asset.AssetKey;
								tmpVASGI.ComponentOrder = cpComponentOrder = cpComponentOrder + 1;
								
								//If activity has Unit Types then asset must have Unit Type
								if (CheckUnitTypesExistsForActivity(tmpVASGI.Asset))
								{
									if (!string.IsNullOrEmpty(tmpVASGI.Asset.UnitType) && tmpVASGI.Asset.UnitType.Trim().Length > 0 && DoesUnitTypesMatch(tmpVASGI.Asset))
									{
										vAssets.Add(tmpVASGI);
										assetsAddedCount++;
									}
								}
								else
								{
									vAssets.Add(tmpVASGI);
									assetsAddedCount++;
								}

								removeAssets.Add(tmpVASGI);
							}
						}
					}	
			
					// Example: 5 rows selected and 3 accepted gives a Yes/No prompt. 0 accepted
					// shows a plain message. 5 accepted just refreshes the grid.
					if (assetsAddedCount == 0)
					{
						string massg = "NoneAssetsMatached";
						res += LoadLocalString(ref massg, "NoneAssetsMatached");
						res += OpenMessageBox(massg);
					} 
					else if (assetsAddedCount < listOfSelAssets.SelectedRows.Count)
					{
						string massg = "SomeAssetsMatached";
						// The batch is stored in state so the prompt's callback can remove it
						// after the postback.
						this.SaveStateValue("RemoveAssets", removeAssets);
						res += LoadLocalString(ref massg, "SomeAssetsMatached");
						res +=  OpenMessageBox(massg, CmdShowMessageBox.MessageBoxType.YesNo , new EventDelegate(OnPreAssetsAdditionClose), CmdShowMessageBox.MessageBoxButton.OK);
					}
					else
					{
						GridState gridGroupAssets = (GridState)this.GetControlValue("gridGroupAssets");
						if (gridGroupAssets != null) {	
							gridGroupAssets.Refresh();
						}
					}
				}
			}
			return res;
		}

		public Result OnPreAssetsAdditionClose(params object[] p_ButtonPressed)
		{
			Result res = Result.Success;
			if (p_ButtonPressed != null)
			{
				// The first button value is read as a boolean. A false answer removes every item
				// of the last batch from the selected assets. Items rejected earlier were never
				// added, so removing them has nothing to do.
				bool noOrOk = Converter.StringToBoolean(Converter.CastToString(p_ButtonPressed[0]));
				if (!noOrOk)
				{
					IAssetGroupItemCollection vAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
					if (this.GetStateValue<IAssetGroupItemCollection>("RemoveAssets") != null)
					{
						IAssetGroupItemCollection removedAssets = this.GetStateValue<IAssetGroupItemCollection>("RemoveAssets");
						foreach (IAssetGroupItem pr in removedAssets)
						{
							vAssets.Remove(pr);
						}
					}
				}
				// The grid is refreshed after either answer, so it shows whether the batch was
				// kept.
				GridState gridGroupAssets = (GridState)this.GetControlValue("gridGroupAssets");
				if (gridGroupAssets != null) 
				{
					gridGroupAssets.Refresh();
				}
			}
			return res;
		}

		public Result OnPreWorkOrdersCreationClose(params object[] p_ButtonPressed)
		{
			Result res = Result.Success;
			if (p_ButtonPressed != null) 
			{
				// A false answer clears every order in the group collection, including orders
				// added before this batch. A true answer goes on to OnSaveButton.
				bool noOrOk = Converter.StringToBoolean(Converter.CastToString(p_ButtonPressed[0]));
				if (!noOrOk)
				{
					IWorkOrderCollection vAssets = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
					res = vAssets.Clear();
				}
				else 
				{
					res = OnSaveButton();
				}
			}
			return res;
		}

		/// <summary>
		/// Returns true only when the activity has rows for this asset type and each of them names
		/// a non-blank unit type. If there are no rows, or any row is blank, it returns false. A
		/// failed load leaves the initial true.
		/// </summary>
		private bool CheckUnitTypesExistsForActivity(IAsset Asset)
		{
			IActivityDefinition currActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			bool unitTypesFound = true;
			IActivityAssetTypeCollection curAATC = base.NewComponent<IActivityAssetTypeCollection>();
			curAATC.Activity = currActivity.ActivityDefinitionKey;
			curAATC.AssetType = Asset.AssetType.AssetType;

			Result res = curAATC.Load();
			if (res.IsSuccess)
			{
				if (curAATC.Count > 0)
				{
					foreach (IActivityAssetType currAAT in curAATC)
					{
						if (string.IsNullOrEmpty(currAAT.UnitType) || currAAT.UnitType.Trim().Length == 0)
						{
							unitTypesFound = false;
							break;
						}
					}
				}
				else
				{
					unitTypesFound = false;
				}
			}
			return unitTypesFound;
		}

		/// <summary>
		/// Returns true when any row for the activity and asset type has a unit type exactly equal
		/// to the asset's, compared with == and including case. A failed load returns false.
		/// </summary>
		private bool DoesUnitTypesMatch(IAsset Asset)
		{
			IActivityDefinition currActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			bool unitTypesMatch = false;
			IActivityAssetTypeCollection curAATC = base.NewComponent<IActivityAssetTypeCollection>();
			curAATC.Activity = currActivity.ActivityDefinitionKey;
			curAATC.AssetType = Asset.AssetType.AssetType;

			Result res = curAATC.Load();
			if (res.IsSuccess)
			{
				foreach (IActivityAssetType currAAT in curAATC)
				{
					if (currAAT.UnitType == Asset.UnitType)
					{
						unitTypesMatch = true;
						break;
					}
				}
			}
			return unitTypesMatch;
		}

		//Handles deletion of Assets
		public Result DeleteSelectedAsset()
		{
			Result res = Result.Success;
			GridState gridGroupAssets = (GridState)this.GetControlValue("gridGroupAssets");

			if (gridGroupAssets != null)
			{
				int awgItemKey = 0;
				try
				{
					awgItemKey = Converter.CastToInt(gridGroupAssets.DeletedKeys[0]);
				}
				catch (Exception e)
				{
					res = new Result(this, Info.Error_in_asset_key, ResultSeverity.Error, "Failed to obtain the delete key value.", e);
				}
				// Only keys above 1 are removed from the selected assets, and the removal's result
				// is added to the error result, if any.
				if ( awgItemKey > 1)
				{
					IAssetGroupItemCollection validatedAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
					{
						if (validatedAssets != null) 
						{
							res += validatedAssets.RemoveByKey(awgItemKey);
						}
					}
				}
			}
			return res;
		}

		//Handles Moving on to the next page in the wizard, includes validation
		//Wizard page 1 to 2
		public Result OnNextPage()
		{
			Result res = Result.Success;
            if (CurrentPage.Equals(Info.Page_CreateGroupSelectActivity))
            {
                if (this.ValidatePageControls())
                {
                    // When no activity is found, the page stays put and LoadSelectedActivity has
                    // already set the validation message.
                    res += LoadSelectedActivity();
                    if (!res.IsNoDataFound)
                    {
                        this.AssetTypes = SecureAssetTypesForActivityDefinition("");
                        CurrentPage = Info.Page_CreateGroupActivityAssets;
                        res += SetViewPage(PageUrl);
                    }
                }
            }
            else if (CurrentPage.Equals(Info.Page_CreateGroupProject))
            {
                if (this.ValidatePageControls())
                {
                    //Check any asset not in ValidatedAssetsCompList must be invalid
                    IAssetGroupItemCollection vAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
                    if (vAssets != null)
                    {
                        if (vAssets.Count > 0)
                        {
                            // The asset mismatch code sends the user to the invalid assets page.
                            // The all-assets code leaves a message on the grid. Any other result
                            // is added as it is.
                            Result rs = ValidateSelectedAssets();
                            if (rs.Code == Info.UserError_asset_not_match_activity)
                            {
                                CurrentPage = Info.Page_CreateGroupInvalidAssets;
                                res += SetViewPage(PageUrl);
                            }
                            else if (rs.Code == Info.UserError_all_assets_not_match_activity)
                            {
                                res += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName("gridGroupAssets"), rs.Description));
                            }
                            else
                            {
                                res += rs;
                            }
                            //Load Existing WOs
                            if (rs.IsSuccess)
                            {
                                int foundDupes = 0;
                                // The existing order search runs only when validation succeeded.
                                // Any order it finds sends the user to the existing work orders
                                // page.
                                rs = CheckExistingWorkOrders(out foundDupes);
                                if (foundDupes > 0)
                                {
                                    CurrentPage = Info.Page_CreateGroupExistingWO;
                                    res += SetViewPage(PageUrl);
                                }
                            }
                            // Goes to the summary only when the existing orders page was not
                            // chosen above.
                            if (rs.IsSuccess && !CurrentPage.Equals(Info.Page_CreateGroupExistingWO))
                            {
                                CurrentPage = Info.Page_CreateGroupProjectSummary;
                                res += SetViewPage(PageUrl);
                            }
                        }
                        else
                        {
                            res += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName("gridGroupAssets"), "No assets or activities have been added for this project."));
                        }
                    }
                }
            }
			else if (CurrentPage.Equals(Info.Page_CreateGroupInvalidAssets)) 
			{
				//Check if existing WOs were found
				int foundDupes = 0;
				// From the invalid assets page, the next page depends only on whether existing
				// orders exist for the group's assets. A failed search with nothing found leaves
				// the page unchanged.
				Result rs = CheckExistingWorkOrders(out foundDupes);
				if (foundDupes > 0)
				{
					CurrentPage = Info.Page_CreateGroupExistingWO;
					res += SetViewPage(PageUrl);
				} 
				else if (rs.IsSuccess)
				{
					CurrentPage = Info.Page_CreateGroupProjectSummary;
					res += SetViewPage(PageUrl);
				}
			} 
			else if (CurrentPage.Equals(Info.Page_CreateGroupExistingWO)) 
			{
				//Go to the Group Project Summary
				CurrentPage = Info.Page_CreateGroupProjectSummary;
				res += SetViewPage(PageUrl);

			}

			return res;
		}

		public Result OnCreateGPActTaskPrev()
		{
			Result res = Result.Success;
			// Goes back from the task page to the group project page.
			CurrentPage = Info.Page_CreateGroupProject;
			res += SetViewPage(PageUrl);
			return res;
		}

		public Result OnCreateGPActTaskNext()
		{
			Result res = Result.Success;
			if (this.ValidatePageControls())
			{
				IWorkOrderCollection listWO = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
                if (listWO != null)
                {
                    if (listWO.Count > 0)
                    {
                        IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
                        if (workOrders != null && workOrders.Count > 0)
                        {
                            // Refills the task list from the group's new orders before the task
                            // page is shown. The flag it returns is not used here.
                            CheckActTask();
                        }
                        CurrentPage = Info.Page_CreateGroupProjectActTask;
                        if (res.IsSuccess)
                        {
                            res += SetViewPage(PageUrl);
                        }
                    }
                    else
                    {
                        res += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName("gridActivitiesAndAssets"), "No assets or activities have been added for this project."));
                    }
                }
			}
			return res;
		}

		public Result OnSaveButton()
		{
			Result res = Result.Success;
			// Refuses to save an empty group. When an activity has optional tasks, the task page
			// opens in a 350 by 436 modal window so the user can pick them. Otherwise the group is
			// saved directly.
			if (this.ValidatePageControls())
			{
				IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
            
                if (workOrders != null)
                {
                    if (workOrders.Count > 0)
                    {
                        bool hasTask = CheckActTask();
                        if (hasTask)
                        {
                            CurrentPage = Info.Page_CreateGroupProjectActTask;

                            string title = "OptionalTasks";
                            LoadLocalString(ref title, title);
                            res += OpenModalWindow(PageUrl, 350, 436, title);
                        }
                        else
                        {
                            res += OnSaveGroupProject();
                        }
                    }
                    else
                    {
                        res += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName("gridActivitiesAndAssets"), "No assets or activities have been added for this project."));
                    }
                }
			}
			return res;
		}

		public Result OnSaveGroupProjectFromTasks()
		{
			Result res = Result.Success;
			
			//Save Selected Task
			res = SaveSelectedTask();
			
			res += this.CloseModalView("OnSaveGroupProject");
			return res;
		}

		public Result OnSaveGroupProject()
		{
			Result res = Result.Success;
			IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);

			// res is still Success at this point, so only a missing order collection skips the
			// save.
			if (workOrders != null && res.IsSuccess)
			{
				//Save Group Project 
				res += SaveGroupProject();
				if (res.IsSuccess) 
				{
					//If opened new window, close view, do not go to last page of wizard
					if (GetStateValue("_OpenNewWindow") != null) 
					{
						if ((bool)GetStateValue("_OpenNewWindow")) 
						{
							IGroupProject curGP= (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
							if (curGP != null)
							{
								string s = "SuccessfullyCreated";
								LoadLocalString(ref s, s, curGP.GroupProjectKey.ToString());
								OpenMessageBox(s);
								CloseView(true, curGP.GroupProjectKey);
							}
						} 
						else 
						{	
							CurrentPage = Info.Page_CreateGroupProjectSaved;
							res += SetViewPage(PageUrl);
						}
					} 
					else 
					{
						CurrentPage = Info.Page_CreateGroupProjectSaved;
						res += SetViewPage(PageUrl);
					}
				}
                else if (res.Code == 2714998L)
                {
                    string temp = this.LoadLocalString("GroupProjectHasExpiredAssets");
                    res = this.OpenMessageBox(temp);
                }
			}
			return res;
		}

		public Result SaveSelectedTask()
		{
			Result res = Result.Success;
			ITaskDefinitionCollection activityTask = (ITaskDefinitionCollection)CompList.GetByID(Info.Bind_TaskDefinitions);
			// A new collection receives the checked tasks. It replaces whatever was bound under
			// the check task ID, and SaveGroupProject later reads it to decide which optional
			// tasks to keep.
			ITaskDefinitionCollection selectedTask = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
            GroupArea ga = (GroupArea)this.FindControl("gaTaskList");

			if (activityTask != null) 
			{
				foreach (ITaskDefinition currA in activityTask)
				{
					// This ID must match the "cb" plus task key naming used by LoadTaskList, so
					// each task finds its own checkbox.
					string cbId = "cb" + Convert.ToString(currA.TaskDefinitionKey);
					string cn = GetDecoratedName(cbId);
					bool isin = (bool)this.GetControlValue(cn);
					
					if (isin)
					{
						// Each add overwrites res, so the method returns the result of the last
						// task added.
						res = selectedTask.Add(currA);
					}
				}
			}
			CompList.RemoveByID(Info.Bind_CheckTaskDefinitions);
			CompList.Add(selectedTask, Info.Bind_CheckTaskDefinitions);
			return res;
		}

		/// <summary>
		/// Fills Bind_TaskDefinitions with the tasks of each new order's activity. An activity is
		/// skipped when its tasks were already loaded for an earlier order. Returns true when any
		/// task has a probability of use below 100%.
		/// </summary>
		public bool CheckActTask()
		{
			Result res = Result.Success;
			bool hasTask = false;
			IWorkOrderCollection listOfWorkOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			ITaskDefinitionCollection activityTask = (ITaskDefinitionCollection)CompList.GetByID(Info.Bind_TaskDefinitions);

			if (activityTask != null) 
			{
				if (activityTask.Count > 0) 
				{
					activityTask.Clear();
				}

				string s = string.Empty;
				string t = string.Empty;
				List<string> loadedActivities = new List<string>();
            
				foreach (IWorkOrder currWO in listOfWorkOrders)
				{
					ITaskDefinitionCollection curTDC;
					s = currWO.Activity.ActivityCode.ToString();
					// t holds the last activity code handled and loadedActivities holds every code
					// handled. Example: orders with codes A, A, B, A load tasks for A and B once
					// each.
					if (t != s && !loadedActivities.Contains(s))
					{
						// Only orders numbered 1 or below are treated as new for this check.
						// Existing orders added by lookup have their own numbers and are passed
						// over.
						if (currWO.WorkOrderNumber <= 1)
						{
							t = s;
							loadedActivities.Add(s);
							curTDC = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
							curTDC.ParentActivity = currWO.Activity.ActivityDefinitionKey;

							res = curTDC.Load();
							if (res.IsSuccess && curTDC.Count > 0)
							{
                                foreach (ITaskDefinition currT in curTDC)
                                {
                                    if (!hasTask)
                                    {
                                        // ProbabilityOfUse is taken as a fraction and scaled to
                                        // percent. Example: 0.75 becomes 75, which is below 100
                                        // and marks the task as optional.
                                        double probabilityOfUse = currT.ProbabilityOfUse * 100;
                                        if (probabilityOfUse < 100)
                                        {
                                            hasTask = true;
                                        }
                                    }
                                    activityTask.Add(currT);
                                }

								// The filled task collection is also added to CompList under the
								// check task ID. This happens once for each activity that has
								// tasks.
								CompList.Add(activityTask, Info.Bind_CheckTaskDefinitions);
							}

						}   
					}
				}
			}
			return hasTask;
		}

		/// <summary>
		/// Builds one checkbox and one label row for each task in the bound task list, inside the
		/// gaTaskList area. The list is expected to be filled by CheckActTask first.
		/// </summary>
		public Result LoadTaskList()
		{
			Result res = Result.Success;
			IWorkOrderCollection listOfWorkOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			ITaskDefinitionCollection listOfTasks = (ITaskDefinitionCollection)CompList.GetByID(Info.Bind_TaskDefinitions);

			if (res.IsSuccess)
			{
				if (listOfTasks.Count > 0)
				{
                    GroupArea ga = (GroupArea)this.FindControl("gaTaskList");

					int line = 1;
					string ttlTaskToolTip = "Indicate whether the task is included in the work order.";
                    
                    foreach(ITaskDefinition currT in listOfTasks)
					{
						CheckBox cl = new CheckBox();
						Label cd = new Label();
                        double probabilityOfUse = currT.ProbabilityOfUse * 100;
						string description = currT.Description;
						// Descriptions are cut to their first 30 characters so the checkbox text
						// stays short.
						if (description.Length > 30)
						{
							description = description.Substring(0, 30);
						}
						string taskCode = currT.TaskCode;
						cl.Text = taskCode + " - " + description;
						cl.ID = "cb" + Convert.ToString(currT.TaskDefinitionKey);
						cl.Width = 250;

						// The tooltip is reloaded for every task. Its result overwrites res, so
						// the last load decides the returned result.
						res = LoadLocalString(ref ttlTaskToolTip, "TaskCheckListToolTip");
						cd.ToolTip = ttlTaskToolTip;
						cd.ID = "lbl" + Convert.ToString(currT.TaskDefinitionKey) + currT.TaskCode;
						cd.Text = Convert.ToString(probabilityOfUse) + "%";
                        ITaskDefinition taskDef = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");

						//Check the probability of use
						if (probabilityOfUse >= 50)
						{							
							cl.Checked = true;	
						}
						else
						{
							cl.Checked = false;
						}
                        
						if (ga != null)
						{
                            ga.PositionedControls.AddControlRow(new System.Web.UI.Control[] { cl, cd });
						}
						line ++;
					}
				}
			}
			return res;
		}

		public Result OnPreviousPage()
		{
			Result res = Result.Success;
			if (CurrentPage.Equals(Info.Page_CreateGroupExistingWO))
			{
				// The radio choice is saved before leaving the page, so coming back forward
				// restores it. The back target skips the invalid assets page when no choice was
				// ever stored for it.
				UserChoiceForExistingWOs = Convert.ToString(this.GetControlValue("Choices1"));
				if (UserChoiceForInvalidAssets.Length > 0) {	
					CurrentPage = Info.Page_CreateGroupInvalidAssets;
				} else {	
					CurrentPage = Info.Page_CreateGroupActivityAssets;
				}
				res = SetViewPage(PageUrl);
			}
			else if (CurrentPage.Equals(Info.Page_CreateGroupInvalidAssets))
			{
				UserChoiceForInvalidAssets = Convert.ToString(this.GetControlValue("Choices1"));
				CurrentPage = Info.Page_CreateGroupActivityAssets;
				res = SetViewPage(PageUrl);
			}
			else if(CurrentPage.Equals(Info.Page_CreateGroupProjectSummary))
			{
				// From the summary, the back target is the latest page that stored a choice:
				// existing orders, then invalid assets, then the asset selection page.
				if (UserChoiceForExistingWOs.Length > 0)
				{ 
					CurrentPage = Info.Page_CreateGroupExistingWO;
				}
				else if (UserChoiceForInvalidAssets.Length > 0)
				{
					CurrentPage = Info.Page_CreateGroupInvalidAssets;
				}
				else
				{
					CurrentPage = Info.Page_CreateGroupActivityAssets;
				}
				res = SetViewPage(PageUrl);
			}
			return res;
		}

		public Result OnInvalidAssetChoiceChange()
		{
			Result res = Result.Success;
			// Runs only on the invalid assets page. It stores the picked choice and enables Next
			// for the ignore choice, or disables it for the try-different-activity choice. Any
			// other value leaves the button as it is.
			if (CurrentPage.Equals(Info.Page_CreateGroupInvalidAssets))
			{
				string curChoice = (string)GetControlValue("Choices1");
				if (curChoice != null) 
				{
					this.UserChoiceForInvalidAssets = this.GetControlValue("Choices1").ToString();
					if (curChoice.Equals(Info.Choice_IgnoreInvalidAssets))
					{
						Page.AddCommand(new CmdSetInternalButtonDisabled("navNext", false));
					}
					else if (curChoice.Equals(Info.Choice_TryDifferentActivity))
					{
						Page.AddCommand(new CmdSetInternalButtonDisabled("navNext", true));
					}
				}
			}
			return res;
		}

		public Result OnExistingWOChoiceChange()
		{
			Result res = Result.Success;
			// On the existing work orders page, any picked choice is stored and enables Next.
			if (CurrentPage.Equals(Info.Page_CreateGroupExistingWO))
			{
				string curChoice = (string)GetControlValue("Choices1");
				if (curChoice != null) 
				{
					this.UserChoiceForExistingWOs = this.GetControlValue("Choices1").ToString();
					Page.AddCommand(new CmdSetInternalButtonDisabled("navNext", false));
				}
			}
			return res;
		}

		//Loads Activity and Activity Asset Types
		public Result LoadSelectedActivity()
		{
			Result res = Result.Success;
			
			//Activity 
			IWorkOrder wo = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
			// The working order's activity is loaded by its ID. Callers test IsNoDataFound on the
			// result to decide whether to go on.
			res += wo.Activity.LoadByID();
			if (res.IsSuccess && !res.IsNoDataFound)
			{
				this.AssetTypes = SecureAssetTypesForActivityDefinition("");
			} 
			else 
			{
				// On failure or no data, a localized invalid activity message is attached to the
				// activity code box. AssetTypes keeps its old value.
				Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName("ebActivityCode"), 
					LoadLocalString("InvalidActivity", typeof(GroupProjectApplet)))
					);
			}
			return res;
		}

		public void LoadChildrenRuleLocal()
		{
			LoadChildrenRule();
		}

		public Result ActivityDefinitionPopupSearch()
		{
			Result res = Result.Success;
			object val = this.GetControlValue("ebActivityCode");
			object[] p = new object[1] ;
			p[0] = val;
			SaveStateValue("SessionSource", this.VContext.SourceID);
			// The current activity code is passed to the popup. The chosen code comes back through
			// ActivityDefinitionPopupClosed.
			res = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(ActivityDefinitionPopupClosed), p);
			return res;
		}

		public Result ActivityDefinitionPopupClosed(params object[] objs)
		{
			Result res = Result.Success;
			// Nothing happens unless the popup returns a non-empty string code.
			if (objs != null && objs.Length > 0 && objs[0] is string) 
			{
				string tmpActCode = (string)objs[0];
				if(tmpActCode.Length > 0)
				{
					IActivityDefinition a = (IActivityDefinition)CompList.GetByID(Info.Bind_Activity);
					IWorkOrder wo = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
					if (a != null && wo!= null )
					{
						// The code is loaded twice: into the bound activity and into the working
						// order's activity. CopyFrom and the asset checks later read it from the
						// working order.
						a.ActivityCode = tmpActCode;
						a.Load();
						wo.Activity.ActivityCode = tmpActCode;
						wo.Activity.Load();


						// A milestone key of 0 is replaced by 1 before the milestone's parent is
						// set to the chosen activity's key.
						if (wo.Milestone.MilestoneKey == 0)
						{
							wo.Milestone.MilestoneKey = 1;
						}

						wo.Milestone.ParentActivity.ActivityDefinitionKey = a.ActivityDefinitionKey;
						this.AssetTypes = SecureAssetTypesForActivityDefinition("");
						// The milestone box is enabled only for the asset groups action, which
						// pairs with it being disabled on the second page.
						if (this.CurrentAction.Equals(Info.Action_CreateFromSelectedAssetGroups))
						{
							res +=  this.EnableControl("ebMilestone", true);				
						}
						res += this.SetControlValueContaining("ebStandardWorkOrder", wo.Activity.StandardWorkOrder.Name);
					}
					else
					{
						res = new Result(Info.Error_null_object, ResultSeverity.Error, "The activity or workorder object is undefined.");
					}
				}
			}
			return res;
		}

		public Result SaveGroupProject()
		{
			Result res = Result.Success;
			//Clear the arraylist of current actions
			CurrentActionArrayList.Clear();	
			double totalGroupWOs_Cost = 0;
			IGroupProject listOfSelAssets = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
			ITaskDefinitionCollection curTDC = CompList.GetByID(Info.Bind_CheckTaskDefinitions) as ITaskDefinitionCollection;
			
			if (listOfSelAssets != null)
			{
				// Goes ahead only when Inquire succeeds and either finds no data, which means a
				// new project, or the state flag marks an opened project.
				Result tmpGPres = listOfSelAssets.Inquire();
				object existingGP = GetStateValue("UsingExistingGP");
				// This runs when Inquire finds no data, or when the wizard was opened on an
				// existing group project, which is then updated.
				if (tmpGPres.IsSuccess && (tmpGPres.IsNoDataFound || (existingGP != null && (bool)existingGP)))	//new or opened group project
				{
					//Begin Transaction
					res += listOfSelAssets.BeginTransaction("SaveGroupProject");
					if (res.IsSuccess)
					{
						bool usingExistingGP = false;
						object o = GetStateValue("UsingExistingGP");
						if (o != null)
						{
							usingExistingGP = (bool)o;
						}

						if (!usingExistingGP)
						{
							res += listOfSelAssets.Add();
						}
						else 
						{
							res += listOfSelAssets.Update();
						}

						if (res.IsSuccess)
						{
							IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
							if (workOrders != null)
							{
								res += workOrders.BeginTransaction("SaveWorkOrders");
								if (res.IsSuccess)
								{
									//Save all new workorders
									bool addedNewWorkOrder = false;
									foreach(IWorkOrder currWO in workOrders)
									{
										addedNewWorkOrder = false;
										currWO.GroupProject = listOfSelAssets;
										// Orders numbered above 1 already exist and are validated
										// and updated. Others are added, from the standard work
										// order stored in state when its key is above 1.
										if (currWO.WorkOrderNumber > 1)
										{
											res += currWO.ValidateAndUpdate();
										}
										else
										{
											int standardWOkey = Converter.CastToInt(GetStateValue("StandardWorkOrderKey"));

											// A positive average production per order sets the
											// planned quantity before the add.
											if (currWO.Activity.AverageProductionPerWorkOrder > 0)
											{
												currWO.PlannedQuantity = currWO.Activity.AverageProductionPerWorkOrder;
											}

											if (standardWOkey > 1)
											{
												res += currWO.Add(standardWOkey);
											}
											else
											{
												res += currWO.Add();
											}
                                            
											addedNewWorkOrder = true;
										}

										// The first failure stops the loop. The order transaction
										// is then rolled back below, and the group transaction
										// after it.
										if (!res.IsSuccess)
										{
											break;
										}

										//Try to add estimated Costs
										if (addedNewWorkOrder && currWO.Activity.ActivityCode != string.Empty)
										{
											ITaskDefinitionCollection taskDefToSave = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
											ITaskDefinitionCollection taskDefInAct = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
											taskDefInAct.ParentActivity = currWO.Activity.ActivityDefinitionKey;
											res = taskDefInAct.Load();
											if (res.IsSuccess && taskDefInAct.Count >0)
											{
                                                //Check if probability is less than 100.
                                                //If so, check whether it has undone by user
                                                if (curTDC != null)
                                                {
                                                    foreach (ITaskDefinition currTD in taskDefInAct)
                                                    {
                                                        bool isOptional = false;
                                                        // Tasks below 100% are kept only when the user
                                                        // checked them in the task list. Tasks at 100% are
                                                        // always kept. When no checked list is bound, no
                                                        // task is kept.
                                                        if (currTD.ProbabilityOfUse * 100 < 100)
                                                        {
                                                            foreach (ITaskDefinition opTD in curTDC)
                                                            {
                                                                //check task id to see if they are the same
                                                                if (currTD.TaskDefinitionKey == opTD.TaskDefinitionKey)
                                                                {
                                                                    isOptional = true;
                                                                    break;
                                                                }
                                                            }

                                                        }
                                                        else // if probability is not less than 100 always add task
                                                        {
                                                            isOptional = true;
                                                        }

                                                        if (isOptional) { taskDefToSave.Add(currTD); }
                                                    }
                                                }

												// The cost total is passed by ref and shared across
												// the loop rather than reset for each order, so the
												// test below sees the running total.
												res += taskDefToSave.AddEstCosts(ref totalGroupWOs_Cost, currWO);
												
												if (res.IsSuccess && totalGroupWOs_Cost > 0 && res.IsSuccess)
												{
													// The estimated cost is written in its own provider
													// transaction, named UpdateWO, inside the outer
													// transactions.
													res = currWO.GetProvider().BeginTransaction("UpdateWO");
													if(res.IsSuccess)
													{
														currWO.UpdateEstimatedCost(true);
														if (res.IsSuccess) 
														{
															res += currWO.GetProvider().Commit("UpdateWO");
														} 
														else 
														{
															res += currWO.GetProvider().Rollback("UpdateWO");
														}
													}

												}
											}
										}
									}	//End of foreach work order
									// The order transaction is committed or rolled back by itself.
									// The outer group project transaction then follows the
									// combined result.
									if (res.IsSuccess)
									{
										res += workOrders.CommitTransaction("SaveWorkOrders");
									}
									else
									{
										res += workOrders.RollBackTransaction("SaveWorkOrders");
									}
								}
							}
						}
					}
					if (res.IsSuccess)
					{
						res += listOfSelAssets.CommitTransaction("SaveGroupProject");
					}

					if(res.HasFailed)
					{
						res += listOfSelAssets.RollBackTransaction("SaveGroupProject");
					}

				}
			}
			return res;
		}

		public Result AddActivitiesAndAssetsRule()
		{
			//Clean up child infor and refresh them
			IWorkOrder wo = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
			// The working order, the activity and the selected assets are cleared so the modal
			// starts empty. The modal opens on the activity assets page at 730 by 561.
			wo.Clear();
			IActivityDefinition act = (IActivityDefinition)CompList.GetByID(Info.Bind_Activity);
			act.Clear();
			IAssetGroupItemCollection listOfSelAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
			listOfSelAssets.Clear();
			
			Result res = OpenModalWindow(this.PagePath + Info.Page_GroupProjectPagePath + Info.Page_CreateGroupActivityAssets, 
				730, 561, "Add Activities and Assets");
			return res;
		}

		public Result RemoveActivityAssetRule()
		{
			IWorkOrderCollection listOfSelAssets = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			IWorkOrder foundWo = null;
			Result res = Result.Success; 
			GridState gridActivitiesAndAssets = (GridState)this.GetControlValueContaining("gridActivitiesAndAssets");
			
			bool UsingExistingGP = false;
			object o = GetStateValue("UsingExistingGP");
			if (o != null)	
			{	
				UsingExistingGP = (bool)o;
			}

			// Grid row numbers are stored in each order's group project key. If several orders
			// match the deleted keys, the last match is the one acted on, so one order is handled
			// per call.
			foreach (int delGCpKey in gridActivitiesAndAssets.DeletedKeys)
			{
				foreach (IWorkOrder curA in listOfSelAssets)
				{
					if (curA.GroupProject.GroupProjectKey == delGCpKey)
					{	
						foundWo = curA;
					}
				}
			}
			
			if (foundWo != null)
			{
				// Orders of a new project, or orders not loaded from the database, are simply
				// removed. For a loaded order of an opened project, the user chooses in a child
				// applet whether to delete it or detach it.
				if (!UsingExistingGP || !foundWo.IsLoaded)
				{
					listOfSelAssets.Remove(foundWo);
					res += gridActivitiesAndAssets.Refresh();
				}
				else
				{
					SaveStateValue("foundWO", foundWo);
					res += CallChildApplet("Welririx.WorkManagement.DeleteOrDetachWorkOrderApplet", new EventDelegate(OnDetachOrDeleteReturn), foundWo.Activity.ActivityCode, foundWo.Asset.ID);
				}
			}
			return res;
		}

		public Result AddExistingWORule()
		{
			// The lookup returns the chosen order numbers through AfterLookupWorkOrders.
			Result res = CallChildApplet("Welririx.WorkManagement.GroupProjectWorkOrderLookupApplet", new EventDelegate(AfterLookupWorkOrders));
			return res;
		}

		public Result DeleteSelectedWorkOrders()
		{
			Result res = Result.Success;
			IWorkOrderCollection curWOs = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			GridState gridActivitiesAndAssets = (GridState)this.GetControlValueContaining("gridActivitiesAndAssets");
			
			foreach (int k in gridActivitiesAndAssets.SelectedKeys)
			{
				// For each selected row number, the first order carrying that number is removed,
				// and the grid is refreshed once at the end.
				IWorkOrder foundWO = curWOs.Cast<IWorkOrder>().FirstOrDefault(x => x.GroupProject.GroupProjectKey == k);
				if (foundWO != null)
				{
					curWOs.Remove(foundWO);
				}
			}
			res += gridActivitiesAndAssets.Refresh();
			return res;
		}

		public Result AfterLookupWorkOrders(params object[] parms)
		{
			Result res = Result.Success;
			string s = string.Empty;
			
			IWorkOrderCollection groupWOs = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			GridState gridActivitiesAndAssets = (GridState)this.GetControlValueContaining("gridActivitiesAndAssets");

			if (parms.Length > 0) 
			{
				// The lookup returns order numbers joined by colons. For example, "120:135" adds
				// two orders, unless either number is already in the group, in which case a
				// localized duplicate message is shown for that number.
				string[] workOrders = ((string)parms[0]).Split(':');
				foreach (string tmpWO in workOrders)
				{
					if (IsDuplicate(groupWOs, Converter.ConvertToInt32(tmpWO)))
					{
						s = ServerApplication.Strings.LoadLocalString("DuplicateWO", this);
						OpenMessageBox(string.Format(s, tmpWO));
					}
					else
					{
						IWorkOrder wo = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
						wo.WorkOrderNumber = int.Parse(tmpWO);
						Result tmpRes = wo.LoadByKey();
						if (tmpRes.IsSuccess)
						{
							// A loaded order gets the next grid row number so that delete handlers
							// can find it. A failed load adds its result and the order is skipped.
							wo.GroupProject.GroupProjectKey = NextRowNumber(groupWOs);
							res += groupWOs.Add(wo);
						}
						else
						{
							res += tmpRes;
						}
					}
				}
			}
			res += gridActivitiesAndAssets.Refresh();
			return res;
		}

		/// <summary>
		/// The next row number of the orders grid: one above the highest held, so the number of a
		/// removed row is never given twice.
		/// </summary>
		private int NextRowNumber(IWorkOrderCollection workOrders)
		{
			// Example: row numbers 1, 2 and 5 give 6. An empty collection gives 1.
			return workOrders.Cast<IWorkOrder>().Select(x => x.GroupProject.GroupProjectKey).DefaultIfEmpty(0).Max() + 1;
		}

		private bool IsDuplicate(IWorkOrderCollection pWOCollection, int pWoNumber)
		{
			bool exists = false;

			// Compares by work order number only and stops at the first match.
			foreach (IWorkOrder x in pWOCollection )
			{
				if (x.WorkOrderNumber == pWoNumber)
				{
					exists = true; 
					break;
				}
			}

			return exists;
		}

		public Result OnDetachOrDeleteReturn(params object[] parms) 
		{ 
			IWorkOrderCollection curWOs = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			IWorkOrder curWo;
			Result res = Result.Success;

			// "Deleted" removes the order from the group and deletes it. "Detached" removes it,
			// clears its group project, and updates it in its own transaction. The grid is
			// refreshed in every case.
			if(parms.Length > 0) 
			{
				curWo = (IWorkOrder) GetStateValue("foundWO");
				if((string)parms[0] == "Deleted")
				{
					res += curWOs.Remove(curWo);
					res += curWo.DeleteWorkOrder();
				}
				else if((string)parms[0] == "Detached")
				{
					res += curWOs.Remove(curWo);
					curWo.GroupProject = null;
					res +=curWo.BeginTransaction("updateWo");
					if(res.IsSuccess)
					{
						 res +=curWo.Update();
					}

					if(res.IsSuccess)
					{
						res +=curWo.CommitTransaction("updateWo");
					}

					if(res.HasFailed)
					{
						res +=curWo.RollBackTransaction("updateWo");
					}
				}
			}

			GridState gridActivitiesAndAssets = (GridState)this.GetControlValueContaining("gridActivitiesAndAssets");
			res += gridActivitiesAndAssets.Refresh();
			return res;
		}

		public Result OnSelectActivityAndAssets()
		{
			Result res = ValidateChildApplets();
			// Continues only when the child applet checks succeed with Information severity and
			// the page controls are valid.
			if (res.IsSuccess && res.Severity == ResultSeverity.Information) 
			{
				if (ValidatePageControls())
				{
					res += LoadSelectedActivity();
					//If existing activity
					if (!res.IsNoDataFound)
					{
						//Scan Assets against modal activity
						GridState gridGroupAssets = (GridState)this.GetControlValue("gridGroupAssets");
						IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
						IWorkOrder activityAndMilestone = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
						IAssetGroupItemCollection listOfSelAssets = (IAssetGroupItemCollection)gridGroupAssets.DataSource;
						// With no assets, one order is built from the working order with no asset.
						// Its planned quantity falls back to 1 when the activity has no positive
						// average production.
						if (ValidStandardWorkOrder(activityAndMilestone.Activity.ActivityCode))
						{
							bool hasInvalidAssets = false;
							string invAssetId = null;
							string invAssetTp = null;

							//Activity WOs without any asset
							if (listOfSelAssets.Count == 0)
							{
								IWorkOrder newWo = (IWorkOrder)workOrders.NewChild();
								if (newWo != null)
								{
									res += newWo.CopyFrom(activityAndMilestone);
									if (res.IsSuccess) 
									{
										// The row number is one above the highest held, and it
										// is later used to find the row for deletes.
										newWo.GroupProject.GroupProjectKey = NextRowNumber(workOrders);
										if (activityAndMilestone.Activity.AverageProductionPerWorkOrder > 0)
										{
											newWo.PlannedQuantity = activityAndMilestone.Activity.AverageProductionPerWorkOrder;
										} 
										else 
										{
											newWo.PlannedQuantity = 1;
										}

										newWo.UnitOfMeasure = activityAndMilestone.Activity.AverageDailyProductionUnit;
									}
								}
							}	// Activity WOs with Assets
							else 
							{
								foreach (IAssetGroupItem curAGI in listOfSelAssets) 
								{
									bool validAsset = false;
									IActivityAssetTypeCollection activityAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
									activityAssetTypes.Activity = activityAndMilestone.Activity.ActivityDefinitionKey;
									// First the activity's asset type rows are loaded without an
									// asset type. If there are none, the activity accepts any
									// asset.
									res = activityAssetTypes.Load();
		
									//Accept any asset on activity with none activity asset types defined.
									if (res.IsSuccess && res.IsNoDataFound)
									{
										validAsset = true;
									}
									else
									{
										activityAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
										activityAssetTypes.Activity = activityAndMilestone.Activity.ActivityDefinitionKey;
										activityAssetTypes.AssetType = curAGI.Asset.AssetType.AssetType;
										res = activityAssetTypes.Load();
									
										//Accept any asset on activity with unittypes defined but match of asset account defined
										if (res.IsSuccess && res != Result.NoDataFound) 
										{
											foreach(IActivityAssetType curAAT in activityAssetTypes) 
											{
												if (string.IsNullOrEmpty(curAAT.UnitType) || curAAT.UnitType == curAGI.Asset.UnitType)
												{
													validAsset = true;
													break;
												}
											}
										}
									}
									
									if (validAsset)
									{
										IWorkOrder newWo = (IWorkOrder)workOrders.NewChild();
										if (newWo != null)
										{
											res += newWo.CopyFrom(activityAndMilestone);
											if (res.IsSuccess) 
											{
												newWo.GroupProject.GroupProjectKey = NextRowNumber(workOrders);
												newWo.Asset.AssetKey = curAGI.Asset.AssetKey;
												newWo.AssetType = curAGI.Asset.AssetType;
												newWo.LinearFromFeet = curAGI.FeetFromEntity;
												// Feet are converted with 0.3048 meters per foot.
												// Example: 100 feet becomes 30.48 meters.
												newWo.LinearFromMeters = curAGI.FeetFromEntity * 0.3048;
												newWo.LinearToFeet = curAGI.FeetToEntity;
												newWo.LinearToMeters = curAGI.FeetToEntity * 0.3048;
												if (activityAndMilestone.Activity.AverageProductionPerWorkOrder > 0)
												{
													newWo.PlannedQuantity = activityAndMilestone.Activity.AverageProductionPerWorkOrder;
												} 
												else 
												{
													newWo.PlannedQuantity = 1;
												}
                                                newWo.UnitOfMeasure = activityAndMilestone.Activity.AverageDailyProductionUnit;
											}
										}
									} 
									else 
									{
										hasInvalidAssets = true;
										invAssetId = curAGI.Asset.ID;
										invAssetTp = activityAndMilestone.Activity.ActivityCode;
										// The first invalid asset stops the loop and is named in
										// the message. Orders built for earlier assets stay in the
										// collection, and the modal stays open.
										break;
									}
								}
							}

							if (hasInvalidAssets) 
							{
								string con = LoadLocalString("InvalidAssetActivity", invAssetId, invAssetTp);
								res += OpenMessageBox(con);
							} 
							else 
							{
								// When every asset was valid, the modal closes and passes the name
								// RefreshMainGrid.
								res +=  CloseModalView("RefreshMainGrid"); 
							}
						}
					}
				}
			}
			return res;	
		}

		public Result RefreshMainGrid()
		{
			Result res = Result.Success;
			GridState gridActivitiesAndAssets = (GridState)this.GetControlValue("gridActivitiesAndAssets");

			if (gridActivitiesAndAssets != null)
			{
				res += gridActivitiesAndAssets.Refresh();
			}
			return res;
		}

		public Result OnSelectActivityAndAssetsFromAssets()
		{
			// Rebuilds the whole order list from the assets in the grid. Every valid asset gets an
			// order, and invalid ones are skipped instead of stopping the loop.
			Result res = ValidateChildApplets();
			if (res.IsSuccess && res.Severity == ResultSeverity.Information) 
			{
				//Check if activity selected is valid
				res += LoadSelectedActivity();
				
				//If existing activity
				if (!res.IsNoDataFound)
				{
					//Scan Assets against modal activity
					GridState gridGroupAssets = (GridState)this.GetControlValue("gridGroupAssets");
					IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
					IWorkOrder activityAndMilestone = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
					IAssetGroupItemCollection listOfSelAssets = (IAssetGroupItemCollection)gridGroupAssets.DataSource;
						
					if (ValidStandardWorkOrder(activityAndMilestone.Activity.ActivityCode)) 
					{
						res += workOrders.Clear();
						int validWorkorderCount = 0;

						if (res.IsSuccess)
						{
							foreach (IAssetGroupItem curAGI in listOfSelAssets) 
							{
								bool validAsset = false;
								IActivityAssetTypeCollection activityAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
								activityAssetTypes.Activity = activityAndMilestone.Activity.ActivityDefinitionKey;
								res = activityAssetTypes.Load();
		
								//Accept any asset on activity with none activity asset types defined.
								if (res.IsSuccess && res.IsNoDataFound)
								{
									validAsset = true;
								}
								else
								{
									activityAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
									activityAssetTypes.Activity = activityAndMilestone.Activity.ActivityDefinitionKey;
									activityAssetTypes.AssetType = curAGI.Asset.AssetType.AssetType;
									res = activityAssetTypes.Load();
									
									//Accept any asset on activity with unittypes defined but match of asset account defined
									if (res.IsSuccess && res != Result.NoDataFound) 
									{
										foreach(IActivityAssetType curAAT in activityAssetTypes) 
										{
											if (string.IsNullOrEmpty(curAAT.UnitType) || curAAT.UnitType == curAGI.Asset.UnitType)
											{
												validAsset = true;
												break;
											}
										}
									}
								}
									
								if (validAsset)
								{
									validWorkorderCount ++;
									IWorkOrder newWo = (IWorkOrder)workOrders.NewChild();
									if (newWo != null)
									{
										res += newWo.CopyFrom(activityAndMilestone);
										if (res.IsSuccess) 
										{
											newWo.GroupProject.GroupProjectKey = NextRowNumber(workOrders);
											newWo.Asset.AssetKey = curAGI.Asset.AssetKey;
											newWo.AssetType = curAGI.Asset.AssetType;
											newWo.LinearFromFeet = curAGI.FeetFromEntity;
											newWo.LinearFromMeters = curAGI.FeetFromEntity * 0.3048;
											newWo.LinearToFeet = curAGI.FeetToEntity;
											newWo.LinearToMeters = curAGI.FeetToEntity * 0.3048;
											if (activityAndMilestone.Activity.AverageProductionPerWorkOrder > 0)
											{
												newWo.PlannedQuantity = activityAndMilestone.Activity.AverageProductionPerWorkOrder;
											} 
											else 
											{
												newWo.PlannedQuantity = 1;
											}
											newWo.UnitOfMeasure = activityAndMilestone.Activity.AverageDailyProductionUnit;
										}
									}
								}
							}

							// Example: 4 assets with 3 valid ask the user whether to go on,
							// through OnPreWorkOrdersCreationClose. With 0 valid, a message is
							// shown and nothing is saved. With all 4 valid, the save goes ahead.
							if (validWorkorderCount == 0)
							{
								string msg = "NoneWorkOrdersMatached";
								res += LoadLocalString(ref msg, "NoneWorkOrdersMatached");
								res += OpenMessageBox(msg);
							} 
							else if (validWorkorderCount < listOfSelAssets.Count)
							{
								string msg = "SomeWorkOrdersMatached";
								res += LoadLocalString(ref msg, "SomeWorkOrdersMatached");
								res +=  OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.YesNo , new EventDelegate(OnPreWorkOrdersCreationClose), CmdShowMessageBox.MessageBoxButton.OK);
							}
							else
							{
								res += OnSaveButton();
							}
						}
					}
				}
			}
			return res;	
		}

		public Result OnSelectActivityAndAssetsFromAssetsOnly()
		{
			//Check if activity selected is valid
			Result res = LoadSelectedActivity();
			
			//If existing activity
			if (!res.IsNoDataFound)
			{
				//Scan Assets against modal activity
				GridState gridGroupAssets = (GridState)this.GetControlValue("gridGroupAssets");
				IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
				IWorkOrder activityAndMilestone = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
				IAssetGroupItemCollection listOfSelAssets = (IAssetGroupItemCollection)gridGroupAssets.DataSource;
				bool hasInvalidAssets = false;
				string invAssetId = null;
				string invAssetTp = null;
						
				foreach (IAssetGroupItem curAGI in listOfSelAssets) 
				{
					bool validAsset = false;
					IActivityAssetTypeCollection activityAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
					activityAssetTypes.Activity = activityAndMilestone.Activity.ActivityDefinitionKey;
					res = activityAssetTypes.Load();

					//Accept any asset on activity with none activity asset types defined.
					if (res.IsSuccess && res.IsNoDataFound)
					{
						validAsset = true;
					}
					else
					{
						activityAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
						activityAssetTypes.Activity = activityAndMilestone.Activity.ActivityDefinitionKey;
						activityAssetTypes.AssetType = curAGI.Asset.AssetType.AssetType;
						res = activityAssetTypes.Load();
						
						//Accept any asset on activity with with match of asset account defined
						if (res.IsSuccess && res != Result.NoDataFound) 
						{
							validAsset = true;
						}
					}
							
					if (validAsset)
					{
						IWorkOrder newWo = (IWorkOrder)workOrders.NewChild();
						if (newWo != null)
						{
							res += newWo.CopyFrom(activityAndMilestone);
							if (res.IsSuccess) 
							{
								newWo.GroupProject.GroupProjectKey = NextRowNumber(workOrders);
								newWo.Asset.AssetKey = curAGI.Asset.AssetKey;
								newWo.AssetType = curAGI.Asset.AssetType;
								newWo.LinearFromFeet = curAGI.FeetFromEntity;
								newWo.LinearFromMeters = curAGI.FeetFromEntity * 0.3048;
								newWo.LinearToFeet = curAGI.FeetToEntity;
								newWo.LinearToMeters = curAGI.FeetToEntity * 0.3048;
								if (activityAndMilestone.Activity.AverageProductionPerWorkOrder > 0)
								{
									newWo.PlannedQuantity = activityAndMilestone.Activity.AverageProductionPerWorkOrder;
								} 
								else 
								{
									newWo.PlannedQuantity = 1;
								}
								newWo.UnitOfMeasure = activityAndMilestone.Activity.AverageDailyProductionUnit;
							}
						}
					} 
					else 
					{
						hasInvalidAssets = true;
						invAssetId = curAGI.Asset.ID;
						invAssetTp = activityAndMilestone.Activity.ActivityCode;
						break;
					}
				}

				if (hasInvalidAssets) 
				{
					// The first invalid asset clears every order in the group collection and shows
					// a message naming the asset and the activity, so nothing is saved.
					workOrders.Clear();
					res += OpenMessageBox("Asset " + invAssetId + " is not valid for activity " + invAssetTp + ".  No work order will be created for this asset and this activity.");
				} 
				else 
				{
					res += OnSaveButton();
				}
			}
			return res;
		}

		protected Result ValidateSelectedAssets()
		{
			//Check any asset not in ValidatedAssetsCompList must be invalid
			Result rs = Result.Success;
			string allowedAssetTypes = this.AssetTypes + ",";
			IWorkOrderCollection wosToSave = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			
			if (wosToSave !=null)
			{
				// Each group order's asset type must appear among its activity's allowed asset
				// types. Every mismatch adds a Fatal result with the mismatch code and the asset
				// and activity in its text.
				foreach (IWorkOrder curWO in wosToSave)
				{	
					IActivityAssetTypeCollection actAssTypes = curWO.Activity.AllowedAssets;
					Welririx.AssetManagement.IAssetType curAselected = curWO.Asset.AssetType;
					bool match = false;
				
					foreach ( IActivityAssetType j in actAssTypes)
					{
						if (!match)
						{
							// Asset types are compared by key, so separate instances of the same
							// type match.
							if (j.AssetType.AssetType == curAselected.AssetType) 
							{
								match = true;
							}							
						}
					}
					
					if (!match)
					{
						rs += new Result(
							Info.UserError_asset_not_match_activity, ResultSeverity.Fatal, "Asset " + curWO.Asset.ID + 
							" is not valid for activity " + curWO.Activity.ActivityCode);
					}
				}
			}
			return rs;
		}

		protected Result CheckExistingWorkOrders(out int found)
		{
			Result res = Result.Success;
			DBOperativeCollection conditions = new DBOperativeCollection();
			DBOperativeCollection compoundConditions = new DBOperativeCollection();
			DataSetPager pager = null;
			IWorkOrderCollection workOrders = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
			ArrayList selectedKeys = new ArrayList(0);
			if (workOrders != null)
			{
				foreach (IWorkOrder curWO in workOrders)
				{
					// The asset key of every group order goes into the search, including orders
					// that have no asset yet.
					selectedKeys.Add(curWO.Asset.AssetKey);
				}
			}
			found = 0;

			if (selectedKeys.Count > 0) 
			{
				// Searches for orders on any of these assets whose IsCompleted field matches a
				// nested pair of conditions: one for null and one for "N".
				conditions.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.WorkOrderNumber"));
				DBOperativeCollection compoundCondition = new DBOperativeCollection();
				compoundCondition.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.IsNull, "null"));
				compoundCondition.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.Equals , "N"));
				compoundConditions.Add(new IDOpNestCollection(compoundCondition, Concatinator.And, Concatinator.Blank));
				compoundConditions.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.AssetKey", ComparisonOperator.In, selectedKeys));
				res += GetSearchResults(out pager, conditions, compoundConditions);

			
				if (res.IsSuccess)
				{
					// found is the number of rows returned. The first column of each row becomes
					// the number of a new child in the existing orders collection, which the
					// summary page then counts.
					found = pager.Tables[0].Rows.Count;
					if (found > 0)
					{
						IWorkOrderCollection allWOsCreated = (IWorkOrderCollection)CompList.GetByID(Info.Bind_ExistingWorkOrders);
						foreach (DataRow row in pager.Tables[0].Rows)
						{
							IWorkOrder newWo = (IWorkOrder)allWOsCreated.NewChild();
							if (newWo != null)
							{
								newWo.WorkOrderNumber = Converter.CastToInt(row[0]);
							}
						}
					}
				}
			}
			return res;
		}

		public Result LoadGroupProjectList(bool ClearListFirst, ComponentList CL) 
		{ 
			Result res = Result.Success;
			IWorkOrderCollection groupWOs = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);

			// Copies display fields from each work order entry of CL into new children of the
			// group collection. Entries that are not work orders are skipped, and each copy gets
			// the next grid row number.
			if (ClearListFirst) 
			{	
				res = groupWOs.Clear();			
			}

			if (res.IsSuccess) 
			{
				foreach (DictionaryEntry entry in CL) 
				{
					if (entry.Value is IWorkOrder)
					{
						IWorkOrder wo = (IWorkOrder)entry.Value;
						IWorkOrder a = (IWorkOrder)groupWOs.NewChild();
						// The source's primary key becomes both the order number and the primary
						// key of the copy.
						a.WorkOrderNumber = Welririx.Core.Converter.CastToInt(wo.PrimaryKey);
						a.PrimaryKey = Welririx.Core.Converter.CastToInt(wo.PrimaryKey);
						a.Asset.ID = wo.Asset.ID;
						a.AssetType.Description = wo.AssetType.Description;
						a.Asset.UnitDesc = wo.Asset.UnitDesc;
						a.Activity.ActivityCode = wo.Activity.ActivityCode;
						a.GroupProject.GroupProjectKey = NextRowNumber(groupWOs);
						
						if (!res.IsSuccess)
						{
							break;
						}
					}

				}
				if (res.IsSuccess) 
				{
					// The grid is refreshed only when copying succeeded and the grid control is
					// found.
					GridState gridActivitiesAndAssets = (GridState)this.GetControlValue("gridActivitiesAndAssets");
					if (gridActivitiesAndAssets != null)
					{
						gridActivitiesAndAssets.Refresh();
					}
				}
			}
			return res;
		} 
	}
}
