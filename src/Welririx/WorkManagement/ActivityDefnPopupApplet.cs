/*
 * Drives the modal activity-definition picker. Each InitView overload stores the starting activity
 * code, and optionally an asset type, in state and opens the popup page. InitialLoad then reads
 * that state to fill the activity tree by asset-type search, by activity code, or from the root.
 * When the user acts on a tree node, Select uses the node ID's prefix to decide whether to close
 * the window with the chosen activity code or show a message. The components it needs are
 * registered in CompList once the base defaults succeed, and CleanUpStateSettings drops the state
 * keys the popup used.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;
	
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Common.Utility;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Common;
	using Welririx.Common.P2KManagement;
	using Welririx.Common.P2KManagement.WM;

	public class ActivityDefnPopupApplet : WorkManagementBaseApplet
	{
		public ActivityDefnPopupApplet()
		{
		}

		protected override string PageUrl { get { return PagePath + "/ActivityDefinitionPopup.aspx"; } }

		/// <summary>
		/// Components are added only when the base defaults succeed. Each is registered under a bo_
		/// ID that other methods use to fetch it back, such as Select with bo_Activity.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				IWorkOrder	comp = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
				// The work order and the activity definition are the only components here set to
				// process collections recursively and not to auto-load.
				comp.ProcessCollectionsRecursively = true;
				comp.AutoLoad = false;
				CompList.Add(comp, bo_WorkOrder);

				IActivityCategory compAC = (IActivityCategory)NewComponent("Welririx.WorkManagement.ActivityCategory");
				CompList.Add(compAC, bo_ActCat);

				IActivityCategoryCollection compAC_Col = (IActivityCategoryCollection)NewComponent("Welririx.WorkManagement.ActivityCategoryCollection");
				CompList.Add(compAC_Col, bo_ActCatCol);

				IActivityDefinition compActivityDefinition = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
				compActivityDefinition.AutoLoad = false;
				compActivityDefinition.ProcessCollectionsRecursively = true;
				CompList.Add(compActivityDefinition, bo_Activity);

				IActivityDefinitionCollection compActivityDefinitionCol = (IActivityDefinitionCollection)NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");
				CompList.Add(compActivityDefinitionCol, bo_ActivityCol);

				ITaskDefinition	compTaskDefinition = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
				CompList.Add(compTaskDefinition, bo_Task);

				ITaskDefinitionCollection compTaskDefinitionCol = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
				CompList.Add(compTaskDefinitionCol, bo_TaskCol);

				IActivityWorkFlowCollection compActivityWorkFlowCol = (IActivityWorkFlowCollection) NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
				CompList.Add(compActivityWorkFlowCol, bo_WorkFlowCol);

				IActivityAssetType actAssetTypeType = (IActivityAssetType) NewComponent("Welririx.WorkManagement.ActivityAssetType");
				CompList.Add(actAssetTypeType, bo_ActivityAssetType);

				IActivityAssetTypeCollection actAssetTypeTypeCol = (IActivityAssetTypeCollection) NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
				CompList.Add(actAssetTypeTypeCol, bo_ActivityAssetTypeCol);

				IMilestone compMilestone = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
				CompList.Add(compMilestone, bo_Milestone);

				IMilestoneCollection compMilestoneCol = (IMilestoneCollection)NewComponent("Welririx.WorkManagement.MilestoneCollection");
				CompList.Add(compMilestoneCol, bo_MilestoneCol);

				IMilestoneTask compMilestoneTask = (IMilestoneTask)NewComponent("Welririx.WorkManagement.MilestoneTask");
				CompList.Add(compMilestoneTask, bo_MilestoneTask);
 
				IMilestoneTaskCollection compMilestoneTaskCol = (IMilestoneTaskCollection)NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
				CompList.Add(compMilestoneTaskCol, bo_MilestoneTaskCol);

				IActivityDetailType compMSDetailType = (IActivityDetailType)NewComponent("Welririx.WorkManagement.ActivityDetailType");
				CompList.Add(compMSDetailType, bo_MSDetailType);

				IActivityDetailTypeCollection compMSDetailTypeCol = (IActivityDetailTypeCollection)NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
				CompList.Add(compMSDetailTypeCol, bo_MSDetailTypeCol);
			}
			return result;
		}
	
		/// Clean up the page state.
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("CurrentPage");
			ClearStateValue("PopupSession");
			ClearStateValue("ActivityCode");
			ClearStateValue("ActivityKey");
			ClearStateValue("MilestoneKey");
			ClearStateValue("ExpandTreeMode");
			ClearStateValue("activity");
			// The asset type must be cleared because InitialLoad checks it before the activity
			// code, so a stale value would send a later plain open down the asset-type search.
			ClearStateValue(bo_AssetType);
		}

		/// Perform logic executed when the page is loaded for the first time.
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result = base.InitialLoad();

			if(result.IsSuccess ) 
			{
				SaveStateValue("CurrentPage","ActivityDefinitionPopup.aspx");

				// Expects "activity" to be in state; every InitView overload saves it, using an
				// empty string when no code is given.
				string		sActivityCode = GetStateValue("activity").ToString();
				SetControlValue("ebActivityCode", sActivityCode);

				// An asset type in state wins over any activity code. Otherwise an empty code
				// loads the root's children and a non-empty one searches for that code.
				object 	objAssetType  = GetStateValue(bo_AssetType);		
				if(objAssetType!=null)
				{
					object objFindControl = FindControl("btnSearch" ) ;
					// The search button is switched to the asset-type rule, and the search run,
					// only when a control named btnSearch exists and is this Button type;
					// otherwise nothing is loaded.
					if(objFindControl is Welririx.UI.Web.Controls.Button)
					{
						Welririx.UI.Web.Controls.Button btnSearch = (Welririx.UI.Web.Controls.Button)objFindControl ;
						btnSearch.ClickRuleId = "SearchByAssetType";
						result += this.SearchByAssetType();
					}									
				}
				else if (sActivityCode == "")
				{
					result = PopulateChildNodes("Root");
				}
				else
				{
					result = SearchForActivityCode();
				}
			}
			return result;
		}

		public override Result InitView(object key)
		{
			SaveStateValue("activity", key.ToString());
			return OpenModalWindow(PageUrl, 625, 461, "Activity Definition Popup");
		}

		public override Result InitView()
		{
			SaveStateValue("activity", "");
			return OpenModalWindow(PageUrl, 625, 461, "Activity Definition Popup");
		}
		/// <summary>
		/// The asset type is saved alongside the code so InitialLoad takes the asset-type search
		/// path.
		/// </summary>
		public Result InitView(int AssetType, string ActivityCode)
		{
			Result result = Result.Success;
			SaveStateValue("activity", ActivityCode);
			SaveStateValue(bo_AssetType, AssetType);

			result += OpenModalWindow(PageUrl, 625, 461, "Activity Definition Popup");

			return result;
		}
 	
		 
		public void LoadChildrenRuleLocal()
		{
			LoadChildrenRule();
		}
		
	/// <summary>
	/// The arguments are not read and Select's result is not passed on; Success is returned either
	/// way.
	/// </summary>
	public Result SelectActivityFromPopup(params object[] Val)
		{
			Result result = Result.Success;
			this.Select();
			return result;
		}

		public Result OnSelect()
		{
			Result	result = Result.Success;
			
			Select();

			return result;
		}

		public Result Select()
		{
			Result	result = Result.Success;
			TreeSelectionState	sel = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;

			if (sel != null)
			{
				// Node IDs are matched by prefix, and the key is taken from after the first dot:
				// for "Activity.AB12", act is "AB12". With no dot, IndexOf gives -1, so
				// Substring(0) keeps the whole ID.
				if (sel.ActionNodeId.IndexOf("Activity") == 0)
				{
					object	act = sel.ActionNodeId.Substring(sel.ActionNodeId.IndexOf(".")+1);

					IActivityDefinition compAct = (IActivityDefinition)CompList.GetByID(bo_Activity);
					compAct.ActivityCode = act.ToString();
					// The chosen code is written to the bo_Activity component and handed to
					// CloseModalView.
					CloseModalView(act);
				}
				else if (sel.ActionNodeId.IndexOf("Root") == 0)
				{
					string	tmp = "Expand Root Node";
					result = LoadLocalString(ref tmp, "ExpandRootNode");
					// If the localized text cannot be loaded, a not-found box is shown first, and
					// the default text in tmp is still shown afterwards.
					if (result.IsNoDataFound || !result.IsSuccess)
					{
						string msg = "International String Not Found (13)";
						result = LoadLocalString(ref msg, "StringNotFound", tmp);
						OpenMessageBox(msg);
					}
					OpenMessageBox(tmp);
				}
				else if (sel.ActionNodeId.IndexOf("Category") == 0)
				{
					IActivityCategory compAC = (IActivityCategory)NewComponent("Welririx.WorkManagement.ActivityCategory", CurrentUser);

					string	tmp = sel.ActionNodeId.Substring(sel.ActionNodeId.IndexOf(".")+1);
					// For a node ID of "Category.12", the category with key 12 is loaded so its
					// name can go into the message; a non-numeric suffix makes Int32.Parse throw.
					compAC.CategoryKey = Int32.Parse(tmp);
					compAC.LoadByKey();
					tmp = compAC.CategoryName;
					string msg = "Select Activity Code.";
					result = LoadLocalString(ref msg, "PleaseSelectActivityCode");
					if (result.IsNoDataFound || !result.IsSuccess)
					{
						string msg1 = "International String Not Found (14)";
						result = LoadLocalString(ref msg1, "StringNotFound", msg);
						OpenMessageBox(msg1);
					}
					// Any {0} placeholder in the localized text is filled with the category name.
					msg = string.Format(msg, tmp);
					OpenMessageBox(msg);
				}
			}
			return result;
		}	

		
		public Result ClearActivityCode()
		{
			Result result = Result.Success;			

			result = SetControlValue("ebActivityCode", "");
			return result;
		}

		public Result SearchByAssetType()
		{
			Result result = Result.Success;			
	
			// A reset command for the root node is queued first. The overload then fills nodelist
			// and IsNodeListChecked, and ExpandTree uses them only if the search succeeded.
			result = Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, "Root"));
			string Activitycode=(string)this.GetControlValueContaining("ebActivityCode");
			int Assettype=Converter.CastToInt(this.GetStateValue(bo_AssetType));				
			ArrayList nodelist=new ArrayList();
			ArrayList IsNodeListChecked = new ArrayList();
			result+=this.SearchByAssetType(Activitycode,Assettype,nodelist,IsNodeListChecked);
			if(result.IsSuccess)
			{
				result = ExpandTree(IsNodeListChecked,nodelist);
			}
			return result;

		}

	}
}
