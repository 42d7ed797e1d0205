/*
 * Drives the activity definition setup screen: a tree of activity categories and activity codes,
 * with modal forms and child popups for categories, activities, milestones, tasks, detail types,
 * affected indexes and formulas. SetDefaultValues registers working components in CompList under
 * bo_ identifiers, and the rules and popup callbacks fetch them back by those identifiers. Tree
 * node ids such as "Category.<key>" or "Activity.<code>" carry the selection, and the rules read
 * the text after the first dot. State values such as CurrentMode, ActivityKey and MilestoneKey
 * hand data from one rule to a later one. Writes run in named transactions, followed by a tree or
 * grid refresh.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using System.IO;
	using System.ComponentModel;

	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.Core.Events;

	using Welririx.Core.Event;

	using Welririx.UI.Web;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Popups;

	using Welririx.Core.Business;
	using Welririx.Inventory.Setup;
	using Welririx.Admin.Setup;

	using Converter=Welririx.Core.Converter;
	using ComponentCollection=Welririx.Core.Business.ComponentCollection;

	/// <summary>
	/// Several rules open a child applet with an EventDelegate that points at another method of
	/// this class, and that method later receives the popup's return values as a params object
	/// array. The positions those methods read (val[0], Value[0], retParams[1] and so on) are the
	/// contract with each popup, so a popup and its handler must be changed together.
	/// </summary>
	public class ActivityDefinitionApplet : WorkManagementBaseApplet
	{
		#region Variables
		protected const string bo_Tasks = "Tasks";
		protected const string bo_EstTasks = "EstimatedTask";
		protected const string bo_LinkedActivities = "LinkedActivities";
		/// <summary>
		/// Identifier under which SetDefaultValues stores the milestone task collection;
		/// ReloadTaskCollection fetches it back with the same constant, so both places must keep
		/// using it.
		/// </summary>
		protected const string bo_MilestoneTaskColl = "MilestoneTaskCollection";
		/// <summary>
		/// Page name appended to PagePath by PageUrl; for example a PagePath of "/wm" gives
		/// "/wm/ActivityDefinition.aspx".
		/// </summary>
		protected const string m_constDefaultPage = "/ActivityDefinition.aspx";
		#endregion
		#region Constructor
		public ActivityDefinitionApplet()
		{
		}
		#endregion
		#region Properties
		/// <summary>
		/// Used by InitView to choose the view page. The modal pages opened by the rules
		/// (CreateActivityDefinition.aspx, ActCategory.aspx, MilestoneForm.aspx and others) are
		/// built from PagePath directly, not from this property.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return base.PagePath + m_constDefaultPage;
			}
		}
		#endregion
		#region Interactive Rules
		protected override Result InitialLoad(string id)
		{
			Result result = Result.Success;
			return result;
		}

		/// <summary>
		/// Runs the base load first, and only when it succeeds records the current page and fills
		/// the top level of the tree. "Root" is the id that PopulateChildNodes receives for the top
		/// level throughout this class.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result = base.InitialLoad();
			if (result.IsSuccess)
			{
				// finally save last page
				this.SaveStateValue("CurrentPage", "ActivityDefinition.aspx");
				result = this.PopulateChildNodes("Root");
			}
			return result;
		}

		/// <summary>
		/// Loads the workflow item configuration into state before the view page is set. The result
		/// of LoadWorkFlowConfig is replaced by that of SetViewPage, so the page still opens when
		/// the configuration has no items; the user then sees the check-config message.
		/// </summary>
		public override Result InitView()
		{
			Result result = Result.Success;
			result = LoadWorkFlowConfig();
			this.SaveStateValue("CurrentPage", "ActivityDefinition.aspx");
			result = base.SetViewPage(this.PageUrl);
			return result;
		}
		#endregion
		#region Controller Rules
		/// <summary>
		/// Creates one empty component per bo_ identifier and adds it to CompList. Later rules cast
		/// the CompList.GetByID results to these interfaces, so each identifier must stay paired
		/// with the type created for it here. Nothing is registered when the base defaults fail.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();

			if (result.IsSuccess)
			{
				IActivityCategory category = (IActivityCategory) base.NewComponent("Welririx.WorkManagement.ActivityCategory");
				this.CompList.Add(category, bo_ActCat);

				IActivityCategoryCollection categories = (IActivityCategoryCollection) base.NewComponent("Welririx.WorkManagement.ActivityCategoryCollection");
				this.CompList.Add(categories, bo_ActCatCol);

				// The working activity does not load itself and processes its child collections
				// recursively. MoveActivityNodeRule and CreateActivityRule replace it with a fresh
				// component that has the same two settings.
				IActivityDefinition virtualActivity = (IActivityDefinition) base.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				virtualActivity.AutoLoad = false;
				virtualActivity.ProcessCollectionsRecursively = true;
				this.CompList.Add(virtualActivity, bo_Activity);

					
				IActivityDefinitionCollection activities = (IActivityDefinitionCollection) base.NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");
				this.CompList.Add(activities, bo_ActivityCol);

				ITaskDefinition task = (ITaskDefinition) base.NewComponent("Welririx.WorkManagement.TaskDefinition");
				this.CompList.Add(task, bo_Task);

				ITaskDefinitionCollection taskCol = (ITaskDefinitionCollection) base.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
				this.CompList.Add(taskCol, bo_TaskCol);
			
				IActivityWorkFlowCollection workFlows = (IActivityWorkFlowCollection) base.NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
				this.CompList.Add(workFlows, bo_WorkFlowCol);

				IActivityConstraintCollection actConstraints = (IActivityConstraintCollection) base.NewComponent("Welririx.WorkManagement.ActivityConstraintCollection");
				this.CompList.Add(actConstraints, bo_ActConstraintCol);

				IActivityConstraint actConstraint = (IActivityConstraint) base.NewComponent("Welririx.WorkManagement.ActivityConstraint");
				this.CompList.Add(actConstraints, bo_ActConstraint);

				IActivityAssetType activityAssetType = (IActivityAssetType) base.NewComponent("Welririx.WorkManagement.ActivityAssetType");
				this.CompList.Add(activityAssetType, bo_ActivityAssetType);

				IActivityAssetTypeCollection activityAssetTypeCol = (IActivityAssetTypeCollection) base.NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
				this.CompList.Add(activityAssetTypeCol, bo_ActivityAssetTypeCol);

				IMilestone milestone = (IMilestone) base.NewComponent("Welririx.WorkManagement.Milestone");
				this.CompList.Add(milestone, bo_Milestone);

				IMilestoneCollection milestones = (IMilestoneCollection) base.NewComponent("Welririx.WorkManagement.MilestoneCollection");
				this.CompList.Add(milestones, bo_MilestoneCol);

				IMilestoneTask milestoneTask = (IMilestoneTask) base.NewComponent("Welririx.WorkManagement.MilestoneTask");
				this.CompList.Add(milestoneTask, bo_MilestoneTask);
				
				IMilestoneTaskCollection milestoneTaskCol = (IMilestoneTaskCollection) base.NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
				this.CompList.Add(milestoneTaskCol, bo_MilestoneTaskColl);

				IActivityDetailType activityDetailType = (IActivityDetailType) base.NewComponent("Welririx.WorkManagement.ActivityDetailType");
				this.CompList.Add(activityDetailType, bo_MSDetailType);

				IActivityDetailTypeCollection activityDetailTypeCol = (IActivityDetailTypeCollection) base.NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
				this.CompList.Add(activityDetailTypeCol, bo_MSDetailTypeCol);

				// Affected indexes collection that RefreshAffectedIndexesGrid clears and reloads
				// for the activity key held in state.
				IAffectedIndexesCollection col = (IAffectedIndexesCollection)base.NewComponent("Welririx.WorkManagement.AffectedIndexesCollection");
				this.CompList.Add(col, bo_AffectedIndexesColl);
			}

				
			return result;
		}

		/// <summary>
		/// This method gets ebActivityCode Controller value as string.
		/// </summary>
		protected override string GetActivityCode()
		{
			string activityCode  = base.GetControlValue<string>("ebActivityCode");
			return activityCode;
		}

		#region Category Rules

		/// <summary>
		/// Moves the clicked activity to another category. It rebuilds the working activity from
		/// the code in an "Activity.&lt;code&gt;" node (for example "Activity.A100" gives "A100"),
		/// then opens the category popup, whose close handler does the update. For any other node
		/// prefix the code stays empty.
		/// </summary>
		public Result MoveActivityNodeRule()
		{
			Result result = Result.Success;

			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (selState != null)
			{
				string source = "";
				string nodeId = selState.ActionNodeId;
				if (nodeId.IndexOf("Activity.") == 0)
				{
					source = nodeId.Substring(nodeId.IndexOf(".")+1);
				}
				
				//Remove the old activity object
				IActivityDefinition oldActDefn = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
				if (oldActDefn != null)
					this.CompList.Remove(oldActDefn,bo_Activity);

				// create a new one to make sure the collections are fully load
				oldActDefn = (IActivityDefinition) base.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				oldActDefn.ProcessCollectionsRecursively = true;
				oldActDefn.AutoLoad = false;

				// The activity is loaded by code because the key is not known here. The fresh
				// component has to be in CompList before the popup closes, because
				// UpdateActivityDefn reads it back from bo_Activity.
				oldActDefn.ActivityCode = source;
				((IReadOnlyComponent)oldActDefn).Load();

				this.CompList.Add(oldActDefn, bo_Activity);

				// The id of the control that raised the rule is stored under both PopupSession and
				// SessionSource before the popup opens. CleanUpStateSettings clears both keys.
				this.SaveStateValue("PopupSession", base.VContext.SourceID);
				this.SaveStateValue("SessionSource", base.VContext.SourceID);
				result = base.CallChildApplet("Welririx.WorkManagement.ActCategoryPopupApplet", new EventDelegate(this.ActCategoryPopupClosed));
			}
			return result;
		}

		/// <summary>
		/// A null or empty return means the popup closed without a choice, and nothing changes.
		/// Otherwise the first value is passed on to UpdateActivityDefn, which casts it to
		/// IActivityCategory, so the popup must return a category in that position.
		/// </summary>
		public Result ActCategoryPopupClosed(params object[] val)
		{
			Result result = Result.Success;
			if (val != null && val.Length > 0)
			{
				IActivityDefinition oldAct = (IActivityDefinition) this.CompList.GetByID(bo_Activity);

				UpdateActivityDefn(val[0]);
			}
			return result;
		}
		/// <summary>
		/// Prepares a blank working activity for the create form: key 0, an empty code and
		/// WorkdaysOnly set, with the category taken from a "Category.&lt;key&gt;" node (for
		/// example "Category.15" gives 15). Enhanced child applets are cancelled before the modal
		/// form opens. The method returns void, so a failure to open the form is not reported to
		/// the caller.
		/// </summary>
		public void CreateActivityRule()
		{
			Result result = Result.Success;
			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (selState != null)
			{
				string source = "";
				string nodeId = selState.ActionNodeId;
				if (nodeId.IndexOf("Category.") == 0)
				{
					source = nodeId.Substring(nodeId.IndexOf(".")+1);
				}
				
				//Remove the old activity object
				IActivityDefinition oldActDefn = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
				if (oldActDefn != null)
					this.CompList.Remove(oldActDefn,bo_Activity);

				// create a new one to make sure the collections are fully load
				oldActDefn = (IActivityDefinition) base.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				oldActDefn.ProcessCollectionsRecursively = true;
				oldActDefn.AutoLoad = false;

				oldActDefn.ActivityCode = "";
				oldActDefn.ActivityDefinitionKey = 0;

				// The category key is taken from a "Category.<key>" node only when the parsed text
				// is not empty. Otherwise the new activity keeps its default
				// category.
				if (source.Length > 0)
					oldActDefn.Category.CategoryKey = int.Parse(source);

				oldActDefn.WorkdaysOnly = true;

				this.CompList.Add(oldActDefn, bo_Activity);

				// Only child applets whose delegate is an EnhancedVisualDelegate are cancelled;
				// other open child applets stay as they are.
				base.CancelChildApplets(new Func<VisualDelegate, bool>(delegate(VisualDelegate vdel){return vdel is EnhancedVisualDelegate;}));	
				string mcaption = "Create Activity Information";
				result = base.LoadLocalString(ref mcaption, "CreateActivityInformation");

				result += base.OpenModalWindow(this.PagePath+"/CreateActivityDefinition.aspx", 1000, 586, mcaption);
			}
		}

		/// <summary>
		/// Saves the activity built on the create form once page validation and
		/// CheckForInvalidCharacters accept it. Inquire on the code must report NoDataFound,
		/// meaning no stored activity uses it; any other result is shown as a taken code on
		/// ebActivityCode. After a successful add, the modal closes and passes the category key to
		/// OnCloseActivityAddRule. Keys of 1 or less are sent as 1, which that handler maps to the
		/// Root branch.
		/// </summary>
		public Result CreateActivitySaveRule()
		{
			Result result = Result.Success;

			IActivityDefinition activity = (IActivityDefinition) this.CompList.GetByID(bo_Activity);

			if (base.ValidatePageControls() && CheckForInvalidCharacters(activity.ActivityCode))
			{
				result = activity.Inquire();
				if (result.IsNoDataFound) // acceptable result
				{
					// The add runs in the provider transaction named "AddAct". Commit and Rollback
					// use the same name, so the three strings must match.
					result += activity.GetProvider().BeginTransaction("AddAct");
					if (result.IsSuccess)
						result += activity.Add();

					if (result.IsSuccess)
					{
						result += activity.GetProvider().Commit("AddAct");
						
						if (activity.Category.CategoryKey > 1)
							this.CloseModalView("OnCloseActivityAddRule", activity.Category.CategoryKey);
						else
							this.CloseModalView("OnCloseActivityAddRule", 1);
					}
					else
					{
						activity.GetProvider().Rollback("AddAct");

						string mcaption = "Creation Failed";
						base.LoadLocalString(ref mcaption, "CreationFailed");

						// string.Format fills a {0} format item, if the localized text has one,
						// with the activity code. A null or empty lookup result skips formatting.
						if (mcaption != null && mcaption.Length > 0)
							mcaption = string.Format(mcaption, activity.ActivityCode);

						base.OpenMessageBox(mcaption);
					}
				}
				else
				{
					// The English default already contains the code and has no format item, so
					// formatting leaves it unchanged. Only a localized text that contains {0} gets
					// the code inserted.
					string mcaption = activity.ActivityCode + " is already taken.";
					result = base.LoadLocalString(ref mcaption, "ActCodeTaken");

					if (mcaption != null && mcaption.Length > 0)
						mcaption = string.Format(mcaption, activity.ActivityCode);

					// The message is attached to the code field through a page command instead of
					// a message box, so the create form stays open for another try.
					result = base.Page.AddCommand(new CmdSetValidationMsg("ebActivityCode", mcaption));
				}
			}
			return result;
		}

		/// <summary>
		/// Closes the create form without saving, passing the rule name OnClickNodeRule and a null
		/// value to CloseModalView.
		/// </summary>
		public Result CreateActivityCloseRule()
		{
			return this.CloseModalView("OnClickNodeRule", null);
		}

		/// <summary>
		/// Value[0] must be a boxed int category key. Key 1 refreshes the top level ("Root"), and
		/// any other key refreshes that category's branch; for example 12 refreshes "12".
		/// OnClickNodeRule then runs for the current node. DeleteActivityRule also calls this
		/// method directly with an int.
		/// </summary>
		public Result OnCloseActivityAddRule(params object[] Value)
		{
			Result result = Result.Success;

			int categoryKey = (int)Value[0];

			if (categoryKey == 1)
				result = this.PopulateChildNodes("Root");
			else
				result = this.PopulateChildNodes(categoryKey.ToString());

			this.OnClickNodeRule();

			return result;
		}

		/// <summary>
		/// Close handler of the activity viewer opened by OpenActivityNodeRule. Value[0] must be an
		/// int, and it is handed to the OnClickNodeRule overload that takes one.
		/// </summary>
		public Result UpdateActivityCloseRule(params object[] Value)
		{
			Result result = Result.Success;

			this.OnClickNodeRule((int) Value[0]);

			return result;
		}
		#endregion

		#region Category Rules
		/// <summary>
		/// Prepares a blank category component (key 0, empty name) and opens the ActCategory form
		/// in Add mode. OnSaveCategory later reads CurrentMode to choose between the add and update
		/// follow-ups. Nothing happens when the tree value is not a TreeSelectionState.
		/// </summary>
		public Result OnAddCategory()
		{
			Result result = Result.Success;

			string source = "";
			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (selState != null)
			{
				string nodeId = selState.ActionNodeId;
				if (nodeId.IndexOf("Category.") == 0)
				{
					source = nodeId.Substring(nodeId.IndexOf(".")+1);
				}
				
				// The previous working category is removed from CompList before the new one is
				// added under the same bo_ActCat id, so rules that fetch that id see only the new
				// object.
				IActivityCategory oldAct = (IActivityCategory) this.CompList.GetByID(bo_ActCat);
				if (oldAct != null)
					this.CompList.Remove(oldAct,bo_ActCat);

				// create a new one to make sure the collections are fully load
				oldAct = (IActivityCategory) base.NewComponent("Welririx.WorkManagement.ActivityCategory");
				oldAct.AutoLoad = false;

				oldAct.CategoryName = "";
				oldAct.CategoryKey = 0;

				// A parent key is set only from a "Category.<key>" node and only when the parsed
				// text is not empty.
				if (source.Length > 0)
					oldAct.ParentCategory.CategoryKey = int.Parse(source);

				this.CompList.Add(oldAct, bo_ActCat);

				if(result.IsSuccess)
				{
					this.SaveStateValue("CurrentPage", "ActCategory.aspx");
					this.SaveStateValue("CurrentMode", "Add");

					string mcaption = "Activity Code Category";
					result = base.LoadLocalString(ref mcaption, "ActivityCodeCategory");

					result = base.OpenModalWindow(this.PagePath+"/ActCategory.aspx", 350, 306, mcaption);
				}
			}

			return result;
		}
		#endregion

		#region Activity Rules
		/// <summary>
		/// Opens the standard work order lookup popup; StandardWorkOrderLookupClosed receives what
		/// the popup returns.
		/// </summary>
		public Result OnStandardWorkOrderLookup()
		{
			Result result = Result.Success;
			result = base.CallChildApplet("Welririx.WorkManagement.StandardWorkOrderLookupApplet", new EventDelegate(StandardWorkOrderLookupClosed), true, "", false);
			return result;
		}


		/// <summary>
		/// Only a non-empty string in the first position is written to the ebStandardWorkOrder
		/// control. An empty array, a non-string value or an empty string leaves the field
		/// unchanged.
		/// </summary>
		public Result StandardWorkOrderLookupClosed(params object[] objs)
		{
			Result result = Result.Success;

			if (objs != null && objs.Length > 0 && objs[0] is string)
			{
				string workTitle = (string)objs[0];
				if (workTitle.Length > 0)
				{
					string ctlName = "";
					ctlName = this.GetControlName("ebStandardWorkOrder");
					result = base.SetControlValue(ctlName, workTitle);
				}
			}

			return result;
		}
		#endregion

		/// <summary>
		/// Checks the category form before the modal closes. It searches for a category whose name
		/// matches the trimmed entered name under the parent key held by the working category. A
		/// match shows the choose-another-name message and keeps the form open. Otherwise the form
		/// closes with UpdateCategory or SaveCategory, both methods of this class, chosen by the
		/// CurrentMode saved when the form opened.
		/// </summary>
		public Result OnSaveCategory()
		{
			Result result = Result.Success;
			string currentMode = (string)this.GetStateValue("CurrentMode");
			string name = (string)base.GetControlValue("ebCatName");
			// ebCatName must hold a string. Because of the trim, " North " and "North" are checked
			// as the same name.
			name = name.Trim();

			IActivityCategoryCollection activityCators =(IActivityCategoryCollection) base.NewComponent("Welririx.WorkManagement.ActivityCategoryCollection");
			IActivityCategory ActCat = (IActivityCategory) this.CompList.GetByID(bo_ActCat);

			if (activityCators != null)
			{
				Welririx.Core.Data.DBOperativeCollection filters =  new Welririx.Core.Data.DBOperativeCollection();
				// The two filters together limit the search to siblings: categories with the same
				// name under the same parent key.
				filters.Add(new IDOperativeByCommonID("WorkManagement", "ActivityCategory.CategoryName", ComparisonOperator.EquivalentTo, name));
				filters.Add(new IDOperativeByCommonID("WorkManagement", "ActivityCategory.ParentCategory", ComparisonOperator.EqualTo,ActCat.ParentCategory.CategoryKey));
				result = activityCators.Load(filters);
				// NoDataFound also counts as IsSuccess, so it is excluded explicitly, and any
				// other success means a sibling already has that name. A failed load goes to the
				// close branch too.
				if (result.IsSuccess && result != Result.NoDataFound)
				{
					string mcaption = "choose another name";
					result = base.LoadLocalString(ref mcaption, "ChooseAnotherName");

					if (mcaption != null && mcaption.Length > 0)
						mcaption = string.Format(mcaption, name);

					result = base.OpenMessageBox(mcaption);
				}			
				else
				{
					if (currentMode == "Update")
						result += base.CloseModalView("UpdateCategory");
					else
						result += base.CloseModalView("SaveCategory");	
				}
			}

			return result;

		}

		/// <summary>
		/// Saves a category change for the working activity; val[0] must be the new
		/// IActivityCategory. The localized word for "Expired" is stripped from the code, the
		/// activity is reloaded by that code, its category key is replaced, and the update runs in
		/// the "UpdateAct" transaction. On success the tree branch of the working category's parent
		/// is redrawn, or Root when that parent key is 1 or less.
		/// </summary>
		public Result UpdateActivityDefn(params object [] val)
		{
			Result result = Result.Success;

			IActivityDefinition activity =(IActivityDefinition) this.CompList.GetByID(bo_Activity);
			IActivityCategory category  = (IActivityCategory) val[0];
			IActivityCategory oriCategory = (IActivityCategory) this.CompList.GetByID(bo_ActCat);
			
			if (activity != null)
			{
				string checkString = "Expired";
				base.LoadLocalString(ref checkString, checkString);
				// Replace removes every occurrence of the word; for example, with the default
				// text, "A100Expired" becomes "A100".
				activity.ActivityCode = activity.ActivityCode.Replace(checkString,"");

				// LoadByID works from the code, so the cleaned code must be set before this call.
				// The category key is assigned after the load, so the value saved is the one from
				// the popup.
				result += activity.LoadByID();
				activity.Category.CategoryKey = category.CategoryKey;

				result += activity.GetProvider().BeginTransaction("UpdateAct");
				if (result.IsSuccess)
					result = activity.Update();

				if (result.IsSuccess)
				{
					result += activity.GetProvider().Commit("UpdateAct");
					if (oriCategory.ParentCategory.CategoryKey > 1)
						result += this.PopulateChildNodes(oriCategory.ParentCategory.CategoryKey.ToString());
					else
						result += PopulateChildNodes("Root");
				}
				else
				{
					activity.GetProvider().Rollback("UpdateAct");

					string mcaption = "Failed To Update";
					base.LoadLocalString(ref mcaption, "FailedToUpdate");
					base.OpenMessageBox(mcaption);
				}
			}
			
			// CurrentPage is set back to the main page whether or not the update succeeded.
			this.SaveStateValue("CurrentPage", "ActivityDefinition.aspx");
			return result;
		}

		/// <summary>
		/// Follow-up of the category form in Update mode. It updates the working category
		/// (bo_ActCat) in the "UpdateCat" transaction and redraws the branch of its parent, or Root
		/// when the parent key is 1 or less. A failure rolls back and shows the failed-to-update
		/// message.
		/// </summary>
		public Result UpdateCategory()
		{
			Result result = Result.Success;

			IActivityCategory ActCat = (IActivityCategory) this.CompList.GetByID(bo_ActCat);
			if (ActCat != null)
			{
				result += ActCat.GetProvider().BeginTransaction("UpdateCat");
				if (result.IsSuccess)
					result = ActCat.Update();

				if (result.IsSuccess)
				{
					result += ActCat.GetProvider().Commit("UpdateCat");					
					if (ActCat.ParentCategory.CategoryKey > 1)
						result += PopulateChildNodes(ActCat.ParentCategory.CategoryKey.ToString());
					else
						result += PopulateChildNodes("Root");
				}
				else
				{
					ActCat.GetProvider().Rollback("UpdateCat");

					string mcaption = "Failed To Update";
					base.LoadLocalString(ref mcaption, "FailedToUpdate");
					base.OpenMessageBox(mcaption);
				}
			}

			this.SaveStateValue("CurrentPage", "ActivityDefinition.aspx");
			return result;
		}

		/// <summary>
		/// Adds the working category under the clicked node. A "Root" node gives parent key 1. A
		/// node such as "Category.9" gives 9, and the text "9" is also the branch redrawn after the
		/// commit, while "Root" redraws the top level. Any other node must still have an integer
		/// after its first dot, or int.Parse throws.
		/// </summary>
		public Result SaveCategory()
		{
			Result result = Result.Success;
			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (selState == null)
				return result;

			string nodeId = selState.ActionNodeId;

			int ParentCatKey;
			if (nodeId == "Root")
				ParentCatKey = 1;
			else
			{
				nodeId = selState.ActionNodeId.Substring(selState.ActionNodeId.IndexOf(".")+1);
				ParentCatKey = int.Parse(nodeId); 			
			}

			IActivityCategory newCategory = (IActivityCategory) this.CompList.GetByID(bo_ActCat);

			if (newCategory != null)
			{
				newCategory.ParentCategory.CategoryKey = ParentCatKey;
			
				result += newCategory.GetProvider().BeginTransaction("AddCat");
				if (result.IsSuccess)
					result = newCategory.Add();

				if (result.IsSuccess)
				{
					result += newCategory.GetProvider().Commit("AddCat");
					result += PopulateChildNodes(nodeId);
				}
				else
				{
					newCategory.GetProvider().Rollback("AddCat");

					string mcaption = "Add Failed";
					base.LoadLocalString(ref mcaption, "AddFailed");
					base.OpenMessageBox(mcaption);
				}
			}

			this.SaveStateValue("CurrentPage", "ActivityDefinition.aspx");
			return result;
		}


		#endregion

		#region CategoryInformation Button Click Rules

		/// <summary>
		/// Returns the tree's action node id, or an empty string when the tree value is not a
		/// TreeSelectionState. Callers treat the empty string as no selection and return early.
		/// </summary>
		private string GetSelectedNodeId()
		{
			string nodeId  = "";			
			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (selState == null)
				return nodeId;

			nodeId = selState.ActionNodeId;
			return nodeId;
		}

		/// <summary>
		/// Loads the category of the clicked node into the working category and opens the form in
		/// Update mode. The node must be "Category.&lt;key&gt;"; for example "Category.8" gives 8,
		/// and text after the dot that is not an integer makes int.Parse throw. A NoDataFound load
		/// shows the failed-to-open message instead of the form.
		/// </summary>
		public Result OnUpdateCategory()
		{
			Result result = Result.Success;

			string nodeId = this.GetSelectedNodeId();
			if (nodeId == "")
				return result;

			nodeId = nodeId.Substring(nodeId.IndexOf(".")+1);
			int CurrCatKey = int.Parse(nodeId); 

			IActivityCategory curCat = (IActivityCategory) this.CompList.GetByID(bo_ActCat);

			if (curCat != null)
			{
				curCat.CategoryKey = CurrCatKey;
				result = curCat.LoadByKey();			

				if (result.IsSuccess && result != Result.NoDataFound)
				{
					this.SaveStateValue("CurrentPage", "ActCategory.aspx");
					this.SaveStateValue("CurrentMode", "Update");

					string mcaption = "Activity Code Category";
					result = base.LoadLocalString(ref mcaption, "ActivityCodeCategory");

					result = base.OpenModalWindow(this.PagePath+"/ActCategory.aspx", 350, 306, mcaption);
				}
				else
				{
					string mcaption = "Failed To Open";
					result = base.LoadLocalString(ref mcaption, "FailedToOpen");
					result += base.OpenMessageBox(mcaption);
				}
			}
			return result;
		}

		/// <summary>
		/// Deletes the clicked category unless HasChildNodes reports children under it, in which
		/// case only the cannot-delete message appears. The category is loaded into its own
		/// component, not the working bo_ActCat. After the "DeleteCat" commit the parent branch is
		/// redrawn (Root for parent key 1). When the parent has no children left, the tree is told
		/// that "Category.&lt;parentKey&gt;" has no more nodes.
		/// </summary>
		public Result OnDeleteCategory()
		{
			Result result = Result.Success;
			string nodeId = this.GetSelectedNodeId();
			if (nodeId == "")
				return result;

			nodeId = nodeId.Substring(nodeId.IndexOf(".")+1);
			string caption;
			int catKey = int.Parse(nodeId); 

			if (this.HasChildNodes(catKey))
			{
				caption = "Cannot Delete";
				result = base.LoadLocalString(ref caption, "CanNotDelete");
				result += base.OpenMessageBox(caption);
				return result;
			}

			IActivityCategory curCat = (IActivityCategory) ServerApplication.NewComponent("Welririx.WorkManagement.ActivityCategory", null, this.CurrentUser);
			if (curCat != null)
			{
				curCat.CategoryKey = catKey;
				result = curCat.Load();			

				if (result.IsSuccess && result != Result.NoDataFound)
				{
					// The parent key is captured before Delete and Clear, because the same
					// component is cleared right after the commit.
					int parentCatKey = curCat.ParentCategory.CategoryKey;
					result += curCat.GetProvider().BeginTransaction("DeleteCat");

					if (result.IsSuccess)
						result = curCat.Delete();

					if (result.IsSuccess)
					{
						result = curCat.GetProvider().Commit("DeleteCat");
						result = curCat.Clear();
						if (result.IsSuccess)
						{
							string parentCatKeyString = "";
							if (parentCatKey == 1)
								parentCatKeyString = "Root";
							else
								parentCatKeyString = parentCatKey.ToString();
							
							result = PopulateChildNodes(parentCatKeyString);
							if (result.IsSuccess && !this.HasChildNodes(parentCatKey))
							{
								// No need to update the link, another parent don't have sub-category any more.
								nodeId = "Category."+parentCatKey.ToString();
								result = base.Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, nodeId));
							}
						}
					}
					else
					{
						curCat.GetProvider().Rollback("DeleteCat");

						caption = "Delete Failed";
						result = base.LoadLocalString(ref caption, "DeleteFailed");
						result += base.OpenMessageBox(caption);
					}
				}
				else
				{
					caption = "No Selected Activity Code";
					result = base.LoadLocalString(ref caption, "NoSelectedActivityCode");
					result += base.OpenMessageBox(caption);
				}
			}
			return result;
		}
		#endregion

		#region Activity Rules

		/// <summary>
		/// This method calls LoadChildrenRule to refresh the activity code data tree.
		/// </summary>
		public void LoadChildrenRuleLocal()
		{
			this.LoadChildrenRule();
		}

		/// <summary>
		/// Opens the activity viewer for an "Activity..." node. The code after the first dot may
		/// carry an expired marker: "Activity.A100 (Expired)" gives "A100 (Expired)", the marker is
		/// found at index 5, Substring(0, 4) keeps "A100", and Trim removes any spaces left. Only
		/// the loaded activity's key goes to the viewer.
		/// </summary>
		public void OpenActivityNodeRule()
		{
			Result result = Result.Success;
			
			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (selState != null)
			{
				string nodeId = selState.ActionNodeId;
				if (nodeId.IndexOf("Activity") == 0)
				{
					object[] param = new object[1];
					IActivityDefinition activity = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
					string curKey = nodeId.Substring(nodeId.IndexOf(".")+1);

					//expired activity
					if (curKey.IndexOf("(Expired)") > 0)
					{
						// Substring stops one character before the marker, which drops the space
						// that separates the code from it.
						curKey = curKey.Substring(0,curKey.IndexOf("(Expired)")-1);
						curKey = curKey.Trim();
					}

					activity.ActivityCode = curKey;
					activity.LoadByID();
					param[0] = activity.ActivityDefinitionKey;

					base.CallChildApplet("Welririx.WorkManagement.ActivityViewerApplet", new EventDelegate(UpdateActivityCloseRule), param);
				}
			}
		}

		/// <summary>
		/// Runs the same action as the Open entry of the node's context menu.
		/// </summary>
		public void InfoEditButtonClicked()
		{
            OpenActivityNodeRule();
		}

		/// <summary>
		/// Close, finish and cancel delegate to the base default rules with no extra steps.
		/// </summary>
		public Result CloseRule()
		{
			return DefaultCloseRule();
		}

		public Result FinishRule()
		{
			return DefaultFinishRule();
		}

		public Result CancelRule()
		{
			return DefaultCancelRule();
		}

		/// <summary>
		/// Deletes the activity whose key is first among the ActivityGrid1 deleted keys. If any
		/// work order refers to the activity, a message appears, the grid is refreshed and nothing
		/// is deleted. Otherwise the activity is loaded, its category key is saved in state, and
		/// DeleteActivity runs. Result code 1002999 shows CannotExpireActivity; 1002998 shows
		/// CannotDeleteActivity and redraws the category branch; plain success redraws it too.
		/// </summary>
		public Result DeleteActivityRule()
		{
			Result result = Result.Success;

			string ctlName = this.GetControlName("ActivityGrid1");
			GridState gs = this.GetControlValue(ctlName) as GridState;
			IActivityDefinition curActivity = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
			// DeletedKeys[0] is parsed through its string form, so the grid must report at least
			// one deleted key and it must be an integer.
			curActivity.ActivityDefinitionKey = int.Parse(gs.DeletedKeys[0].ToString());

			//Check for reference from work
			IWorkOrderCollection workOrderCol = (IWorkOrderCollection) this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
			// The work order collection is filtered by the activity key before Load. A failed load
			// shows an error box and skips the rest of the rule.
			if (workOrderCol != null)
			{
				workOrderCol.Activity = int.Parse(gs.DeletedKeys[0].ToString());
				result = workOrderCol.Load();

				if (!result.IsSuccess)
					base.OpenErrorBox(result);
			}

			if (result.IsSuccess)
			{
				if (workOrderCol.Count > 0)
				{
					string caption = "DeleteActivity";
					result = base.LoadLocalString(ref caption, "DeleteActivity");

					base.OpenMessageBox(caption);
					gs.Refresh(true);
				}
				else
				{
					if (result.IsSuccess)
						result += curActivity.LoadByKey();

					if (result.IsSuccess)
					{
						//store category key before delete
						this.SaveStateValue("CategoryKey",curActivity.Category.CategoryKey);
						
						result += curActivity.DeleteActivity();

						if (result.Code == 1002999)
						{
							string caption = "CannotExpireActivity";
							base.LoadLocalString(ref caption, caption);
							base.OpenMessageBox(caption);
						}
						else if (result.Code == 1002998)
						{
							string caption = "CannotDeleteActivity";
							base.LoadLocalString(ref caption, caption);
							base.OpenMessageBox(caption);

							// After the CannotDeleteActivity message the category branch is
							// redrawn as well, which the CannotExpireActivity branch does not do.
							int CategoryKey = (int)this.GetStateValue("CategoryKey");
							this.OnCloseActivityAddRule(CategoryKey);
						}
						else if (result.IsSuccess)
						{
							int CategoryKey = (int)this.GetStateValue("CategoryKey");
							this.OnCloseActivityAddRule(CategoryKey);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Deletes the activity of the clicked tree node, taking the code after the first dot
		/// ("Activity.A100" gives "A100"). It handles the same two result codes as
		/// DeleteActivityRule, but redraws the Root level rather than a category branch. On success
		/// it also resets the info panel to Root. OnDeleteActivityOK reaches this rule through the
		/// confirmation modal.
		/// </summary>
		public Result DeleteActivityNodeRule()
		{
			Result result = Result.Success;

			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (selState != null)
			{
				string nodeId = selState.ActionNodeId;
				IActivityDefinition curActivity = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				if (curActivity != null)
				{
					curActivity.ActivityCode = nodeId.Substring(nodeId.IndexOf(".")+1);
					result = curActivity.LoadByID();

					if (result.IsSuccess)
					{
						result += curActivity.DeleteActivity();

						if (result.Code == 1002999)
						{
							string caption = "CannotExpireActivity";
							base.LoadLocalString(ref caption, caption);
							base.OpenMessageBox(caption);
						}
						else if (result.Code == 1002998)
						{
							string caption = "CannotDeleteActivity";
							base.LoadLocalString(ref caption, caption);
							base.OpenMessageBox(caption);
							this.PopulateChildNodes("Root");
						}
						else if (result.IsSuccess)
						{
							this.PopulateChildNodes("Root");
							this.UpdateInfoPanel("Root");
						}
					}
				}
			}
			return result;
		}
		#endregion

		#region Activity Information Rules

		#region WorkFlow Item Methods

		/// <summary>
		/// Saves the create and edit options edited in ActivityViewerWorkflowGrid for one workflow
		/// item of the working milestone. The item id and both options are read by column id from
		/// the cells of the updated rows; when several rows were edited, the last row scanned
		/// supplies the values. The record is keyed by milestone and workflow item, and milestone
		/// keys of 1 or less are replaced by 1.
		/// </summary>
		public Result UpdateWorkflowItemOptions()
		{
			Result result = Result.Success;

			IActivityDefinition activityDefn = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
			IMilestone milestoneCurr = (IMilestone) this.CompList.GetByID(bo_Milestone);
			IActivityWorkFlow milestoneOptions = (IActivityWorkFlow)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlow");
			if (activityDefn != null && milestoneOptions != null && milestoneCurr != null)
			{
				string ctlNameWF = this.GetControlName("ActivityViewerWorkflowGrid");
				GridState gsWorkFlows = base.GetControlValue(ctlNameWF) as GridState;

				string colName = "";
				string workFlowID = "";
				string editOpt = "";
				string createOpt = "";

				// The PrimaryColumn test does not depend on the row. Without a primary column no
				// cells are read, so the id and both options stay empty.
				foreach (GridState.GridRow rowChanges in gsWorkFlows.UpdatedRows)
					if (gsWorkFlows.PrimaryColumn != null)
						foreach ( GridState.GridCell cellDetails in rowChanges.Cells)
						{
							colName = cellDetails.Column.ID;
							if (colName.CompareTo("gcWorkFlowItemID") == 0)
								workFlowID = cellDetails.Value.ToString();
							else if (colName.CompareTo("gcCreateOption") == 0)
								createOpt = cellDetails.Value.ToString();
							else if (colName.CompareTo("gcEditOption") == 0)
								editOpt = cellDetails.Value.ToString();
						}

				if (milestoneCurr.MilestoneKey > 1)
					milestoneOptions.Milestone = milestoneCurr.MilestoneKey;
				else
					milestoneOptions.Milestone = 1;

				milestoneOptions.WorkFlowItem = workFlowID;
				result = milestoneOptions.LoadByKey();

				// An existing record was found. A stored option that is not empty is cleared when
				// the grid shows a value starting with "Default"; a stored empty option takes the
				// grid text as it is. For example, stored CreateOption "" with grid text "Default"
				// keeps "Default", unless the edit option also starts with "Default", in which
				// case the record is deleted below.
				if (!result.IsNoDataFound)
				{
					if (milestoneOptions.CreateOption.Length > 0)
					{
						if (createOpt.StartsWith("Default"))
							milestoneOptions.CreateOption = "";
						else
							milestoneOptions.CreateOption = createOpt;
					}
					else
						milestoneOptions.CreateOption = createOpt;
					
					if (milestoneOptions.EditOption.Length > 0)
					{
						if (editOpt.StartsWith("Default"))
							milestoneOptions.EditOption = "";
						else
							milestoneOptions.EditOption = editOpt;
					}
					else
						milestoneOptions.EditOption = editOpt;

					// When both options start with "Default", the record is removed in its own
					// "DeleteAWF" transaction. Otherwise "UpdateAWF" saves the new values.
					if (createOpt.StartsWith("Default") && editOpt.StartsWith("Default"))
					{
						result += milestoneOptions.GetProvider().BeginTransaction("DeleteAWF");
						if (result.IsSuccess)
							result += milestoneOptions.Delete();

						if (result.IsSuccess)
							result += milestoneOptions.GetProvider().Commit("DeleteAWF");
						else
							milestoneOptions.GetProvider().Rollback("DeleteAWF");
					}
					else
					{
						result += milestoneOptions.GetProvider().BeginTransaction("UpdateAWF");
						if (result.IsSuccess)
							result += milestoneOptions.Update();

						if (result.IsSuccess)
							result += milestoneOptions.GetProvider().Commit("UpdateAWF");
						else
							milestoneOptions.GetProvider().Rollback("UpdateAWF");
					}
				}
				else
				{
					
					// No record exists yet: values starting with "Default" become empty strings. A
					// record is added only when the milestone key is above 1, so nothing is stored
					// when the key was replaced by 1 above.
					if (createOpt.StartsWith("Default"))
						milestoneOptions.CreateOption = "";
					else
						milestoneOptions.CreateOption = createOpt;

					if (editOpt.StartsWith("Default"))
						milestoneOptions.EditOption = "";
					else
						milestoneOptions.EditOption = editOpt;

					if (result.IsSuccess && milestoneOptions.Milestone > 1)
					{
						result += milestoneOptions.GetProvider().BeginTransaction("AddAWF");
						result += milestoneOptions.Add();

						if (result.IsSuccess)
							result += milestoneOptions.GetProvider().Commit("AddAWF");
						else
							milestoneOptions.GetProvider().Rollback("AddAWF");
					}
				}
			}

			return result;
		}

		#endregion

		#region Milestone Methods

		/// <summary>
		/// Clears the working milestone and opens the milestone form in Add mode, recording
		/// CurrentPage and CurrentMode in state. If Clear fails, no form opens. The caption uses
		/// the bo_Milestone identifier as both the default text and the lookup key.
		/// </summary>
		public Result AddMilestonetoActivity()
		{
			Result result = Result.Success;

			IMilestone milestone = (IMilestone) this.CompList.GetByID(bo_Milestone);

			if (milestone != null)
			{
				result = milestone.Clear();
				if (result.IsSuccess)
				{
			this.SaveStateValue("CurrentPage", "MilestoneForm.aspx");
			this.SaveStateValue("CurrentMode", "Add");

					string mcaption = bo_Milestone;
					result = base.LoadLocalString(ref mcaption, bo_Milestone);

					result = base.OpenModalWindow(this.PagePath+"/MilestoneForm.aspx", 580, 536, mcaption);
				}
			}

			return result;
		}

		/// <summary>
		/// Loads the milestone with the given key into the working milestone and opens the form in
		/// Update mode, saving its code under MilestoneCode. A NoDataFound load opens nothing and
		/// shows no message, unlike the overload that works from the tree.
		/// </summary>
		public Result OnUpdateMilestone(int nMilestoneKey)
		{
			Result result = Result.Success;

			IMilestone curMilestone = (IMilestone) this.CompList.GetByID(bo_Milestone);

			if (curMilestone != null)
			{
				curMilestone.MilestoneKey = nMilestoneKey;
				result = curMilestone.LoadByKey();

				if (result.IsSuccess && result != Result.NoDataFound)
				{
				this.SaveStateValue("MilestoneCode", curMilestone.Code);
					this.SaveStateValue("CurrentPage", "MilestoneForm.aspx");
					this.SaveStateValue("CurrentMode", "Update");

					string mcaption = bo_Milestone;
					result = base.LoadLocalString(ref mcaption, bo_Milestone);

					result = base.OpenModalWindow(this.PagePath+"/MilestoneForm.aspx", 580, 536, mcaption);
				}
			}

			return result;
		}

		/// <summary>
		/// Tree version of the milestone edit. The activity code comes from
		/// ParseActivityCodeFromString, and the milestone code from the text after the first dot of
		/// the node id. The working activity is loaded by code and its key saved under ActivityKey.
		/// The milestone is then loaded with both its code and that parent activity key set.
		/// </summary>
		public Result OnUpdateMilestone()
		{
			Result result = Result.Success;
			string nodeId = this.GetSelectedNodeId();
			if (nodeId == "")
				return result;

			IActivityDefinition curActivity = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
			curActivity.ActivityCode = ParseActivityCodeFromString(nodeId);
			result = curActivity.LoadByID();
			this.SaveStateValue("ActivityKey", curActivity.ActivityDefinitionKey);

			nodeId = nodeId.Substring(nodeId.IndexOf(".")+1);
			IMilestone curMilestone = (IMilestone) this.CompList.GetByID(bo_Milestone);

			if (curMilestone != null)
			{
				curMilestone.Code = nodeId;
				curMilestone.ParentActivity.ActivityDefinitionKey = curActivity.ActivityDefinitionKey;
				result = curMilestone.Load();

				if (result.IsSuccess && result != Result.NoDataFound)
				{
				this.SaveStateValue("MilestoneCode", curMilestone.Code);
					this.SaveStateValue("CurrentPage", "MilestoneForm.aspx");
					this.SaveStateValue("CurrentMode", "Update");

					string mcaption = bo_Milestone;
					result = base.LoadLocalString(ref mcaption, bo_Milestone);

					result = base.OpenModalWindow(this.PagePath+"/MilestoneForm.aspx", 580, 536, mcaption);
				}
				else
				{
					string mcaption = "Failed To Open";
					result = base.LoadLocalString(ref mcaption, "FailedToOpenMilestone");
					result += base.OpenMessageBox(mcaption);
				}
			}

			return result;
		}

		/// <summary>
		/// Deletes the milestone of the clicked node after loading it by code and parent activity
		/// key. The id of the activity's workflow status branch, "WorkFlowStatus.&lt;activity
		/// code&gt;", is built first, and LoadMilestoneNode redraws that branch after a successful
		/// delete. Result code 3966999 shows CannotDeleteMilestone and 3966998 shows
		/// HasCheckStatus; neither redraws the tree.
		/// </summary>
		public Result OnDeleteMilestone()
		{
			Result result = Result.Success;

			string nodeId = this.GetSelectedNodeId();
			string curNodeId = nodeId;
			if (nodeId == "")
				return result;

			string wfNodeId = "WorkFlowStatus."+ParseActivityCodeFromString(curNodeId);

			IActivityDefinition curActivity = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
			curActivity.ActivityCode = ParseActivityCodeFromString(nodeId);
			result = curActivity.LoadByID();

			// A failed activity load shows an error box, but the rule goes on, so the milestone
			// lookup uses whatever key the working activity then holds.
			if (result.HasFailed)
				base.OpenErrorBox(result);

			nodeId = nodeId.Substring(nodeId.IndexOf(".")+1);

			IMilestone curMilestone = (IMilestone) this.CompList.GetByID(bo_Milestone);

			if (curMilestone != null)
			{
				curMilestone.Code = nodeId;
				curMilestone.ParentActivity.ActivityDefinitionKey = curActivity.ActivityDefinitionKey;
				result = curMilestone.Load();

				if (result.IsSuccess && result != Result.NoDataFound)
				{
					result = curMilestone.DeleteMilestone();

					if (result.Code == 3966999)
					{
						string msg = "CannotDeleteMilestone";
						base.LoadLocalString (ref msg, "CannotDeleteMilestone");
						base.OpenMessageBox(msg);
					}
					else if (result.Code == 3966998)
					{
						string msg = "HasCheckStatus";
						base.LoadLocalString (ref msg, "HasCheckStatus");
						result = base.OpenMessageBox(msg);
					}
					else if (result.IsSuccess)
						this.LoadMilestoneNode(wfNodeId);
				}
				else
				{
					string mcaption = "Could Not Find Milestone";
					result = base.LoadLocalString(ref mcaption, "CouldNotFindMilestone");
					result += base.OpenMessageBox(mcaption);
				}
			}

			return result;

		}


		/// <summary>
		/// Grid version of the milestone delete: the first deleted key of MilestoneGrid1 is loaded
		/// into a new milestone component. When GetDecoratedName returns null or an empty name,
		/// nothing happens. The result codes are handled as in OnDeleteMilestone.
		/// </summary>
		public Result OnDeleteMilestoneFromGrid()
		{
			Result result = Result.Success;
			string msg;
			string curNodeId;
			
			string ctl = base.GetDecoratedName("MilestoneGrid1");
			if (ctl != null && ctl.Length > 0)
			{
				GridState gs = base.GetControlValue(ctl) as GridState;
				int curMSKey = int.Parse(gs.DeletedKeys[0].ToString());

				IMilestone curMilestone = (IMilestone) this.NewComponent("Welririx.WorkManagement.Milestone");
				if (curMilestone != null)
				{
					curMilestone.MilestoneKey = curMSKey;
					result = curMilestone.LoadByKey();

						if (result.IsSuccess && !result.IsNoDataFound)
						{
							// The parent activity code is read before DeleteMilestone, while the
							// milestone is still loaded, and it names the WorkFlowStatus branch
							// redrawn on success.
							curNodeId = curMilestone.ParentActivity.ActivityCode;
							result = curMilestone.DeleteMilestone();

							if (result.Code == 3966999)
							{
								// For code 3966999 the grid is refreshed before the message
								// appears; the 3966998 branch does not refresh it.
								gs.Refresh(true);

								msg = "CannotDeleteMilestone";
								base.LoadLocalString (ref msg, "CannotDeleteMilestone");
								base.OpenMessageBox(msg);
							}
							else if (result.Code == 3966998)
							{
								msg = "HasCheckStatus";
								base.LoadLocalString (ref msg, "HasCheckStatus");
								result = base.OpenMessageBox(msg);
							}
							else if (result.IsSuccess)
							{
								string wfNodeId = "WorkFlowStatus."+curNodeId;
								this.LoadMilestoneNode(wfNodeId);
							}
						}
				}
			}
			return result;
		}
		#endregion

		#region Activity Constraint Methods

		/// <summary>
		/// Uses the same grid reading and "Default" rules as UpdateWorkflowItemOptions, but the
		/// record is an activity constraint keyed by the working activity's key and the workflow
		/// item. The transaction calls go through the component instead of its provider. A new
		/// record is added whenever the lookup reports no data, with no key check like the one in
		/// the milestone version.
		/// </summary>
		public Result UpdateActivityConstraintOptions()
		{
			Result result = Result.Success;

			IActivityDefinition activityDefn = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
			IActivityConstraint activityConstOptions = (IActivityConstraint)this.NewComponent("Welririx.WorkManagement.ActivityConstraint");

			if (activityDefn != null && activityConstOptions != null)
			{
				string ctlNameWF = this.GetControlName("ActivityViewerWorkflowGrid");
				GridState gsWorkFlows = base.GetControlValue(ctlNameWF) as GridState;

				string colName = "";
				string workFlowID = "";
				string editOpt = "";
				string createOpt = "";

				foreach (GridState.GridRow rowChanges in gsWorkFlows.UpdatedRows)
					if (gsWorkFlows.PrimaryColumn != null)
						foreach ( GridState.GridCell cellDetails in rowChanges.Cells)
						{
							colName = cellDetails.Column.ID;
							if (colName.CompareTo("gcWorkFlowItemID") == 0)
								workFlowID = cellDetails.Value.ToString();
							else if (colName.CompareTo("gcCreateOption") == 0)
								createOpt = cellDetails.Value.ToString();
							else if (colName.CompareTo("gcEditOption") == 0)
								editOpt = cellDetails.Value.ToString();
						}

				activityConstOptions.Activity.ActivityDefinitionKey = activityDefn.ActivityDefinitionKey;
				activityConstOptions.WorkFlowItem = workFlowID;
				result = activityConstOptions.LoadByID();

				if (!result.IsNoDataFound)
				{
					if (activityConstOptions.CreateOption.Length > 0)
					{
						if (createOpt.StartsWith("Default"))
							activityConstOptions.CreateOption = "";
						else
							activityConstOptions.CreateOption = createOpt;
					}
					else
						activityConstOptions.CreateOption = createOpt;

					if (activityConstOptions.EditOption.Length > 0)
					{
						if (editOpt.StartsWith("Default"))
							activityConstOptions.EditOption = "";
						else
							activityConstOptions.EditOption = editOpt;
					}
					else
						activityConstOptions.EditOption = editOpt;


					if (createOpt.StartsWith("Default") && editOpt.StartsWith("Default"))
					{
						result += activityConstOptions.BeginTransaction("DeleteAWF");
						if (result.IsSuccess)
							result += activityConstOptions.Delete();

						if (result.IsSuccess)
							result += activityConstOptions.CommitTransaction("DeleteAWF");
						else
							activityConstOptions.RollBackTransaction("DeleteAWF");
					}
					else
					{
						result += activityConstOptions.BeginTransaction("UpdateAWF");
						if (result.IsSuccess)
							result += activityConstOptions.Update();

						if (result.IsSuccess)
							result += activityConstOptions.CommitTransaction("UpdateAWF");
						else
							activityConstOptions.RollBackTransaction("UpdateAWF");
					}
				}
				else
				{
					if (createOpt.StartsWith("Default"))
						activityConstOptions.CreateOption = "";
					else
						activityConstOptions.CreateOption = createOpt;

					if (editOpt.StartsWith("Default"))
						activityConstOptions.EditOption = "";
					else
						activityConstOptions.EditOption = editOpt;

					if (result.IsSuccess)
					{
						activityConstOptions.Activity.ActivityDefinitionKey = activityDefn.ActivityDefinitionKey;
						result += activityConstOptions.BeginTransaction("AddAWF");
						result += activityConstOptions.Add();

						if (result.IsSuccess)
							result += activityConstOptions.CommitTransaction("AddAWF");
						else
							activityConstOptions.RollBackTransaction("AddAWF");
					}
				}
			}

			return result;
		}

		#endregion


		#region Global Settings Methods

		/// <summary>
		/// Opens the global settings applet with no close handler, so nothing in this class runs
		/// when it closes.
		/// </summary>
		public Result OpenGlobalSettings()
		{
			Result results = base.CallChildApplet("Welririx.WorkManagement.GlobalSettingsApplet");
			return results;		
		}

		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Adds one tree node per activity under sNodeId. Each node has the id
		/// "Activity.&lt;code&gt;", the code as its text, the page icon, and a context menu whose
		/// Open entry calls OpenActivityNodeRule. An empty collection marks sNodeId as having no
		/// more nodes.
		/// </summary>
		private void DisplayActivitiesofGroup(string sNodeId, string group_code, IActivityDefinitionCollection act_types)
		{
			Result result = Result.Success;

			if (act_types.Count > 0)
			{
				foreach (IActivityDefinition type in act_types)
				{
					string nodeId = "Activity."+type.ActivityCode;
					string nodeText = type.ActivityCode;
					MenuCommandCollection menus = new MenuCommandCollection();
					string str = IDS_OPEN_ACTIVITY;
					// The menu text starts as IDS_OPEN_ACTIVITY and is passed to LoadLocalString
					// with the key OpenActivity, once for each node added.
					base.LoadLocalString( ref str, "OpenActivity");
					menus.Add( new MenuCommand( str, "OpenActivityNodeRule" ) );

					CmdAddTreeContextMenuCommands cmdAddMenus = new CmdAddTreeContextMenuCommands(IDC_ACTIVITY_TREE, nodeId, true, menus);
					TreeNodeWeb desNode = new TreeNodeWeb(nodeId, nodeText);
					desNode.IconUrl = "page";
					base.Page.AddCommand( new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, desNode) );
					base.Page.AddCommand(cmdAddMenus);
				}
			}
			else
			{
				base.Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sNodeId));
			}
		}

		/// <summary>
		/// This method is to create group code nodes 
		/// </summary>
		/// <param name="sNodeId">Parent node id</param>
		/// <param name="group_code">Group code</param>
		private void LoadGroupNodes(string sNodeId, string group_code)
		{
			IActivityDefinitionCollection act_types = (IActivityDefinitionCollection) this.NewComponent("Welririx.WorkManagement.ActivityTypeCollection");
		}
		#endregion

		#region State Cleanup Methods
		/// <summary>
		/// After the base cleanup, clears the state keys that this applet's rules save or read,
		/// including ActivityKey, MilestoneKey, CategoryKey, PopupSession and _WorkFlowConfig. A
		/// new state key written by a rule should be added here so that it is removed with the
		/// rest.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			this.ClearStateValue("ActivityCode");
			this.ClearStateValue("ActivityKey");
			this.ClearStateValue("CurrentPage");
			this.ClearStateValue("CurrentMode");
			this.ClearStateValue("MilestoneCode");
			this.ClearStateValue("ServiceRequestNumber");
			this.ClearStateValue("IncidentNumber");
			this.ClearStateValue("ParentAppletID");
			this.ClearStateValue("PerfIndHT");
			this.ClearStateValue("IsPerfLoaded");
			this.ClearStateValue("CurrentMilestone");
			this.ClearStateValue("AssetIsRequiredToComplete");
			this.ClearStateValue("ExpandTreeMode");
			this.ClearStateValue("AssetTypeList");
			this.ClearStateValue("CurrentAction");
			this.ClearStateValue("MilestoneKey");
			this.ClearStateValue("NodeID");
			this.ClearStateValue("CurrentStatusCheckMode");
			this.ClearStateValue("CategoryKey");
			this.ClearStateValue("PopupSession");
			this.ClearStateValue("UseCloseModalView");
			this.ClearStateValue("SessionSource");
			this.ClearStateValue("_WorkFlowConfig");

		}
		#endregion

		#region Customer Specific Rules
		/// <summary>
		/// This is a method to check whether activity code is already taken or not.
		/// </summary>
		/// <param name="ActivityCode">Proposed activity code.</param>
		/// <returns>It returns true if the activity code is already taken otherwise false.</returns>
		public bool IsActivityCodeAlreadyTaken(string ActivityCode)
		{
			Result result = Result.NoDataFound;

			// Inquire returns NoDataFound, which also counts as success, when no record has this
			// code, so only a success other than NoDataFound means the code is taken.
			IActivityDefinition activityObj = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityType");
			activityObj.ActivityCode = ActivityCode;
			result = activityObj.Inquire();

			return result.IsSuccess && !result.IsNoDataFound;
		}


		/// <summary>
		/// Refreshes the named control when its value is a GridState. Other values are ignored, and
		/// Success is returned either way.
		/// </summary>
		public Result RefreshGrid(string grid)
		{
			Result result = Result.Success;
			object o = base.GetControlValue(grid);
			if (o is GridState)
			{
				((GridState)o).Refresh(true);
			}
			return result;
		}
		#endregion

		#region Activity Detail Methods

		/// <summary>
		/// Opens the detail type editor for a new entry. The working detail type gets the working
		/// activity and key 0, and ReloadDetailCollection redraws the grid when the editor closes.
		/// The method returns void, so the popup call result is not passed to the caller.
		/// </summary>
		public void OnAddDetailType()
		{
			Result result = Result.Success;

			IActivityDefinition virtualAct = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
			IActivityDetailType detailTypeObj = (IActivityDetailType) this.CompList.GetByID(bo_MSDetailType);

			if (virtualAct != null && detailTypeObj != null && result.IsSuccess)
			{
				int detailKey = 0;
				detailTypeObj.Activity = virtualAct;
				detailTypeObj.ActivityDetailTypeKey = detailKey;
				result = base.CallChildApplet("Welririx.WorkManagement.MilestoneDetailsApplet", new EventDelegate(ReloadDetailCollection), detailTypeObj);
			}
		}

		/// <summary>
		/// This method opens the popup to link detail types to the milestone.
		/// </summary>
		public Result OnAddMSDetailType()
		{
			Result result = Result.Success;
			
			string ctlName = base.GetDecoratedName("MilestoneDetailsGrid1");
			GridState gs = base.GetControlValue(ctlName) as GridState;
			// gs.Bind names the component property that the grid shows, and it must resolve to a
			// collection of IMStoneDetailLink items for the loop below.
			ComponentCollection mstoneDetailLink = (ComponentCollection) this.GetComponentProperty(gs.Bind);

			IActivityDefinition activityObj = (IActivityDefinition) this.CompList.GetByID(bo_Activity);

			if (activityObj != null)
			{
				int detailKey = 0;
				// Each link in the grid's bound collection contributes its detail type key. This
				// list and the working activity key are the two arguments the link popup receives.
				ArrayList detailKeyList = new ArrayList();
				foreach (IMStoneDetailLink mstoneDetail in mstoneDetailLink)
				{
					detailKey = mstoneDetail.DetailKey.ActivityDetailTypeKey;
					detailKeyList.Add(detailKey);
				}

				result = this.CallChildApplet("Welririx.WorkManagement.MilestoneDetailsLinkApplet", new EventDelegate(OnMSDetailLinkSelect), detailKeyList, activityObj.ActivityDefinitionKey);
			}
			return result;
		}

		/// <summary>
		/// Links each detail type selected in the popup to the current milestone. It saves the link
		/// and adds it to the grid's bound collection. A new link component is created for every
		/// row.
		/// </summary>
		public Result OnMSDetailLinkSelect(params object[] detail)
		{
			Result result = Result.Success;

			string ctlName = base.GetDecoratedName("MilestoneDetailsGrid1");
			GridState gs = base.GetControlValue(ctlName) as GridState;
			ComponentCollection mstoneDetailLink = (ComponentCollection) this.GetComponentProperty(gs.Bind);

			IMilestone virtualMilestone = (IMilestone) this.CompList.GetByID(bo_Milestone);

			if (detail != null && detail.Length > 0 && detail[0] is GridState)
			{
				GridState gridDetail = detail[0] as GridState;

				if (gridDetail != null && gridDetail.SelectedRows.Count > 0)
				{
					foreach (GridState.GridRow row in gridDetail.SelectedRows)
					{
						IMStoneDetailLink newmStoneDetailLink = 
							(IMStoneDetailLink) this.NewComponent("Welririx.WorkManagement.MStoneDetailLink");

						// The detail key comes from the row cell bound to
						// ActivityDetailType.ActivityDetailTypeKey, and its text must parse as an
						// int; the milestone key comes from the working milestone.
						newmStoneDetailLink.DetailKey.ActivityDetailTypeKey = int.Parse(row.Cells["ActivityDetailType.ActivityDetailTypeKey"].Value.ToString());
						newmStoneDetailLink.MilestoneKey.MilestoneKey = virtualMilestone.MilestoneKey;
						result = newmStoneDetailLink.AddDetailLink();
						// result is reassigned for each row, so the grid refresh below depends on
						// the last row's outcome. Failures on earlier rows are shown in their own
						// error boxes.
						result += mstoneDetailLink.Add(newmStoneDetailLink);

						if (result.HasFailed)
							base.OpenErrorBox(result);
					}
					if (result.IsSuccess)
						gs.Refresh(true);
				}
			}
			return result;
		}

		/// <summary>
		/// Close handler of the detail type editor. It reloads the detail type collection for the
		/// parent activity of the working milestone and then refreshes MilestoneDetailsGrid1. If
		/// bo_MSDetailTypeCol is missing from CompList, HandleSessionExpiration runs instead.
		/// </summary>
		public Result ReloadDetailCollection(params object[] Detail)
		{
			Result result = Result.Success;

			IActivityDetailTypeCollection activityTypeCol = (IActivityDetailTypeCollection) this.CompList.GetByID(bo_MSDetailTypeCol);

			if ( activityTypeCol == null )
				result = HandleSessionExpiration();
			else
			{
				result = activityTypeCol.Clear();
				if (result.IsSuccess)
				{
					//add the detail key of the current activity to get the data
					IMilestone msBase = (IMilestone)this.CompList.GetByID(bo_Milestone);
					activityTypeCol.Activity = msBase.ParentActivity.ActivityDefinitionKey;

					result = activityTypeCol.Load();

					if (result.IsSuccess)
						result = SetDetailGridStateProperty();
				}
			}
			return result;
		}

		/// <summary>
		/// Refreshes MilestoneDetailsGrid1. A missing grid state is skipped, and Success is
		/// returned in both cases.
		/// </summary>
		private Result SetDetailGridStateProperty()
		{
			Result result = Result.Success;

			string ctlName = this.GetControlName("MilestoneDetailsGrid1");
			GridState gs = base.GetControlValue(ctlName) as GridState;

			if (gs != null)
				gs.Refresh(true);

			return result;
		}

		/// <summary>
		/// Finds the detail type with the given key in the loaded collection and opens the editor
		/// on it. It passes an ArrayList holding the collection, the detail and the mode text
		/// "Update", in that order. A key not in the collection opens nothing, but CurrentMode is
		/// still set to Update.
		/// </summary>
		public Result OnEditDetailType(int ActivityDetailTypeKey)
		{
			Result result = Result.Success;
			bool boolFound = false;

			//code to set in the ae mode property in case this method is called.
			this.SaveStateValue ("CurrentMode", "Update");

			IActivityDetailTypeCollection actDTypeCol = (IActivityDetailTypeCollection) this.CompList.GetByID(bo_MSDetailTypeCol);
			IActivityDetailType oldmstoneDtl = null;

			foreach (IActivityDetailType detail in actDTypeCol)
			{
				if (detail.ActivityDetailTypeKey == ActivityDetailTypeKey)
				{
					oldmstoneDtl = detail;
					boolFound = true;
					break;
				}
			}

			//send the stone detail to the child applet in the array list object
			if (boolFound)
			{
				ArrayList al = new ArrayList();
				al.Add(actDTypeCol);
				al.Add(oldmstoneDtl);
				al.Add("Update");

				base.CallChildApplet("Welririx.WorkManagement.MilestoneDetailsApplet", new EventDelegate(ReloadDetailCollection), al);
			}

			return result;
		}

		/// <summary>
		/// For every bound collection, the actual row deletion is done by the base implementation.
		/// </summary>
		protected override Result DeleteGridRows(GridState gs)
		{
			Result result = Result.Success;
			
			if (gs.Bind == bo_MSDetailTypeCol)
			{
				ComponentCollection typeCol = (ComponentCollection) this.GetComponentProperty(gs.Bind);
				int delKey = int.Parse(gs.DeletedKeys[0].ToString());

				if (typeCol != null && typeCol.Count > 0)
				{
					foreach (IActivityDetailType detail in typeCol)
					{
						if (detail.ActivityDetailTypeKey == delKey)
							break;
					}
				}
			}
			result = base.DeleteGridRows(gs);
			return result;
		}
		#endregion

		#region Activity Task Methods

		/// <summary>
		/// Opens the milestone task editor for the working milestone task. The task key comes from
		/// the Col1 cells of the updated TasksGrid1 rows, matched by column display name; the last
		/// one read wins, and it stays 0 when no such cell exists.
		/// </summary>
		public void AddMilestoneTasktoActivity()
		{
			Result result = Result.Success;

			IMilestone virtualMilestone = (IMilestone) this.CompList.GetByID(bo_Milestone);
			IMilestoneTask virtualmSTask = (IMilestoneTask) this.CompList.GetByID(bo_MilestoneTask);
			ITaskDefinition virtualTask = (ITaskDefinition) this.CompList.GetByID(bo_Task);

			if (virtualMilestone != null && virtualmSTask != null && result.IsSuccess)
			{
				int taskKey = 0;
				// When MilestoneKey is in state, the working milestone is loaded with it and
				// attached to the milestone task. When it is absent, the milestone task keeps its
				// current milestone.
				if (this.GetStateValue("MilestoneKey") != null)
				{
					virtualMilestone.MilestoneKey = (int)this.GetStateValue("MilestoneKey");
					virtualMilestone.LoadByKey();
					virtualmSTask.Milestone = virtualMilestone;
				}

				if (virtualTask != null)
				{
					virtualTask.TaskDefinitionKey = taskKey;

					string ctlName = this.GetControlName("TasksGrid1");
					GridState gsTasks = base.GetControlValue(ctlName) as GridState;

					string colName = "";
					foreach (GridState.GridRow rowChanges in gsTasks.UpdatedRows)
						if (gsTasks.PrimaryColumn != null)
							foreach ( GridState.GridCell cellDetails in rowChanges.Cells)
							{
								colName = cellDetails.Column.DisplayName;
								if (colName.CompareTo("Col1") == 0)
									taskKey = int.Parse(cellDetails.Value.ToString());
							}

					virtualTask.TaskDefinitionKey = taskKey;
					result = base.CallChildApplet("Welririx.WorkManagement.MilestoneTaskApplet", new EventDelegate(ReloadTaskCollection), virtualmSTask);
				}
			}
		}

		/// <summary>
		/// This method add a new Milestone Task record.
		/// </summary>
		public void AddTasktoActivity()
		{
			Result result = Result.Success;

			ITaskDefinition virtualTask = (ITaskDefinition) this.CompList.GetByID(bo_Task);

			if (virtualTask != null && result.IsSuccess)
			{
				int taskKey = 0;
				virtualTask.TaskDefinitionKey = taskKey;

                string ctlName = this.GetControlName("TasksGrid1");
                GridState gsTasks = base.GetControlValue(ctlName) as GridState;

                string colName = "";
                foreach (GridState.GridRow rowChanges in gsTasks.UpdatedRows)
                    if (gsTasks.PrimaryColumn != null)
                        foreach ( GridState.GridCell cellDetails in rowChanges.Cells)
                        {
                            colName = cellDetails.Column.DisplayName;
                            if (colName.CompareTo("Col1") == 0)
                                taskKey = int.Parse(cellDetails.Value.ToString());
                        }

                virtualTask.TaskDefinitionKey = taskKey;
                
				// The tree's paste node decides the path. A "MilestoneTasks..." node opens the
				// task picker for the activity in state and returns, leaving the linking to
				// ReturnFromTaskPopup. An "ActivityTasks..." node first loads that activity as the
				// task's parent. Any other node goes straight to the task editor.
				TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
				string nodeID = selState.PasteNodeId;

				if (nodeID.IndexOf("MilestoneTasks") == 0)
				{
					// ActivityKey must be in state as an int, or the unboxing cast throws;
					// OnUpdateMilestone is one rule that saves it.
					int actKey = (int)this.GetStateValue("ActivityKey");
					result = base.CallChildApplet("Welririx.WorkManagement.TaskMilestonePopupApplet", new EventDelegate(ReturnFromTaskPopup), actKey);
					return;
				}
				else if (nodeID.IndexOf("ActivityTasks") == 0)
				{
					IActivityDefinition activity = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
					activity.ActivityDefinitionKey = (int)this.GetStateValue("ActivityKey");
					activity.LoadByKey();
					virtualTask.ParentActivity = activity;
				}
            
                result = base.CallChildApplet("Welririx.WorkManagement.ActivityTaskApplet", new EventDelegate(ReloadActivityTaskCollection), virtualTask);
            }

		}

		/// <summary>
		/// This method set Grid State property.
		/// </summary>
		private Result SetTaskGridStateProperty()
		{
			Result result = Result.Success;

			string ctlName = this.GetControlName("TasksGrid1");
			GridState gs = base.GetControlValue(ctlName) as GridState;

			if (gs != null)
				gs.Refresh(true);

			return result;
		}


		/// <summary>
		/// Keys[0] is a task key. The task is loaded into a new component and opened in the task
		/// editor. Under a "MilestoneTasks..." paste node, closing the editor reloads the
		/// milestone's task list; anywhere else it reloads the activity's task list.
		/// </summary>
		public Result UpdateTaskofActivity(params object[] Keys)
		{
			Result result = Result.Success;

			ITaskDefinition virtualTask = (ITaskDefinition) ServerApplication.NewComponent("Welririx.WorkManagement.TaskDefinition", null, this.CurrentUser);
			virtualTask.TaskDefinitionKey = (int) Keys[0];
			result = virtualTask.LoadByKey();

			if (result.IsSuccess)
			{
				TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
				string nodeID = selState.PasteNodeId;

				if (nodeID.IndexOf("MilestoneTasks") == 0)
					result = base.CallChildApplet("Welririx.WorkManagement.ActivityTaskApplet", new EventDelegate(ReloadTaskCollection), virtualTask);
				else
					result = base.CallChildApplet("Welririx.WorkManagement.ActivityTaskApplet", new EventDelegate(ReloadActivityTaskCollection), virtualTask);
			}

			return result;
		}

		/// <summary>
		/// Deletes the task whose key is first among the TasksGrid1 deleted keys. Under an
		/// "ActivityTasks." node the task itself is deleted, after a confirmation when milestones
		/// still refer to it. Under any other node only the link between the task and the milestone
		/// in MilestoneKey state is removed, and the milestone task list is reloaded.
		/// </summary>
		public Result DeleteTaskofActivity()
		{
			Result result = Result.Success;

			ITaskDefinition virtualTask = (ITaskDefinition) ServerApplication.NewComponent("Welririx.WorkManagement.TaskDefinition", null, this.CurrentUser);
			int taskKey = 0;

			virtualTask.TaskDefinitionKey = taskKey;

			string ctlName = this.GetControlName("TasksGrid1");
			TreeSelectionState selState = base.GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			string nodeID = selState.PasteNodeId;
			GridState gsTasks = base.GetControlValue(ctlName) as GridState;

			taskKey = int.Parse(gsTasks.DeletedKeys[0].ToString()); 

			virtualTask.TaskDefinitionKey = taskKey;
			result = virtualTask.LoadByKey();

			// NoDataFound is compared by code here; the other rules make the same test with !=
			// Result.NoDataFound.
			if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
			{
				if (nodeID.IndexOf("ActivityTasks.") == 0)
					result = this.DeleteActivityMilestoneTask(virtualTask);
				else
				{
					result = DeleteMilestoneActTask(virtualTask, (int)this.GetStateValue("MilestoneKey"));
					if (result.IsSuccess)
						result = this.ReloadTaskCollection();
				}			
			}

			return result;
		}

		/// <summary>
		/// Checks whether any milestone task refers to the task. If one does, the confirmation
		/// applet decides, and OnCloseMilestoneTaskPopApplet receives the task and the answer. With
		/// no references the task is deleted at once through DeleteActivityTask.
		/// </summary>
		public Result DeleteActivityMilestoneTask(Object objTask)
		{
			Result result = Result.Success;
			
			ITaskDefinition task = (ITaskDefinition) this.NewComponent("Welririx.WorkManagement.TaskDefinition");
			task = (ITaskDefinition) objTask;

			IMilestone virtualMilestone = (IMilestone) this.NewComponent("Welririx.WorkManagement.Milestone");
			IMilestoneTaskCollection milestoneTaskCollection = (IMilestoneTaskCollection) this.NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");

			milestoneTaskCollection.Task = task.TaskDefinitionKey;
			milestoneTaskCollection.Load();

			if (milestoneTaskCollection.Count > 0)
				result += base.CallChildApplet ("Welririx.WorkManagement.MilestoneTaskConfirmApplet", new EventDelegate(this.OnCloseMilestoneTaskPopApplet), task);
			else
				this.DeleteActivityTask(task);

			return result;
		}

		/// <summary>
		/// Deletes the task in the "DeleteTask" provider transaction. After a failed delete, the
		/// value returned is the result of Rollback.
		/// </summary>
		public Result DeleteActivityTask(Object objTask)
		{
			Result result = Result.Success;
			
			ITaskDefinition task = (ITaskDefinition) this.NewComponent("Welririx.WorkManagement.TaskDefinition");
			task = (ITaskDefinition) objTask;

			result = task.GetProvider().BeginTransaction("DeleteTask");
			if (result.IsSuccess)
			{
				result = task.Delete();

				if (result.IsSuccess)
					result = task.GetProvider().Commit("DeleteTask");
				else
					result = task.GetProvider().Rollback("DeleteTask");
			}
			return result;
		}

		/// <summary>
		/// retParams[0] is the task and retParams[1] the bool answer from the confirmation. When it
		/// is true, one component transaction covers removing each milestone link through
		/// DeleteMilestoneActTask and then deleting the reloaded task. When it is false nothing is
		/// deleted. Either way, a successful result reloads the activity task list.
		/// </summary>
		public Result OnCloseMilestoneTaskPopApplet(params object[] retParams)
		{
			Result result = Result.Success;

			ITaskDefinition task = (ITaskDefinition) this.NewComponent("Welririx.WorkManagement.TaskDefinition");
			task = (ITaskDefinition) retParams[0];
			bool delMST = (bool) retParams[1];

			if (delMST)
			{
				result = task.BeginTransaction("DeleteTask");
				if (result.IsSuccess)
				{

					IMilestoneTaskCollection msTask = (IMilestoneTaskCollection) this.NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
					msTask.Task = task.TaskDefinitionKey;
					msTask.Load();

					if (result.IsSuccess && msTask.Count > 0)
					{
						foreach (IMilestoneTask virtualMile in msTask)
							result += this.DeleteMilestoneActTask(task, virtualMile.Milestone.MilestoneKey);
					}

					if (!result.IsSuccess)
						task.RollBackTransaction("DeleteTask");
				}

				if (result.IsSuccess)
				{
					task.LoadByKey();
					result = task.Delete();

					if (result.IsSuccess)
						result += task.CommitTransaction("DeleteTask");
					else
						result += task.RollBackTransaction("DeleteTask");
				}
			}

			if (result.IsSuccess)
				result = this.ReloadActivityTaskCollection();

			return result;
		}

		/// <summary>
		/// Removes the milestone task that joins the given task with the milestone of
		/// iMilestoneKey. It loads that record with two EqualTo constraints, on the task key and
		/// the milestone key, and deletes it in its own transaction. When nothing is loaded,
		/// nothing is deleted and the load result is returned.
		/// </summary>
		public Result DeleteMilestoneActTask(Object objTask, int iMilestoneKey)
		{
			Result result = Result.Success;

			ITaskDefinition task = (ITaskDefinition) this.NewComponent("Welririx.WorkManagement.TaskDefinition");
			task = (ITaskDefinition) objTask;

			IMilestone virtualMilestone = (IMilestone) this.NewComponent("Welririx.WorkManagement.Milestone");
			IMilestoneTask msTask = (IMilestoneTask) this.NewComponent("Welririx.WorkManagement.MilestoneTask");

			virtualMilestone.MilestoneKey = iMilestoneKey;
			virtualMilestone.LoadByKey();

			DBOperativeCollection filters = new DBOperativeCollection();
			DBOperativeCollection constraints = new DBOperativeCollection();

			filters.Add(new IDOperativeByCommonID("WorkManagement", bo_MilestoneTask));
			constraints.Add(new IDOperativeByCommonID("WorkManagement", "MilestoneTask.Task", ComparisonOperator.EqualTo, task.TaskDefinitionKey));
			constraints.Add(new IDOperativeByCommonID("WorkManagement", "MilestoneTask.Milestone", ComparisonOperator.EqualTo, virtualMilestone.MilestoneKey));

			result = msTask.Load(filters, constraints);

			if (result.IsSuccess && msTask.IsLoaded)
			{
				result = msTask.BeginTransaction("DeleteMilestoneTask");
				if (result.IsSuccess)
				{
					result = msTask.Delete();

					if (result.IsSuccess)
						result += msTask.CommitTransaction("DeleteMilestoneTask");
					else
						result += msTask.RollBackTransaction("DeleteMilestoneTask");
				}
			}

			return result;
		}


		/// <summary>
		/// Reloads the task list of the working activity and renumbers TaskOrder from 0 in load
		/// order before saving the collection; for example, three tasks loaded as keys 40, 17 and
		/// 22 get orders 0, 1 and 2. The grid is refreshed only when the load succeeded. A missing
		/// collection goes to HandleSessionExpiration.
		/// </summary>
		public Result ReloadActivityTaskCollection(params object[] Task)
		{
			Result result = Result.Success;

			ITaskDefinitionCollection taskCollection = (ITaskDefinitionCollection) this.CompList.GetByID(bo_TaskCol);

			if ( taskCollection == null )
				result = HandleSessionExpiration();
			else
			{
				result = taskCollection.Clear();
				if (result.IsSuccess)
				{
					IActivityDefinition act = (IActivityDefinition) this.CompList.GetByID(bo_Activity);
					taskCollection.ParentActivity = act.ActivityDefinitionKey;
					result = taskCollection.Load();

					int taskOrder = 0;
					foreach (ITaskDefinition task in taskCollection)
					{
						task.TaskOrder = taskOrder;
						taskOrder = taskOrder +1;
					}

					taskCollection.Update();
					
					if (result.IsSuccess)
						result = this.SetTaskGridStateProperty();
				}
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the task grid for the working milestone. Both the task collection and the
		/// milestone task collection are cleared, the milestone tasks are loaded by milestone key,
		/// and each one's Task is added to the task collection before TasksGrid1 is refreshed.
		/// </summary>
		public Result ReloadTaskCollection(params object[] MilestoneTask)
		{
			Result result = Result.Success;

			ITaskDefinitionCollection taskCollection = (ITaskDefinitionCollection) this.CompList.GetByID(bo_TaskCol);
			IMilestoneTaskCollection msTaskCol = (IMilestoneTaskCollection) this.CompList.GetByID(bo_MilestoneTaskColl);


			if ( msTaskCol == null )
				result = HandleSessionExpiration();
			else
			{
				result = taskCollection.Clear();
				if (result.IsSuccess)
				{
					result = msTaskCol.Clear();
					if (result.IsSuccess)
					{
						IMilestone msBase = (IMilestone)this.CompList.GetByID(bo_Milestone);
						msTaskCol.Milestone = msBase.MilestoneKey;
						result = msTaskCol.Load();

						foreach (IMilestoneTask virtualmSTask in msTaskCol)
							taskCollection.Add(virtualmSTask.Task);

						if (result.IsSuccess)
							result = this.SetTaskGridStateProperty();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Handles the task picker; keys must hold exactly one GridState. For each selected row
		/// whose first cell holds a task key above 1, the task and the milestone from MilestoneKey
		/// state are loaded. A link is added only when a lookup by both keys finds none, so picking
		/// a task already on the milestone adds nothing. The milestone task list is reloaded when
		/// the last result is a success.
		/// </summary>
		public Result ReturnFromTaskPopup(params object[] keys)
		{
			Result result = Result.Success;
			if ((keys.Length == 1) && (keys[0] is GridState))
			{
				GridState gs = keys[0] as GridState;
				if (gs != null)
				{
					int MilestoneKey = Converter.CastToInt(this.GetStateValue("MilestoneKey"));
					foreach (GridState.GridRow row in gs.SelectedRows)
					{
						int TaskKey = Converter.CastToInt(row.Cells[0].Value);
						if (TaskKey > 1)
						{
							IMilestoneTask virMStask = (IMilestoneTask) this.NewComponent("Welririx.WorkManagement.MilestoneTask");
							if (virMStask != null)
							{
								virMStask.Task.TaskDefinitionKey = TaskKey;
								result = virMStask.Task.LoadByKey();

								virMStask.Milestone.MilestoneKey = MilestoneKey;
								result += virMStask.Milestone.LoadByKey();

                                if (result.IsSuccess && !result.IsNoDataFound)
                                {
                                    IMilestoneTaskCollection mstask = (IMilestoneTaskCollection)this.NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
                                    mstask.Milestone = MilestoneKey;
                                    mstask.Task = TaskKey;
                                    result = mstask.Load();
                                    if (result.IsNoDataFound)
                                    {
                                        result = virMStask.AddMilestoneTask();
                                    }
                                }
                            }
                        }
                    }
                    if (result.IsSuccess)
                    {
						result += this.ReloadTaskCollection();
                    }
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the text of the first cell whose column Bind equals sBind, or an empty string
		/// when none does. Columns with a null ID are skipped.
		/// </summary>
		private string GetGridCellString(string sBind, GridState.GridRow theRow)
		{
			string cellValue = "";
			foreach (GridState.GridCell cell in theRow.Cells)
			{
				if (cell.Column.ID != null && cell.Column.Bind.CompareTo(sBind) == 0)
				{
					cellValue = cell.Value.ToString();
					break;
				}
			}
			return cellValue;
		}

		/// <summary>
		/// Same lookup, but returns the raw cell value, or null when no column matches.
		/// </summary>
		private object GetGridCellValue(string sBind, GridState.GridRow theRow)
		{
			foreach (GridState.GridCell cell in theRow.Cells)
			{
				if (cell.Column.ID != null && cell.Column.Bind.CompareTo(sBind) == 0)
				{
					return cell.Value;
				}
			}
			return null;
		}
		#endregion

		#region Advance Milestone
		/// <summary>
		/// Stores the text of the control that raised the event as the progression formula's
		/// handler display name. It then looks the formula up by that name, with the milestone type
		/// name and the AdvanceMSFormula argument.
		/// </summary>
		public Result OnMSFormulaTextChanged()
		{
			Result result = Result.Success;
			//save the formula name in activity
			IMilestone commonCompo = (IMilestone) this.CompList.GetByID(bo_Milestone);
			
			if (commonCompo != null)
			{
				commonCompo.ProgressionFormula.HandlerDisplayName = this.GetControlValueContaining<string>(base.VContext.SourceID);
				result = commonCompo.ProgressionFormula.LoadByDisplayName("Welririx.WorkManagement.Milestone", "AdvanceMSFormula");
			}
			return result;
		}

		/// <summary>
		/// Opens the formula picker for the milestone AdvanceMSFormula handlers; the trailing
		/// arguments are passed as they stand.
		/// </summary>
		public Result OnMilestoneFormulaPopup()
		{
			Result result = Result.Success;
			
			// cause we need to return the context back
			this.SaveStateValue("PopupSession", base.VContext.SourceID);

			result = base.CallChildApplet("Welririx.WorkManagement.ConditionFormulaPopupApplet", new EventDelegate(MilestoneFormulaPopupClosed), true, "Welririx.WorkManagement.Milestone", "AdvanceMSFormula", -1, "Formula Popup", 0, 0, 0);
			return result;
		}

		/// <summary>
		/// Handler keys of 1 or less are not applied. The display name is written to the formula
		/// field.
		/// </summary>
		public Result MilestoneFormulaPopupClosed(params object[] val)
		{
			string controlName = base.GetDecoratedName("ebFormula");
			IMilestone commonCompo = (IMilestone) this.CompList.GetByID(bo_Milestone);

			if (val != null && val.Length > 0 && val[0] is GridState)
			{
				GridState gridResult = val[0] as GridState;
				if (gridResult != null && gridResult.SelectedKey != null)
				{
					// SelectedKey is parsed through its string form. The local named result holds
					// this key, not a Result.
					int result = int.Parse(gridResult.SelectedKey.ToString());

					if (result > 1)
						if (commonCompo != null)
							commonCompo.ProgressionFormula.HandlerKey = result;

					if (controlName != null)
						return base.SetControlValue(controlName, gridResult.SelectedRows[0].Cells["dispName"].Value.ToString());
				}
			}
			return Result.Success;
		}
		#endregion

		#region Next Milestone
		/// <summary>
		/// ActivityKey must already be in state as an int, and the picker receives it as its
		/// argument; OnNextMSPopupClosed handles the choice.
		/// </summary>
		public Result OnNextMilestonePopup()
		{
			Result result = Result.Success;

			int ActivityKey = (int)GetStateValue("ActivityKey");

			// cause we need to return the context back
			this.SaveStateValue("PopupSession", base.VContext.SourceID);

			result = base.CallChildApplet("Welririx.WorkManagement.MilestonePopupApplet", new EventDelegate(OnNextMSPopupClosed), ActivityKey);
			return result;
		}

		/// <summary>
		/// val must not be null, because Length is read directly. val[0] must convert to text that
		/// parses as an int. The chosen milestone's code, not its key, is written to
		/// ebNextMilestone.
		/// </summary>
		public Result OnNextMSPopupClosed(params object[] val)
		{
			Result result = Result.Success;
			if(val.Length > 0)
			{
				IMilestone vMilestone = (IMilestone) this.NewComponent("Welririx.WorkManagement.Milestone");
				vMilestone.MilestoneKey = int.Parse(val[0].ToString());
				result = vMilestone.LoadByKey();

				//and set next mile stone name (if SelectedRow count >0)
				string ctlname = "";
				ctlname = this.GetControlName("ebNextMilestone");
				result = base.SetControlValue(ctlname, vMilestone.Code);
			}
			return result;
		}
		#endregion

		#region Status Check

		/// <summary>
		/// Status check counterpart of OnMilestoneFormulaPopup, using the StatusCheck type and the
		/// CheckSCFormula argument.
		/// </summary>
		public Result OnSCConditionFormulaPopup()
		{
			Result result = Result.Success;
			
			// cause we need to return the context back
			this.SaveStateValue("PopupSession", base.VContext.SourceID);

			result = base.CallChildApplet("Welririx.WorkManagement.ConditionFormulaPopupApplet", new EventDelegate(SCConditionFormulaPopupClosed), true, "Welririx.WorkManagement.StatusCheck", "CheckSCFormula", -1, "Formula Popup", 0, 0, 0);
			return result;
		}

		/// <summary>
		/// Works like MilestoneFormulaPopupClosed, but when no status check is registered yet, it
		/// creates one and adds it under bo_StatusCheck, so the chosen handler key has an object to
		/// land on.
		/// </summary>
		public Result SCConditionFormulaPopupClosed(params object[] val)
		{
			string controlName = base.GetDecoratedName("ebFormula");
			IStatusCheck commonCompo = (IStatusCheck) this.CompList.GetByID(bo_StatusCheck);

			if (val != null && val.Length > 0 && val[0] is GridState)
			{
				GridState gridResult = val[0] as GridState;
				if (gridResult != null && gridResult.SelectedKey != null)
				{
					int result = int.Parse(gridResult.SelectedKey.ToString());

					if (result > 1)
                    {
                        if (commonCompo == null)
                        {
                            commonCompo = (IStatusCheck)this.NewComponent("Welririx.WorkManagement.StatusCheck");
                            this.CompList.Add(commonCompo, bo_StatusCheck);
                        }

                        if (commonCompo != null)
                            commonCompo.CheckFormula.HandlerKey = result;
                    }
                    if (controlName != null)
						return base.SetControlValue(controlName, gridResult.SelectedRows[0].Cells["dispName"].Value.ToString());
				}
			}
			return Result.Success;
		}

		/// <summary>
		/// Loads the workflow items from the application path. A successful load with no items
		/// shows the check-config message and returns NoDataFound. When items exist, the whole
		/// WorkFlowConfig object is stored under _WorkFlowConfig, which CleanUpStateSettings
		/// clears. A failed load stores nothing and shows no message here.
		/// </summary>
		private Result LoadWorkFlowConfig()
		{
			Result result = Result.Success;

			string applicationPath = ServerApplication.SysConfig.ApplicationPath;
			WorkFlowConfig workFlowItems = new WorkFlowConfig();
            
            // This will load the Standard work flow items.
			result = workFlowItems.Load(applicationPath);

			if (result.IsSuccess)
			{
				if (workFlowItems.Items.Count <= 0)
				{
					string mcaption = "Check Config File";
					result = base.LoadLocalString(ref mcaption, "CheckConfigFile");

					base.OpenMessageBox(mcaption);
					result = Result.NoDataFound;
				}
				else
					this.SaveStateValue("_WorkFlowConfig", workFlowItems);

			}

			
            return result;
		}
		#endregion

		#region Task Material Search Method
		/// <summary>
		/// The current text of the control that raised the event goes to the part popup as its
		/// starting value; ToString throws if that lookup returns null.
		/// </summary>
		public Result OpenPartNumberPopup()
		{
			string sValue = base.GetControlValueContaining(base.VContext.SourceID).ToString(); 
			return base.CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(PartPopupNumberClosed), sValue);
		}

		///<summary>
		///	This method will get the result from parts popup and display the part on the grid.
		///</summary>
		public Result PartPopupNumberClosed(params object[] info)
		{
			Result result = Result.Success;
			// A bool in the first position writes nothing. Any other value is turned into text and
			// written into the gridRequiredMaterial column of the grid's editor record row.
			if (info != null && info.Length > 0 && !(info[0] is bool))
			{
				string uno = info[0].ToString();
				string ctlRequiredMaterial = base.GetDecoratedName("GridTaskMaterial");
				GridState gsTaskMaterial = (GridState)base.GetControlValue(ctlRequiredMaterial);

				gsTaskMaterial.SetCellValue("_EDITOR_RECORD_", gsTaskMaterial.Columns["gridRequiredMaterial"], uno);
			}
			return result;
		}
		#endregion

		#region Duplicate Activity
		/// <summary>
		/// Opens the duplicate activity popup; DuplicateActivityPopupClose does the copying when it
		/// closes.
		/// </summary>
		public Result DuplicateActivityNodeRule()
		{
			Result result = Result.Success;

			result = base.CallChildApplet("Welririx.WorkManagement.DuplicateActivityPopupApplet", new EventDelegate(DuplicateActivityPopupClose));

			return result;
		}

		/// <summary>
		/// Layout of val: [0] is the new activity with its code and description, [1] its category,
		/// and [2] to [7] are flags for asset types, tasks, detail types, constraints, milestones
		/// and status checks. The source is the activity of the selected "Activity.&lt;code&gt;"
		/// node. The new activity and its copied children are added inside one provider transaction
		/// named "AddCategory".
		/// </summary>
		public Result DuplicateActivityPopupClose(params object[] val)
		{
			Result result = Result.Success;

			bool includeAssetTypes = (bool)val[2];		//Set whether to duplicate Asset Types
			bool includeTasks = (bool)val[3]; 					//Set whether to duplicate Tasks
			bool includeDetailTypes = (bool)val[4];		//Set whether to duplicate Detail Types
			bool includeConstraints = (bool)val[5];				//Set whether to duplicate Constraints
			bool includeMilestones = (bool)val[6];				//Set whether to duplicate Milestones
			bool includeStatusChecks = (bool)val[7];		//Set whether to duplicate Status Checks
			
			// Maps from old to new keys for tasks, milestones and detail types. Later steps use
			// them to point copied links at the copies; for example, task 17 copied as 52 makes a
			// labor row of task 17 get task key 52.
			Hashtable taskHashTable = new Hashtable();
			Hashtable milestoneHashTable = new Hashtable();
			Hashtable detailHashTable = new Hashtable();

			// The flags are unboxed above before this check, so positions 2 to 7 must hold bools
			// even when the activity or category is missing.
			if (val[0] != null && val[1] != null)
			{
				IActivityDefinition activity = (IActivityDefinition) val[0];
				IActivityCategory category = (IActivityCategory) val[1];


				//Load up the Activity Definition and get the activity code
				IActivityDefinition NewAct = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityDefinition");

				string nodeId = GetSelectedNodeId();
				string source = "";
				if (nodeId.IndexOf("Activity.") == 0)
				{
					source = nodeId.Substring(nodeId.IndexOf(".")+1);
				}
				
				IActivityDefinition tempAct = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				tempAct.ActivityCode = source;
				result += tempAct.Load();
				// Only the source key is kept from tempAct for the child copies;
				// SetupActivityInformation copies its other settings.
				int origActDefnKey =  tempAct.ActivityDefinitionKey;

					
				NewAct = (IActivityDefinition) this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				NewAct.ProcessCollectionsRecursively = true;
				NewAct.AutoLoad = false;
				NewAct.ActivityCode = activity.ActivityCode;
				NewAct.Description = activity.Description;
				NewAct.ActivityDefinitionKey = 0;
				// Both conditions test for a non-empty category name. With an empty name the new
				// activity keeps its default category, and the Root level is redrawn at the end.
				if (category.CategoryName != "" || category.CategoryName.Length>0)
				{
					NewAct.Category.CategoryKey = category.CategoryKey;
				}

				// The source settings and activity-level safety messages are placed on the new
				// activity before Add runs.
				SetupActivityInformation(NewAct, tempAct);

                if (this.CheckForInvalidCharacters(NewAct.ActivityCode))
                {
                    result += NewAct.Inquire();
                    // The new code must be unused, meaning Inquire succeeds with NoDataFound. When
                    // the code is taken or has invalid characters, nothing is added and nothing is
                    // redrawn.
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        result += NewAct.GetProvider().BeginTransaction("AddCategory");
                        if (result.IsSuccess)
                            result += NewAct.Add();
                        
                        if (!result.IsSuccess)
                        {
    
                            NewAct.GetProvider().Rollback("AddCategory");

                            string mcaption = "Creation Failed";
                            result += base.LoadLocalString(ref mcaption, "CreationFailed");

                            if (mcaption != null && mcaption.Length > 0)
                                mcaption = string.Format(mcaption, NewAct.ActivityCode);

                            base.OpenMessageBox(mcaption);
                        }
                        else
                        {
                            #region Asset Types
                            // Each section runs only while the combined result is a success. The
                            // first failure skips the remaining sections and leads to the rollback
                            // at the end.
                            if (result.IsSuccess)
                            {
                                if (includeAssetTypes == true)
                                {
                                    IActivityAssetTypeCollection aActAssTypeColl = (IActivityAssetTypeCollection)this.NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
                                    aActAssTypeColl.Activity = origActDefnKey;
                                    result += aActAssTypeColl.Load();

                                    if (result.IsSuccess && aActAssTypeColl.Count > 0)
                                    {
                                        foreach (IActivityAssetType sActAType in aActAssTypeColl)
                                        {
                                            IActivityAssetType destActType = (IActivityAssetType)this.NewComponent("Welririx.WorkManagement.ActivityAssetType");
                                            // CopyFrom takes the source row's values, and the
                                            // parent activity is then replaced with the new
                                            // activity.
                                            destActType.CopyFrom(sActAType, false);
                                            destActType.Activity.CopyFrom(NewAct);

                                            result += destActType.Add();
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Task Definitions
                            if (result.IsSuccess)
                            {
                                if (includeTasks == true)
                                {
                                    ITaskDefinitionCollection tDefnColl = (ITaskDefinitionCollection)this.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
                                    ITaskDefinitionCollection destTasks = (ITaskDefinitionCollection)this.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
                                    tDefnColl.ParentActivity = origActDefnKey;
                                    result += tDefnColl.Load();

                                    if (result.IsSuccess && tDefnColl.Count > 0)
                                    {
                                        foreach (ITaskDefinition sTask in tDefnColl)
                                        {
                                            ITaskDefinition destTask = (ITaskDefinition)this.NewComponent("Welririx.WorkManagement.TaskDefinition");
                                            destTask.CopyFrom(sTask, false);
                                            destTask.ParentActivity.CopyFrom(NewAct);

                                            result += destTask.Add();
                                            // The copied task is reloaded after Add, and the key
                                            // stored in the map is read after this reload.
                                            result += destTask.Load();

                                            taskHashTable.Add(sTask.TaskDefinitionKey, destTask.TaskDefinitionKey);
                                        }
                                    }

                                    // This second pass over the source tasks copies their child
                                    // rows. It runs after the first loop has finished, so the map
                                    // already holds every new task key.
                                    if (result.IsSuccess)
                                    {
                                        foreach (ITaskDefinition sTask in tDefnColl)
                                        {
                                            #region Task Labors
                                            foreach (ITaskLabor sLabor in sTask.LaborTasks)
                                            {
                                                ITaskLabor destLabor = (ITaskLabor)this.NewComponent("Welririx.WorkManagement.TaskLabor");
                                                destLabor.CopyFrom(sLabor, false);

                                                // The cast from the map throws when the key is
                                                // missing, so each child row must belong to a task
                                                // copied in the first pass.
                                                destLabor.Task.TaskDefinitionKey = (int)taskHashTable[sLabor.Task.TaskDefinitionKey];
                                                result += destLabor.Add();
                                            }
                                            #endregion
                                            #region Task Contractors
                                            foreach (ITaskContractor sContractor in sTask.TaskContractors)
                                            {
                                                ITaskContractor destContractor = (ITaskContractor)this.NewComponent("Welririx.WorkManagement.TaskContractor");
                                                destContractor.CopyFrom(sContractor, false);

                                                destContractor.Task.TaskDefinitionKey = (int)taskHashTable[sContractor.Task.TaskDefinitionKey];
                                                result += destContractor.Add();
                                            }
                                            #endregion
                                            #region Task Vehicles
                                            foreach (ITaskVehicle sVehicle in sTask.TaskVehicles)
                                            {
                                                ITaskVehicle destVehicle = (ITaskVehicle)this.NewComponent("Welririx.WorkManagement.TaskVehicle");
                                                destVehicle.CopyFrom(sVehicle, false);

                                                destVehicle.Task.TaskDefinitionKey = (int)taskHashTable[sVehicle.Task.TaskDefinitionKey];
                                                result += destVehicle.Add();
                                            }
                                            #endregion
                                            #region Task Fleet Equipments
                                            foreach (ITaskFleetEquipment sFleetEquip in sTask.TaskFleetEquUnits)
                                            {
                                                ITaskFleetEquipment destFleetEquip = (ITaskFleetEquipment)this.NewComponent("Welririx.WorkManagement.TaskFleetEquipment");
                                                destFleetEquip.CopyFrom(sFleetEquip, false);

                                                destFleetEquip.Task.TaskDefinitionKey = (int)taskHashTable[sFleetEquip.Task.TaskDefinitionKey];
                                                result += destFleetEquip.Add();
                                            }
                                            #endregion
                                            #region Task Plant Equipments
                                            foreach (ITaskPlantEquipment sPlantEquip in sTask.TaskPlantEquUnits)
                                            {
                                                ITaskPlantEquipment destPlantEquip = (ITaskPlantEquipment)this.NewComponent("Welririx.WorkManagement.TaskPlantEquipment");
                                                destPlantEquip.CopyFrom(sPlantEquip, false);

                                                destPlantEquip.Task.TaskDefinitionKey = (int)taskHashTable[sPlantEquip.Task.TaskDefinitionKey];
                                                result += destPlantEquip.Add();
                                            }
                                            #endregion
                                            #region Task Tools
                                            foreach (ITaskTool sTaskTool in sTask.TaskTools)
                                            {
                                                ITaskTool destTaskTool = (ITaskTool)this.NewComponent("Welririx.WorkManagement.TaskTool");
                                                destTaskTool.CopyFrom(sTaskTool, false);

                                                destTaskTool.Task.TaskDefinitionKey = (int)taskHashTable[sTaskTool.Task.TaskDefinitionKey];
                                                result += destTaskTool.Add();
                                            }
                                            #endregion
                                            #region Task Extra Items
                                            foreach (ITaskExtraItem sTaskExtraItem in sTask.TaskExtraItems)
                                            {
                                                ITaskExtraItem destTaskExtraItem = (ITaskExtraItem)this.NewComponent("Welririx.WorkManagement.TaskExtraItem");
                                                destTaskExtraItem.CopyFrom(sTaskExtraItem, false);

                                                destTaskExtraItem.Task.TaskDefinitionKey = (int)taskHashTable[sTaskExtraItem.Task.TaskDefinitionKey];
                                                result += destTaskExtraItem.Add();
                                            }
                                            #endregion
                                            #region Task Materials
                                            foreach (ITaskMaterial sTaskMaterial in sTask.TaskMaterials)
                                            {
                                                ITaskMaterial destTaskMat = (ITaskMaterial)this.NewComponent("Welririx.WorkManagement.TaskMaterial");
                                                destTaskMat.CopyFrom(sTaskMaterial, false);

                                                destTaskMat.Task.TaskDefinitionKey = (int)taskHashTable[sTaskMaterial.Task.TaskDefinitionKey];
                                                result += destTaskMat.Add();
                                            }
                                            #endregion
                                            #region Task - Act Safety Messages
                                            // Task safety messages are also pointed at the new
                                            // activity, not only at the new task.
                                            foreach (IActivitySafetyMessage sSafetyMessThroughTask in sTask.SafetyMessagesTaskDef)
                                            {
                                                IActivitySafetyMessage destSafetyMessThroughTask = (IActivitySafetyMessage)this.NewComponent("Welririx.WorkManagement.ActivitySafetyMessage");
                                                destSafetyMessThroughTask.CopyFrom(sSafetyMessThroughTask, false);

                                                destSafetyMessThroughTask.Task.TaskDefinitionKey = (int)taskHashTable[sSafetyMessThroughTask.Task.TaskDefinitionKey];
                                                destSafetyMessThroughTask.ActivityKey.CopyFrom(NewAct);
                                                result += destSafetyMessThroughTask.Add();
                                            }
                                            #endregion

                                            //To copy changes to comments, seperate this out if creating a new act def with just tasks which need comments
                                            ITaskDefinition origTask = (ITaskDefinition)this.NewComponent("Welririx.WorkManagement.TaskDefinition");
                                            origTask.TaskDefinitionKey = (int)taskHashTable[sTask.TaskDefinitionKey];
                                            origTask.LoadByKey();
                                            origTask.Comments = sTask.Comments;
                                            // Comments are written by a separate update of the
                                            // copied task, after its child rows have been added.
                                            result += origTask.Update();
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region ActivityDetailTypes
                            if (result.IsSuccess)
                            {
                                if (includeDetailTypes == true)
                                {
                                    IActivityDetailTypeCollection aActDetTypeColl = (IActivityDetailTypeCollection)this.NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
                                    aActDetTypeColl.Activity = origActDefnKey;
                                    result += aActDetTypeColl.Load();

                                    if (result.IsSuccess && aActDetTypeColl.Count > 0)
                                    {
                                        foreach (IActivityDetailType sActADetTyp in aActDetTypeColl)
                                        {
                                            IActivityDetailType destActDetType = (IActivityDetailType)this.NewComponent("Welririx.WorkManagement.ActivityDetailType");
                                            destActDetType.CopyFrom(sActADetTyp, false);
                                            destActDetType.Activity.CopyFrom(NewAct);

                                            result += destActDetType.Add();

                                            // The detail key of the copy is read right after Add.
                                            // This map feeds the milestone detail links copied
                                            // later in the milestone section.
                                            detailHashTable.Add(sActADetTyp.ActivityDetailTypeKey, destActDetType.ActivityDetailTypeKey);
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region ActivityConstraints
                            if (result.IsSuccess)
                            {
                                if (includeConstraints == true)
                                {
                                    IActivityConstraintCollection aActConsColl = (IActivityConstraintCollection)this.NewComponent("Welririx.WorkManagement.ActivityConstraintCollection");
                                    aActConsColl.Activity = origActDefnKey;
                                    result += aActConsColl.Load();

                                    if (result.IsSuccess && aActConsColl.Count > 0)
                                    {
                                        foreach (IActivityConstraint sActConstr in aActConsColl)
                                        {
                                            IActivityConstraint destActConstr = (IActivityConstraint)this.NewComponent("Welririx.WorkManagement.ActivityConstraint");
                                            destActConstr.CopyFrom(sActConstr, false);
                                            destActConstr.Activity.CopyFrom(NewAct);

                                            result += destActConstr.Add();
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region Milestones
                            // Milestone tasks, workflow items, detail links and status checks are
                            // copied inside this section, so they run only when milestones are
                            // copied.
                            if (result.IsSuccess)
                            {
                                if (includeMilestones == true)
                                {
                                    IMilestoneCollection msColl = (IMilestoneCollection)this.NewComponent("Welririx.WorkManagement.MilestoneCollection");
                                    msColl.ParentActivity = origActDefnKey;
                                    result += msColl.Load();

                                    if (result.IsSuccess && msColl.Count > 0)
                                    {
                                        foreach (IMilestone sMs in msColl)
                                        {
                                            IMilestone destMs = (IMilestone)this.NewComponent("Welririx.WorkManagement.Milestone");
                                            destMs.CopyFrom(sMs, false);
                                            destMs.ParentActivity.CopyFrom(NewAct);

                                            result += destMs.Add();
                                            result += sMs.Load();

                                            // Maps each source milestone key to its copy's key,
                                            // read after Add.
                                            milestoneHashTable.Add(sMs.MilestoneKey, destMs.MilestoneKey);
                                        }
                                    }

                                    IMilestoneCollection newMsColl = (IMilestoneCollection)this.NewComponent("Welririx.WorkManagement.MilestoneCollection");
                                    newMsColl.ParentActivity = NewAct.ActivityDefinitionKey;
                                    // The copies are reloaded from the new activity to repair
                                    // next-milestone links. A link to a copied milestone is moved
                                    // to its copy; for example, next milestone 30 copied as 81
                                    // becomes 81. Links to milestones that are not in the map are
                                    // kept.
                                    result += newMsColl.Load();

                                    foreach (IMilestone destMs in newMsColl)
                                    {
                                        // Update Milestone Next Milestone
                                        if (milestoneHashTable.Contains(((IMilestone)destMs.NextMilestone).MilestoneKey))
                                        {
                                            ((IMilestone)destMs.NextMilestone).MilestoneKey = (int)(milestoneHashTable[((IMilestone)destMs.NextMilestone).MilestoneKey]);
                                            result += destMs.Update();
                                        }
                                    }
                                    #region Milestone Tasks
                                    // Milestone tasks need both the task map and the milestone
                                    // map, so they are copied only when tasks were copied too.
                                    if (((includeTasks == true) && result.IsSuccess))
                                    {
                                        foreach (IMilestone sMs in msColl)
                                        {
                                            IMilestoneTaskCollection msTaskColl = (IMilestoneTaskCollection)this.NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
                                            msTaskColl.Milestone = sMs.MilestoneKey;
                                            msTaskColl.Load();

                                            if (msTaskColl.Count > 0)
                                            {
                                                foreach (IMilestoneTask sMsTask in msTaskColl)
                                                {
                                                    IMilestoneTask destMsTask = (IMilestoneTask)this.NewComponent("Welririx.WorkManagement.MilestoneTask");
                                                    destMsTask.CopyFrom(sMsTask, false);

                                                    destMsTask.Milestone.MilestoneKey = (int)milestoneHashTable[sMsTask.Milestone.MilestoneKey];
                                                    destMsTask.Milestone.LoadByKey();

                                                    destMsTask.Task.TaskDefinitionKey = (int)taskHashTable[sMsTask.Task.TaskDefinitionKey];
                                                    destMsTask.Task.LoadByKey();

                                                    result += destMsTask.Add();
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                    #region Activity Work Flow
                                    // One collection object is reused for each source milestone,
                                    // with its Milestone filter set again before each Load.
                                    IActivityWorkFlowCollection awfc = (IActivityWorkFlowCollection)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
                                    foreach (IMilestone sMs in msColl)
                                    {
                                        awfc.Milestone = sMs.MilestoneKey;
                                        result += awfc.Load();

                                        if (result.IsSuccess && awfc.Count > 0)
                                        {
                                            foreach (IActivityWorkFlow sAWF in awfc)
                                            {
                                                IActivityWorkFlow destAWF = (IActivityWorkFlow)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlow");
                                                destAWF.CopyFrom(sAWF, false);

                                                // The workflow item id is copied unchanged; only the
                                                // milestone is remapped.
                                                destAWF.Milestone = (int)milestoneHashTable[sAWF.Milestone];
                                                // Don't care if workflowitem is invalid
                                                destAWF.WorkFlowItem = sAWF.WorkFlowItem;
                                                result += destAWF.Add();
                                            }
                                        }
                                    }
                                    #endregion
                                    #region Milestone Detail Links
                                    // Detail links need the detail key map, so they depend on the
                                    // detail type flag as well as the milestone flag.
                                    if (includeDetailTypes == true)
                                    {
                                        IMStoneDetailLinkCollection mslcoll = (IMStoneDetailLinkCollection)this.NewComponent("Welririx.WorkManagement.MStoneDetailLinkCollection");
                                        foreach (IMilestone sMs in msColl)
                                        {
                                            mslcoll.MilestoneKey = sMs.MilestoneKey;
                                            result += mslcoll.Load();

                                            if (result.IsSuccess && mslcoll.Count > 0)
                                            {
                                                foreach (IMStoneDetailLink sMSLink in mslcoll)
                                                {
                                                    IMStoneDetailLink destMSLink = (IMStoneDetailLink)this.NewComponent("Welririx.WorkManagement.MStoneDetailLink");
                                                    destMSLink.CopyFrom(sMSLink, false);

                                                    destMSLink.MilestoneKey.MilestoneKey = (int)milestoneHashTable[sMSLink.MilestoneKey.MilestoneKey];
                                                    destMSLink.MilestoneKey.LoadByKey();
                                                    destMSLink.DetailKey.ActivityDetailTypeKey = (int)detailHashTable[sMSLink.DetailKey.ActivityDetailTypeKey];
                                                    destMSLink.DetailKey.LoadByKey();

                                                    result += destMSLink.Add();
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                    #region Status Checks
                                    if (includeStatusChecks == true)
                                    {
                                        IStatusCheckCollection sccoll = (IStatusCheckCollection)this.NewComponent("Welririx.WorkManagement.StatusCheckCollection");
                                        foreach (IMilestone sMs in msColl)
                                        {
                                            sccoll.Milestone = sMs.MilestoneKey;
                                            result += sccoll.Load();

                                            if (result.IsSuccess && sccoll.Count > 0)
                                            {
                                                foreach (IStatusCheck sSC in sccoll)
                                                {
                                                    IStatusCheck destSC = (IStatusCheck)this.NewComponent("Welririx.WorkManagement.StatusCheck");
                                                    destSC.CopyFrom(sSC, false);

                                                    destSC.Milestone.MilestoneKey = (int)milestoneHashTable[sSC.Milestone.MilestoneKey];
                                                    destSC.Milestone.LoadByKey();
                                                    result += destSC.Add();
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion

                            // One commit or rollback covers the new activity and everything
                            // copied. On failure, the exception message of the combined result is
                            // shown.
                            if (result.IsSuccess)
							{
								NewAct.GetProvider().Commit("AddCategory");
							}
							else
							{
								NewAct.GetProvider().Rollback("AddCategory");

								base.OpenMessageBox(result.Exception.Message);
							}
                        }

                        // The redrawn branch is the chosen category's, or Root when no category
                        // name was given. This runs after both the commit and the rollback.
                        if (category.CategoryName != "" || category.CategoryName.Length>0)
                        {
                            result += this.PopulateChildNodes(category.CategoryKey.ToString());
                        }
                        else
                        {
                            result += this.PopulateChildNodes("Root");
                        }
                    }
                }
			}

			return result;
		}

		/// <summary>
		/// Copies the scalar settings, the valuation formula, the approval type key and the
		/// activity-level safety messages from TempAct to ActDefn. Task-level safety messages are
		/// left out here; DuplicateActivityPopupClose copies them together with the tasks.
		/// </summary>
		private void SetupActivityInformation(IActivityDefinition ActDefn, IActivityDefinition TempAct)
		{
			ActDefn.StandardOperatingProcedures = TempAct.StandardOperatingProcedures;
			ActDefn.Comments = TempAct.Comments;
			ActDefn.ExpireDate = TempAct.ExpireDate;
			ActDefn.DueByDays = TempAct.DueByDays;
			ActDefn.DueByHours = TempAct.DueByHours;
			ActDefn.StandardWorkUnits = TempAct.StandardWorkUnits;
			ActDefn.AverageDailyProduction = TempAct.AverageDailyProduction;
			ActDefn.AverageDailyProductionUnit = TempAct.AverageDailyProductionUnit;
			ActDefn.AverageProductionPerWorkOrder = TempAct.AverageProductionPerWorkOrder;
			ActDefn.ActivityCost = TempAct.ActivityCost;
			ActDefn.UnitCost = TempAct.UnitCost;
			ActDefn.UnitCostMeasureUnit = TempAct.UnitCostMeasureUnit;
			ActDefn.ValuationTypeFormula = TempAct.ValuationTypeFormula;
			ActDefn.CausesOutage = TempAct.CausesOutage;
			ActDefn.GenerateUpdatedIndexes = TempAct.GenerateUpdatedIndexes;
			ActDefn.IsCompleted = TempAct.IsCompleted;
			ActDefn.PotentialServiceRequest = TempAct.PotentialServiceRequest;
			ActDefn.AssetValuationType = TempAct.AssetValuationType;
			ActDefn.ApprovalType.WOApprovalTypeKey = TempAct.ApprovalType.WOApprovalTypeKey;

			//since the safety message can only be added one by one, therefore we need to handle it
			foreach (IActivitySafetyMessage destSafetyMess in TempAct.SafetyMessages)
			{
				if (destSafetyMess.Task.TaskDefinitionKey == 1) // this safety message is under activity not under task
				{
					// Each message is rebuilt from only its code, comments, expire date and sort
					// order before being added to the new activity's collection.
					IActivitySafetyMessage newSafetyMess = (IActivitySafetyMessage) this.NewComponent("Welririx.WorkManagement.ActivitySafetyMessage");

					newSafetyMess.Code = destSafetyMess.Code;
					newSafetyMess.Comments = destSafetyMess.Comments;
					newSafetyMess.ExpireDate = destSafetyMess.ExpireDate;
					newSafetyMess.SortOrder = destSafetyMess.SortOrder;
					ActDefn.SafetyMessages.Add(newSafetyMess);
				}
			}


			return ;
		}
		#endregion

		#region Delete Activity
		/// <summary>
		/// This method will response to DeleteActicityNode Menu item - Raise the Delete Activity Confirm Pop Up Window.
		/// </summary>
		public Result OnDeleteActivityNodeRule()
		{
			Result result = Result.Success;

			result = base.OpenModalWindow(this.PagePath + "/DeleteActivityConfirmation.aspx", 350, 186, "Delete Activity");

			return result;
		}

		/// <summary>
		/// This method will response to DeleteActivityNodeFromModal Menu Item - Delete the Activity after Confirmation.
		/// </summary>
		public Result OnDeleteActivityOK()
		{
			Result result = Result.Success;

			// Passes DeleteActivityNodeRule to CloseModalView; that is the name of the method in
			// this class that deletes the clicked node.
			result = base.CloseModalView("DeleteActivityNodeRule");

			return result;
		}

		/// <summary>
		/// This method will response to DeleteActivityNodeRuleFromModal Menu Item - Delete the Activity has been cancled.
		/// </summary>
		public Result OnDeleteActivityCancel()
		{
			Result result = Result.Success;

			// Closes the confirmation with false and names no rule, so no delete follows.
			this.CloseModalView(false);

			return result;
		}

		#endregion

		#region Affected Indexes
		/// <summary>
		/// The activity code comes from ParseActCode applied to the selected node id.
		/// AddAffectedIndexesClosed redraws the affected indexes grid when the popup closes.
		/// </summary>
		public Result AddAffectedIndexes()
		{
			Result result = Result.Success;

			string actCode = ParseActCode(GetSelectedNodeId());
			base.CallChildApplet("Welririx.WorkManagement.AddAffectedIndexesApplet", new EventDelegate(AddAffectedIndexesClosed), actCode);
			return result;
		}

		public Result AddAffectedIndexesClosed(params object[] vals)
		{
			Result result = Result.Success;

			this.RefreshAffectedIndexesGrid();
			
			return result;
		}

		/// <summary>
		/// This method refreshes the AffectedIndexesGrid.
		/// </summary>
		private Result RefreshAffectedIndexesGrid()
		{
			Result result = Result.Success;

			IAffectedIndexesCollection affIndexesColl = (IAffectedIndexesCollection)this.CompList.GetByID(bo_AffectedIndexesColl);
			// A missing collection goes to HandleSessionExpiration, and Success is still returned.
			if (affIndexesColl == null)
				HandleSessionExpiration();
			else
			{
				affIndexesColl.Clear();
				// ActivityKey must be in state as an int. The collection is cleared and reloaded
				// for that key before AffectedIndexesGrid is refreshed.
				int actDefnKey = (int)GetStateValue("ActivityKey");
				affIndexesColl.Activity = actDefnKey;
				result = affIndexesColl.Load();

				string ctlName = GetControlName("AffectedIndexesGrid");
				GridState gsAI = base.GetControlValue(ctlName) as GridState;
				if (gsAI != null)
					gsAI.Refresh(true);
			}

			return result;
		}

		/// <summary>
		/// vals[0] must be an int key above 1. The record is loaded and the same editor as
		/// AddAffectedIndexes opens on it, with the same grid reload when it closes.
		/// </summary>
		public Result UpdateAffectedIndexes(params object[] vals)
		{
			Result result = Result.Success;
			IAffectedIndexes affIndexesObj = (IAffectedIndexes)this.NewComponent("Welririx.WorkManagement.AffectedIndexes");
			if (affIndexesObj != null && vals.Length > 0 && ((int)vals[0]) > 1)
			{
				affIndexesObj.AffectedIndexesKey = (int)vals[0];
				affIndexesObj.LoadByKey();
				this.CallChildApplet("Welririx.WorkManagement.AddAffectedIndexesApplet", new EventDelegate(AddAffectedIndexesClosed), affIndexesObj);
			}
			return result;
		}

		/// <summary>
		/// Deletes the record with the first deleted key of AffectedIndexesGrid in a component
		/// transaction named "Delete", then reloads the grid. A NoDataFound or failed load deletes
		/// nothing and reloads nothing.
		/// </summary>
		public Result DeleteAffectedIndexes(params object[] vals)
		{
			Result result = Result.Success;
			int affIndexesKey = 0;
			IAffectedIndexes affIndexesObj = (IAffectedIndexes)this.NewComponent("Welririx.WorkManagement.AffectedIndexes");

			string ctlName = GetControlName("AffectedIndexesGrid");
			GridState gsAI = base.GetControlValue(ctlName) as GridState;
			if (gsAI != null)
			{
				affIndexesKey = int.Parse(gsAI.DeletedKeys[0].ToString());

				affIndexesObj.AffectedIndexesKey = affIndexesKey;
				result = affIndexesObj.LoadByKey();

				if (result.IsSuccess && !result.IsNoDataFound)
				{
					affIndexesObj.BeginTransaction("Delete");
					result += affIndexesObj.Delete();

					if(result.IsSuccess)
						affIndexesObj.CommitTransaction("Delete");
					else
						affIndexesObj.RollBackTransaction("Delete");

					this.RefreshAffectedIndexesGrid();
				}
			}
			return result;
		}
	#endregion

		#region Asset Valuation Type Condition Formula

		/// <summary>
		/// Opens the formula picker for the ActivityDefinition AssetValuationType handlers.
		/// </summary>
		public Result OnAssetValuationTypeFormulaPopup()
		{
			Result result = Result.Success;
			
			result = base.CallChildApplet("Welririx.WorkManagement.ConditionFormulaPopupApplet", new EventDelegate(AssetValuationTypeFormulaPopupClosed), true, "Welririx.WorkManagement.ActivityDefinition", "AssetValuationType", -1, "Formula Popup", 0, 0, 0);
			return result;
		}

		/// <summary>
		/// Unlike the milestone and status check versions, this handler sets the ebFormula text
		/// only when the key is above 1 and the working activity exists. The key is parsed with
		/// Convert.ToInt32.
		/// </summary>
		public Result AssetValuationTypeFormulaPopupClosed(params object[] val)
		{
			Result result = Result.Success;
			IActivityDefinition commonCompo = (IActivityDefinition) this.CompList.GetByID(bo_Activity);

			if (val != null && val.Length > 0 && val[0] is GridState)
			{
				GridState gridResult = val[0] as GridState;
				if (gridResult != null && gridResult.SelectedKey != null)
				{
					int FormulaHandlerKey = Convert.ToInt32(gridResult.SelectedKey.ToString());

					if (FormulaHandlerKey > 1)
						if (commonCompo != null)
						{
							commonCompo.ValuationTypeFormula.HandlerKey = FormulaHandlerKey;
							this.SetControlValue("ebFormula", gridResult.SelectedRows[0].Cells["dispName"].Value.ToString());
						}
				}
			}
			return result;
		}

		#endregion
	}
}
