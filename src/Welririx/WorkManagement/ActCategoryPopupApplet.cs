/*
 * Shows a modal popup with an activity tree and returns the activity category the user picks.
 * SetDefaultValues registers work order, activity, category, task, workflow, asset type, milestone
 * and detail type components in CompList under their bo_ identifiers. InitialLoad then records the
 * current page in state and fills the tree from its "Root" node. Each InitView overload stores an
 * activity value in state and opens the page as a modal window. SelectCategoryFromPopup reads the
 * tree's selected node id to either show a message or close with a loaded category, and
 * CleanUpStateSettings clears the state keys this flow writes.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Diagnostics;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Common;
	using Welririx.Metadata;
	using Welririx.Utilities;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Popup for selecting an activity category.
	/// </summary>
	public class ActCategoryPopupApplet : WorkManagementBaseApplet
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ActCategoryPopupApplet"/> class.
		/// </summary>
		public ActCategoryPopupApplet()
		{
		}
		/// <summary>
		/// Each InitView overload opens this address as the modal window.
		/// </summary>
		protected override string PageUrl
		{
			get {return this.PagePath + "/ActCategoryPopup.aspx";}     
		}
		#region ------ SetDefaultValues: Create the components here  -------
		/// <summary>
		/// Creates the components used by the popup.
		/// </summary>
        /// <returns>A Result object indicating success or failure.</returns>

		protected override Result SetDefaultValues()
		{
			// Components are added only when the base setup succeeds; a failed result is returned
			// unchanged with nothing registered.
			Result result = base.SetDefaultValues();

			if (result.IsSuccess)
			{	
				// WorkOrder 
				IWorkOrder workOrder = (IWorkOrder)NewComponent ("Welririx.WorkManagement.WorkOrder");
				// Only the work order and the activity set AutoLoad off and turn on recursive
				// collection processing; every other component keeps its defaults.
				workOrder.ProcessCollectionsRecursively = true;
				workOrder.AutoLoad = false;
				CompList.Add (workOrder, bo_WorkOrder);

				// Activity Category Component
				IActivityCategory activityCategory = (IActivityCategory)NewComponent("Welririx.WorkManagement.ActivityCategory");
				CompList.Add (activityCategory, bo_ActCat);

				// Activity Category Collection Component
				IActivityCategoryCollection activityCategoryCol = (IActivityCategoryCollection)NewComponent("Welririx.WorkManagement.ActivityCategoryCollection");
				CompList.Add (activityCategoryCol, bo_ActCatCol);

				// Activity Component
				IActivityDefinition activity = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
				activity.AutoLoad = false;
				activity.ProcessCollectionsRecursively = true;
				CompList.Add (activity, bo_Activity);

				// Activity Collection Component
				IActivityDefinitionCollection activityCol = (IActivityDefinitionCollection)NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");
				CompList.Add (activityCol, bo_ActivityCol);

				// Task
				ITaskDefinition task = (ITaskDefinition)NewComponent ("Welririx.WorkManagement.TaskDefinition");
				CompList.Add (task, bo_Task);

				// Task Collection
				ITaskDefinitionCollection taskCol = (ITaskDefinitionCollection)NewComponent ("Welririx.WorkManagement.TaskDefinitionCollection");
				CompList.Add (taskCol, bo_TaskCol);

				// WorkFlow Collection
				IActivityWorkFlowCollection workFlowCol = (IActivityWorkFlowCollection)NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
				CompList.Add (workFlowCol, bo_WorkFlowCol);

				// Activity Asset Type
				IActivityAssetType activityAssetType = (IActivityAssetType)NewComponent ("Welririx.WorkManagement.ActivityAssetType");
				CompList.Add (activityAssetType, bo_ActivityAssetType);

				// Activity Asset Type Collection
				IActivityAssetTypeCollection activityAssetTypeCol = (IActivityAssetTypeCollection)NewComponent ("Welririx.WorkManagement.ActivityAssetTypeCollection");
				CompList.Add (activityAssetTypeCol, bo_ActivityAssetTypeCol);

				// Milestone
				IMilestone milestone = (IMilestone)NewComponent ("Welririx.WorkManagement.Milestone");
				CompList.Add (milestone, bo_Milestone);

				// Milestone Collection
				IMilestoneCollection milestoneCol = (IMilestoneCollection)NewComponent ("Welririx.WorkManagement.MilestoneCollection");
				CompList.Add (milestoneCol, bo_MilestoneCol);

				// Milestone Task
				IMilestoneTask milestoneTask = (IMilestoneTask)NewComponent ("Welririx.WorkManagement.MilestoneTask");
				CompList.Add (milestoneTask, bo_MilestoneTask);

				// Milestone Task Collection
				IMilestoneTaskCollection milestoneTaskCol = (IMilestoneTaskCollection)NewComponent ("Welririx.WorkManagement.MilestoneTaskCollection");
				CompList.Add (milestoneTaskCol, bo_MilestoneTaskCol);

				// MS Detail Type
				IActivityDetailType milestoneDetailType = (IActivityDetailType)NewComponent ("Welririx.WorkManagement.ActivityDetailType");
				CompList.Add (milestoneDetailType, bo_MSDetailType);

				// MS Detail Type Collection
				IActivityDetailTypeCollection milestoneDetailTypeCol = (IActivityDetailTypeCollection)NewComponent ("Welririx.WorkManagement.ActivityDetailTypeCollection");
				CompList.Add (milestoneDetailTypeCol, bo_MSDetailTypeCol);

			}

			return result;
		}

		#endregion SetDefaultValues
		
		#region ------ CleanUpStateSettings -------
		protected override void CleanUpStateSettings() 
		{
			base.CleanUpStateSettings ();
			// Clears the keys written by InitialLoad ("CurrentPage") and InitView ("activity")
			// along with the other popup keys, so a reopened popup starts without earlier values.
			ClearStateValue ("CurrentPage");
			ClearStateValue ("PopupSession");
			ClearStateValue ("ActivityCode");
			ClearStateValue ("ActivityKey");
			ClearStateValue ("ExpandTreeMode");
			ClearStateValue ("activity");
			ClearStateValue ("SessionSource");
		}

		#endregion

        #region ------ InitialLoad: Initialize any component values and make a query  -------
        protected override Result InitialLoad()
        { 
            Result result = Result.Success;
            // The Success assigned above is overwritten at once, so the base result decides
            // whether the tree is filled.
            result = base.InitialLoad();
            if (result.IsSuccess)
            { 
                SaveStateValue("CurrentPage", "ActCategoryPopup.aspx");
                // The tree is filled starting from the "Root" node id, the same prefix
                // SelectCategoryFromPopup maps to the root category.
                result = PopulateChildNodes("Root");
            }
            return result; 

        }
        #endregion

        #region ------ Start Up Page methods -------

        public override Result InitView(object key)
		{
			// The key is stored as text under "activity", and the window opens with size arguments
			// 350 and 516.
			SaveStateValue("activity", key.ToString());
			return OpenModalWindow(this.PageUrl, 350, 516, "Move Activity Code");
		}


		public override Result InitView()
		{
			// With no key, "activity" is stored as an empty string and the default title is used.
			SaveStateValue("activity", "");
			return OpenModalWindow(this.PageUrl, 350, 516, "Move Activity Code");
		}

		public Result InitView(string title)
		{
			SaveStateValue("activity", "");
			// Same as the parameterless overload, but the caller supplies the window title.
			return OpenModalWindow(this.PageUrl, 350, 516, title);
		}

		/// <summary>
		/// This loads children in the Tree View
		/// </summary>
		public void LoadChildrenRuleLocal()
		{
			// Makes the inherited LoadChildrenRule callable from outside the class.
			LoadChildrenRule();
		}

		#endregion




		#region ------ 'User hit Select' Events -------

		/// <summary>
		/// SelectCategoryFromPopup
		/// </summary>
		public Result SelectCategoryFromPopup(params Object[] Val)
		{
			Result result = Result.Success;
			// The choice comes from the tree control's selection state; with no selection the
			// method returns Success and the popup stays open.
			TreeSelectionState currentNode = this.GetControlValue (IDC_ACTIVITY_TREE) as TreeSelectionState;
			if (null != currentNode)
			{
				// Node ids are a prefix, a dot and a key, tested in the order Activity, Root,
				// Category; an id with any other prefix does nothing.
				if (currentNode.ActionNodeId.IndexOf("Activity") == 0)
				{
					// Takes the text after the first dot, e.g. "Activity.AC1" gives "AC1"; an id
					// with no dot gives IndexOf -1, so the whole id is used.
					object activityCode = currentNode.ActionNodeId.Substring(currentNode.ActionNodeId.IndexOf(".")+1);
					IActivityDefinition activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
					activity.ActivityCode = activityCode.ToString();
					string acCode = activity.ActivityCode, message = "Select an Activity Category.";
					// An activity is not a valid target, so the popup stays open with a localized
					// message; the lookup's result becomes the method's result.
					result = LoadLocalString(ref message, "PleaseSelectActivityCategory");
					// The loaded text is formatted with the activity code and CustomTerm as its
					// arguments.
					message = string.Format(message,acCode,CustomTerm);
					OpenMessageBox(message);
				}
				else if (currentNode.ActionNodeId.IndexOf("Root") == 0) // Move the activity to the root category
				{
					IActivityCategory myheadRootCatOverrideComp = (IActivityCategory)NewComponent("Welririx.WorkManagement.ActivityCategory", CurrentUser);
					// The root node is mapped to the category with key 1, loaded fresh for the
					// current user.
					myheadRootCatOverrideComp.CategoryKey = 1;
					myheadRootCatOverrideComp.LoadByKey();
					// Closes the popup with the loaded category as its value.
					CloseModalView(myheadRootCatOverrideComp);
				}
				else if (currentNode.ActionNodeId.IndexOf ("Category") == 0)
				{
					IActivityCategory myheadCatOverrideComp = (IActivityCategory)NewComponent("Welririx.WorkManagement.ActivityCategory", CurrentUser);
					// "Category.42" gives "42" and so CategoryKey 42; a non-numeric suffix makes
					// Int32.Parse throw a FormatException.
					string temp = currentNode.ActionNodeId.Substring(currentNode.ActionNodeId.IndexOf(".")+1);
					myheadCatOverrideComp.CategoryKey = Int32.Parse(temp);
					myheadCatOverrideComp.LoadByKey();
					CloseModalView(myheadCatOverrideComp);
				}
			}
			return result;
		}

		#endregion
	}
}
