using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Search;
using Welririx.Core.Business;
using Welririx.Core.Settings;
using Welririx.Core.Logging;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.State;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for GroupProjectLookupApplet.
	/// </summary>
	public class GroupProjectLookupApplet : SearchApplet
	{
		#region Private Properties

		private GroupProjectAppletInfo Info = new GroupProjectAppletInfo();

		private char[] ValidSqlWildcards
		{
			get { return new char[] { '?', '%' }; }
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// The URL is built from PagePath, the group project folder and whichever page CurrentPage
		/// names, so changing CurrentPage before a window opens decides which page loads.
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + Info.Page_GroupProjectPagePath + CurrentPage; }
		}

		protected string CurrentPage
		{
			get
			{
				// State can be cleared by CleanUpStateSettings, so a missing value falls back to
				// an empty page name instead of null.
				string currentPage = (string)GetStateValue("CurrentPage");
				if (currentPage == null)
				{
					currentPage = "";
				}
				return currentPage;
			}
			set
			{
				SaveStateValue("CurrentPage", value);
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Rebuilds the component list on every default reset; the bind names registered here must
		/// match the bindings the search pages use.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			try
			{
				result = base.SetDefaultValues();
				if (result.IsSuccess)
				{
					result = CompList.Clear();
					if (result.IsSuccess)
					{
						IGroupProject groupProject = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
						CompList.Add(groupProject, Info.Bind_GroupProject);

						IWorkOrder workOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
						CompList.Add(workOrder, Info.Bind_WorkOrder);

						IGroupProjectCollection _groupProjectColl = (IGroupProjectCollection)NewComponent("Welririx.WorkManagement.GroupProjectCollection");
						CompList.Add(_groupProjectColl, "GroupProjectColl");

						IWorkOrderCollection _workOrderColl = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
						CompList.Add(_workOrderColl, "WorkOrderColl");
					}
				}
			}
			catch (Exception exception)
			{
				OpenErrorBox(exception);
			}
			return result;
		}

		public override Result InitView()
		{
			CurrentPage = Info.Page_GroupProjectLookup;
			return base.InitView(false, PageUrl);
		}

		/// <summary>
		/// Popup entry point. The flags are saved before the base InitView runs so that InitialLoad
		/// can read them when the page first loads.
		/// </summary>
		public Result InitView(bool modal, bool initialSearch, int groupProject)
		{
			SaveStateValue("SV_ISPOPUP", true);
			SaveStateValue("SV_GPNUMBER", groupProject);
			SaveStateValue("SV_MODAL", modal);

			CurrentPage = Info.Page_GroupProjectLookup;

			//Performing initial search on the passed Group Project.
			var ops = new DBOperativeCollection();
			// Keys of 1 or less never pre-filter the search; only a larger key adds an equality
			// filter on GroupProjectKey.
			if (initialSearch && groupProject > 1)
			{
				ops.Add(new IDOperativeByCommonID("WorkManagement", "GroupProject.GroupProjectKey", ComparisonOperator.EqualTo, groupProject));
			}
			if (ops.Count > 0)
			{
				return base.InitView(modal, initialSearch, PageUrl, ops);
			}
			return base.InitView(modal, initialSearch, PageUrl);
            
		}

		/// <summary>
		/// Stores the multi-select flag first because the other overload does not touch it.
		/// </summary>
		public Result InitView(bool modal, bool initialSearch, int groupProject, bool multiSelect)
		{
			SaveStateValue("SV_MULTISELECT", multiSelect);
			return InitView(modal, initialSearch, groupProject);
		}


		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			#region DeleteConfirm

			// On the confirmation page, the keys and usage flag were saved by
			// DeleteGroupProjectsRule before the modal opened, so the key list is expected to be
			// present here.
			if (CurrentPage.Equals(Info.Page_DeleteConfirm))
			{
				List<int> groupProjectKeys = GetStateValue<List<int>>("_GroupKeys");
				bool hasUsage = GetStateValue<bool>("_HasUsage");

				Label lblCount = FindControl<Label>("lblCount");
				if (lblCount != null)
				{
					lblCount.Text = groupProjectKeys.Count.ToString();
				}
				Label lblUsage = FindControl<Label>("lblUsage");
				if (lblUsage != null)
				{
					lblUsage.Visible = hasUsage;
				}
			}

			#endregion
			object state_IsPopup = GetStateValue("SV_ISPOPUP");
			// In popup mode the View button is hidden and a select button bound to OnSelect is
			// inserted at position 0.
			if (state_IsPopup != null && (bool)state_IsPopup)
			{
				NavigationBar navbar = (NavigationBar)GetByID("NavigationBar1");
				if (navbar != null)
				{

					foreach (Button button in navbar.Items)
					{
						if (button.PredefinedType == Button.PredefinedButtons.View)
						{
							button.Visible = false;
						}
					}

					Button onSelect = new Button();
					onSelect.PredefinedType = Button.PredefinedButtons.Calculate;
					onSelect.ClickRuleId = "OnSelect";

					navbar.Items.AddButtonAt(0, onSelect);
					object groupProjectKey = GetStateValue("SV_GPNUMBER");
					// The same "greater than 1" rule as the initial search, so the edit box only
					// shows a key that was actually searched on.
					if (groupProjectKey != null && (int)groupProjectKey > 1)
					{
						EditBox ebGroupProjectKey = (EditBox)FindControl("SearchEdit_ebGroupProjectKey");
						if (ebGroupProjectKey != null)
						{
							ebGroupProjectKey.Text = Converter.CastToString(groupProjectKey);
						}
					}
				}
			}
			object state_MultiSelect = GetStateValue("SV_MULTISELECT");
			if (state_MultiSelect != null)
			{
				Grid grid = (Grid)FindControl("Grid1");

				if (grid != null)
				{
					// With multi-select on, double click is cleared so that one double click
					// cannot return a single row while several are selected.
					if ((bool)state_MultiSelect)
					{
						grid.MultiSelect = true;
						grid.OnDoubleClickRuleId = "";
					}
					else
					{
						grid.MultiSelect = false;
						grid.OnDoubleClickRuleId =  "OnSelect";
					}
				}
			}
			object isModal = GetStateValue("SV_MODAL");
			// In a modal window, clearing the zoom on the project key column keeps a click on it
			// from navigating away from the modal.
			if (isModal != null && isModal is bool && (bool)isModal)
			{
				Grid grid = (Grid)FindControl("Grid1");
				if (grid != null)
				{
					GridColumn gc = grid.FindColById("gcProjectKey");
					if (gc != null)
					{
						gc.Zoom = "";
					}
				}
			}
			return base.InitialLoad();  
		}

		/// <summary>
		/// Every key saved by this applet is cleared here; any new state key should be added to
		/// this list too.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentPage");
			ClearStateValue("SV_ISPOPUP");
			ClearStateValue("SV_GPNUMBER");
			ClearStateValue("SV_MODAL");
			ClearStateValue("SV_MULTISELECT");
			ClearStateValue("_HasUsage");
			ClearStateValue("_GroupKeys");
		}

		//When Group Project's are created, std Delete may not work.
		public Result DeleteGroupProjectsRule()
		{
			Result result = Result.Success;
			List<int> groupKeys = new List<int>();
			bool hasUsage = false;
			// Control names carry a prefix, so the grid is located by suffix; an empty name means
			// no match and gridState ends up null.
			GridState gridState = GetControlValue(GetDecoratedName("Grid1")) as GridState;
			if (gridState != null)
			{
				foreach (GridState.GridRow row in gridState.SelectedRows)
				{
					groupKeys.Add(Converter.CastToInt(row.Cells["GroupProject.GroupProjectKey"].Value));
				}
				if (groupKeys.Count > 0)
				{
					// The result of the usage check is overwritten by the modal call, so a load
					// failure there does not stop the confirmation.
					result = CheckForResourceUsage(groupKeys, out hasUsage);

					SaveStateValue("_HasUsage", hasUsage);
					SaveStateValue("_GroupKeys", groupKeys);
					CurrentPage = Info.Page_DeleteConfirm;
					// CurrentPage is set before the modal opens so that InitialLoad on that page
					// takes the delete-confirm branch.
					result = OpenModalWindow(PagePath + Info.Page_GroupProjectPagePath + Info.Page_DeleteConfirm, 350, 256, "Delete Group Project Confirmation");
				}
				else
				{
					OpenMessageBox(LoadLocalString("RecordNotSelected", typeof(SearchApplet)));
				}
			}
			return result;
		}

		/// <summary>
		/// Stops at the first project with resource usage, because the confirmation only needs a
		/// yes or no.
		/// </summary>
		private Result CheckForResourceUsage(List<int> GroupProjKeys, out bool HasUsage)
		{
			Result result = Result.Success;
			HasUsage = false;

			IGroupProject groupProject;
			foreach (int key in GroupProjKeys)
			{
				groupProject = NewComponent<IGroupProject>();
				groupProject.GroupProjectKey = key;
				result += groupProject.LoadByKey();
				if(groupProject.HasResourceUsage())
				{
					HasUsage = true;
					//at least one Group Project has Resources
					break;
				}
			}
			return result;
		}

		public Result EditGPrule()
		{
			Result result = Result.Success;
			GridState gridState = GetControlValue(GetDecoratedName("Grid1")) as GridState;
			if (gridState != null)
			{
				// Editing needs exactly one selected row; zero or several rows only show a
				// message.
				if (gridState.SelectedRows.Count != 1)
				{
					result += OpenMessageBox("Select exactly one row before choosing to edit a group project."); 
				}
				else
				{
					//open creator and pass group project key
					result += CallChildApplet("Welririx.WorkManagement.GroupProjectCreatorApplet", null, Convert.ToInt32(gridState.SelectedKey));          
				}
			}
			return result;
		}

		public Result DeleteConfirmCancelRule()
		{
			return CloseView(false);
		}

		/// <summary>
		/// Both close rules call DeleteSelectedGroupProjects on the parent with a mode, "Close" or
		/// "Detach", which is passed on to Delete.
		/// </summary>
		public Result DetachAndCloseRule()
		{
			return CloseModalView("DeleteSelectedGroupProjects", "Close");
		}

		public Result DetachOnlyRule()
		{
			return CloseModalView("DeleteSelectedGroupProjects", "Detach");
		}

		public Result ActivityDefnPopupSearch()
		{
			Result result = Result.Success;
			string parent = Convert.ToString(GetControlValue(GetDecoratedName("ebActivity")));
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			result = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(ActvityDefnPopupClosed), parent);
			return result;
		}

		public Result ActvityDefnPopupClosed(params object[] val)
		{
			Result result = Result.Success;
			if (val.Length > 0)
			{
				string value = (string)val[0];
				// Finds the activity box by suffix, because the full control key includes a
				// prefix; only the first match is set.
				IDictionaryEnumerator idict = VContext.ControlValues.GetEnumerator();
				while (idict.MoveNext())
				{
					string key = idict.Key.ToString();
					if (key.EndsWith("ebActivity"))
					{
						result = SetControlValue(key, value);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Deletes selected Group Projects.
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		public Result DeleteSelectedGroupProjects(string mode)
		{
			Result result = Result.Success;
			List<int> groupProjectKeys = GetStateValue<List<int>>("_GroupKeys");
			// All deletions share one transaction, so one failed delete rolls back every project
			// in the batch.
			result += CurrentUser.BeginTransaction("DeleteSelectedGroupProjects");
			IGroupProject groupProject;
			foreach (int key in groupProjectKeys)
			{
				groupProject = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject", CurrentUser);
				groupProject.PrimaryKey = key;
				groupProject.LoadByKey();
				result += groupProject.Delete(mode);
				if (!result.IsSuccess)
				{
					break;
				}
			}

			if (result.IsSuccess)
			{
				CurrentUser.CommitTransaction("DeleteSelectedGroupProjects");
				result += PerformSearch();
			}
			else
			{
				CurrentUser.RollBackTransaction("DeleteSelectedGroupProjects");
				// Code 6012 is turned into a page-level reference constraint message instead of
				// the generic form error.
				if (result.Code == 6012) // else form validation will display "...contact your admin"
				{
					// in some cases the SQL Server does not return the correct exception so we need to check for the Error Code
					string errorMessage = LoadLocalString("CheckReferenceConstraint");
					result = Page.AddCommand(new CmdSetPageLevelMsg("", errorMessage, true));
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first control key that ends with sName, or an empty string if there is none.
		/// Suffix matching can hit another control whose name ends the same way.
		/// </summary>
		private string GetDecoratedName(string sName)
		{
			foreach (DictionaryEntry de in VContext.ControlValues)
			{
				if (de.Key.ToString().EndsWith(sName))
				{
					return (de.Key.ToString());
				}
			}

			return "";

		}

		#endregion

		protected string SessionPopupSource => VContext.InstanceId + "_SOURCE";

		public Result OnSelect()
		{
			Result result = Result.Success;
			VisualDelegate parent = ParentDelegate;
			if (parent != null)
			{
				GridState gridState = GetControlValueContaining("Grid1") as GridState;
				if (gridState != null && gridState.SelectedRows.Count > 0)
				{
					object ismodal = GetStateValue("SV_MODAL");
					// If SV_MODAL was never saved, such as when InitView was used without popup
					// arguments, selecting does nothing.
					if (ismodal != null)
					{
						if ((bool)ismodal)
						{
							result = CloseModalView(gridState);
						}
						else
						{
							result = CloseView(gridState);
						}
					}
				}
				else
				{
					OpenMessageBox("Select a row from the grid.");
				}

			}
			return result;
		}

		public override Result PerformSearch()
		{
			Result result = Result.Success;

			// A blank key counts as valid, but a non-numeric key skips the search and returns
			// success without a message.
			if (EditBoxHasValidNumber("ebGroupProjectKey", true, false, VContext.ControlValues.GetEnumerator()))
			{
				// Override standard search to make sure only one of each group match the search parameters.
				DBOperativeCollection ops = new DBOperativeCollection();
				
				// We determined that every RDBMS which we officially support has the
				// ability to support the GROUP BY clause. Therefore we want to use it all
				// the time. Now we can leverage the improvements that the customers
				// have asked for within the Search Applet including dynamic multipage
				// searching as well as the ability to sort on columns that were not
				// returned in the search.
				UseDistinctSelect = true;

				int assetType = 0;
				// Only asset type 100 adds distance filters; other types use the plain search.
				if (int.TryParse(GetControlValueContaining<string>("acAsset_ddl"), out assetType) && assetType == 100) // Linear Asset
				{
					VisualApplet applet = null;
					IAsset asset = NewComponent<IAsset>();
					asset.AssetType.AssetType = assetType;
					VisualDelegate vdel = FindChild(asset.AssetType.AppletMoniker);
					if (vdel != null)
					{
						result += VisualApplet.GetAppletInstance(out applet, new VisualContext(null, Page, null, vdel.AppletID, vdel.Moniker, VContext.Data));
						if (result.IsSuccess)
						{
							string fromValueInFeet = "FromValueInFeet";
							// Does the asset have a child? If so we need to dyn create an op converting the station to feet     
							result += applet.Execute("GetFromFeet", fromValueInFeet);
							if (result.IsSuccess && GetStateValue(fromValueInFeet) != null)
							{
								double from = Converter.CastToDouble(GetStateValue(fromValueInFeet)); // This op converts the From on the child table to feet
								// A value of 0 is taken as "no bound", so a range that starts at
								// exactly 0 feet is not filtered.
								if (from != 0)
								{
									ops.Add(new IDOperativeByCommonID("WorkManagement", "GroupProject.WorkOrders.LinearFromFeet", ComparisonOperator.GreaterThanOrEqualTo, from));
								}
								ClearStateValue(fromValueInFeet);
							}

							string toValueInFeet = "ToValueInFeet";
							// Does the asset have a child? If so we need to dyn create an
							// op converting the station to feet     
							result += applet.Execute("GetToFeet", toValueInFeet);
							if (result.IsSuccess && GetStateValue(toValueInFeet) != null)
							{
								double to = Converter.CastToDouble(GetStateValue(toValueInFeet)); // This op converts the To on the child table to feet
								if (to != 0)
								{
									// Both bounds compare LinearFromFeet, so a work order matches
									// when its start lies in the range. For example, from 100 and
									// to 500 match a start of 300.
									ops.Add(new IDOperativeByCommonID("WorkManagement", "GroupProject.WorkOrders.LinearFromFeet", ComparisonOperator.LessThanOrEqualTo, to));
								}
								ClearStateValue(toValueInFeet);
							}
						}
					}
				}

				if (ops.Count > 0)
				{
					result = base.PerformSearchAddingWhereOps(ops);
				}
				else
				{
					result = base.PerformSearch();
				}
			}
			else
			{
				result = Result.Success;
			} // no error messages on initial search
			return result;
		}
		protected override
		bool UseDistinctSelect
		{
			get
			{
				return base.UseDistinctSelect;
			}
			set
			{
				base.UseDistinctSelect = value;
			}
		}

		// a method to check for a valid number, if validIfBlank is flagged true then will not fail if edit box is blank
		// if allowWildcards is true then we will allow the character to be a wildcard and so it will not be validated
		private bool EditBoxHasValidNumber(string ebID, bool validIfBlank, bool allowWildcards, IDictionaryEnumerator enumerator)
		{
			// validate params before starting
			if (string.IsNullOrEmpty(ebID))
			{
				// no edit box ID provided so return false
				return false;
			} // else ok to continue

			bool ebFound = false;
			bool isValid = false;

			// catch anything unexpected and return false if it occurs
			try
			{
				// while a new key value pair exists in the enumerator
				while (enumerator.MoveNext())
				{
					if (enumerator.Key.ToString().EndsWith(ebID, System.StringComparison.InvariantCultureIgnoreCase))
					{
						// we are into the control values reserved for this edit box
						ebFound = true;

						// first check if blank is ok
						if (validIfBlank && string.IsNullOrEmpty(enumerator.Value.ToString()))
						{
							// value is blank but since no validation is needed for blank edit boxes
							// just set the valid flag to true so we can exit the loop and continue
							isValid = true;
						}
						else
						{
							// go on to check if we allow wild card characters
							if (!allowWildcards)
							{
								// do a basic check if the value is numeric
								long dummy;
								isValid = long.TryParse(enumerator.Value.ToString(), out dummy);
							}
							else
							{
								// we need to check numbers between any wildcard characters
								for (int i = 0; i < enumerator.Value.ToString().Length; i++)
								{
									if (!IsValidSqlWildcard(enumerator.Value.ToString()[i]))
									{
										long dummy;
										// With wildcards allowed, each non-wildcard character must
										// be a digit on its own. For example, "12%4" is valid and
										// "1a%" is not.
										isValid = long.TryParse(Convert.ToString(enumerator.Value.ToString()[i]), out dummy);
									} // else - nothing to do, just go to next char

									// stop the loop on the first invalid numeric value
									if (!isValid)
									{
										break;
									}
								} // end for loop, we either found an invalid numeric, or all checked digits are valid
							} // end else (using wildcards checks) 
						}
					} // end if key value pair belongs to the edit box

					// stop the loop if we found our edit box
					if (ebFound)
					{
						break;
					}
				} // end while loop  
			}
			catch
			{
				// make sure the flag is false if we forgot something unexpected that may have thrown an exception
				isValid = false;
			}

			return isValid;
		}


		/// <summary>
		/// Tells whether the character is one of the accepted wildcards, '?' or '%'.
		/// </summary>
		private bool IsValidSqlWildcard(char toCheck)
		{
			bool isWildcard = false;
			for (int i = 0; i < ValidSqlWildcards.Length; i++)
			{
				if (toCheck == ValidSqlWildcards[i])
				{
					isWildcard = true;
				} // no else
			}
			return isWildcard;
		}
	}
	}
