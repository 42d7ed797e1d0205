/*
 * Drives a viewer window for one activity definition: it registers the business components the
 * page binds to, loads the chosen activity by key or code, and fills a tab pane whose tabs show
 * grids of related records such as tasks, workflow constraints, supported assets, detail types,
 * status checks, milestones, spot inspections, affected indexes and safety messages. Most grid
 * actions follow one pattern: read a key from the grid's GridState, load the component, and then
 * either open a child applet whose close callback is a Reload…Collection method, or delete the
 * record inside a named provider transaction. After that, the matching collection is reloaded and
 * its GridState is marked for refresh. Collections are shared through CompList under the bo_
 * names. The current activity key is shared through the "ActivityKey" state value, which the
 * reload methods unbox with (int), so InitView or the previous/next handlers must save it before
 * any reload runs.
 */
using System;
using System.Web;
using System.Collections;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Reports;

using Welririx.User.Groups;

using Welririx.UI.Web;
using Welririx.UI.Web.Content;
using Welririx.UI.Web.Content.Form;
using Welririx.UI.Web.Logic;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Mail;
using Welririx.Activities.Internals;
using Welririx.Activities.Internals.Resources;
using Welririx.Activities.Workflow;

namespace Welririx.WorkManagement 
{
	/// <summary>
	/// Viewer applet for an activity definition and its related tabs.
	/// </summary>
	public class ActivityViewerApplet : InfoViewerApplet
	{
		/// <summary>
		/// Names under which SetDefaultValues registers components in CompList. Other methods fetch
		/// the shared instances back by these same strings, and DeleteGridRows compares a grid's
		/// Bind against bo_MSDetailTypeCol, so a renamed key must also be renamed wherever a grid
		/// binds to it.
		/// </summary>
		protected const string bo_Activity = "ActivityDefinition";
		protected const string bo_Tasks = "TaskDefinition";
		protected const string bo_TaskCol = "TaskDefinitionCollection";
		protected const string bo_MilestoneTask = "MilestoneTask";
		protected const string bo_MilestoneTaskColl = "MilestoneTaskCollection";
		/// <summary>
		/// Registered as a second ActivityDefinition instance, separate from the one under
		/// bo_Activity, so loading one does not disturb the other.
		/// </summary>
		protected const string bo_LinkedActivities = "LinkedActivities";
		private const string IDS_CREATE_ACTIVITY = "View Activity";
		protected const string IDC_ACTIVITY_TREE = "Tree1";
        /// <summary>
        /// Appended to PagePath by PageUrl; InitView opens this page as the viewer window.
        /// </summary>
        private const string m_csDefaultPage = "/ActivityViewer.aspx";
		protected const string bo_ActivityAssetType = "ActivityAssetType";
		protected const string bo_ActivityAssetTypeCol = "ActivityAssetTypeCollection";
		protected const string bo_WorkFlow = "ActivityWorkFlow";
		protected const string bo_WorkFlowCol = "ActivityWorkFlowCol";
		/// <summary>
		/// These hold the same strings as bo_ActivityAssetType and bo_ActivityAssetTypeCol, so
		/// either name reaches the same CompList entry.
		/// </summary>
		protected const string bo_Asset = "ActivityAssetType";
		protected const string bo_AssetCol = "ActivityAssetTypeCollection";
		protected const string bo_Milestone = "Milestone";
		protected const string bo_MilestoneCol = "MilestoneCollection";
		protected const string bo_StatusCheck = "StatusCheck";
		protected const string bo_StatusCheckCol = "StatusCheckCollection";
		protected const string bo_MSDetailType = "ActivityDetailType";
		protected const string bo_MSDetailTypeCol = "ActivityDetailTypeCollection";
		protected const string bo_ActivitySafetyMessages = "ActivitySafetyMessages";
		protected const string bo_TaskSafetyMessages = "TaskSafetyMessages";
		protected const string bo_AffectedIndexesCol = "AffectedIndexesCollection";
        /// <summary>
        /// Suffix of the spot inspection grid's control name. AddSpotInspectiontoActivity and
        /// SetSpotInspectionsGridStateProperty resolve it with GetControlName's suffix search,
        /// while DeleteActivitySpotInspection resolves it with GetDecoratedName.
        /// </summary>
        private const string gActivitySpotGrid = "gActivitySpotGrid";
        protected const string bo_SpotInspectionCol = "ActivitySpotInspectionCollection";
        protected const string bo_SpotInspection = "ActivitySpotInspection";

		/// <summary>
		/// Full address of the viewer page, built from the base path plus the fixed page name.
		/// </summary>
		protected override string PageUrl
		{
			get { return base.PagePath + m_csDefaultPage;}
		}

        /// <summary>
        /// Register all the Business Obect Names for this Applet
        /// </summary>
        /// <returns></returns>
		protected override Result SetDefaultValues() 
		{
			// Components are created and registered only when the base defaults succeed. Each one
			// is built from its full type name and cast to its interface, so a type name that does
			// not produce that interface fails here with an InvalidCastException rather than
			// later.
			Result result = base.SetDefaultValues();
			if(result.IsSuccess)
			{
				IActivityDefinition 			oActivity = (IActivityDefinition)		this.NewComponent("Welririx.WorkManagement.ActivityDefinition");		
				CompList.Add(oActivity, bo_Activity);
								
				ITaskDefinition					oTasks = (ITaskDefinition)				this.NewComponent("Welririx.WorkManagement.TaskDefinition");
				CompList.Add(oTasks, bo_Tasks);
				ITaskDefinitionCollection		oTaskCol = (ITaskDefinitionCollection)	this.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
				CompList.Add(oTaskCol, bo_TaskCol);

				IActivityDefinition				oLinkAct = (IActivityDefinition)		this.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				CompList.Add(oLinkAct, bo_LinkedActivities);

				IActivityAssetType				oAsset = (IActivityAssetType)			this.NewComponent("Welririx.WorkManagement.ActivityAssetType");
				CompList.Add(oAsset, bo_ActivityAssetType);
				IActivityAssetTypeCollection	oAssetCol = (IActivityAssetTypeCollection)this.NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
				CompList.Add(oAssetCol, bo_ActivityAssetTypeCol);

				IActivityWorkFlow				oWorkFlow = (IActivityWorkFlow)			this.NewComponent("Welririx.WorkManagement.ActivityWorkFlow");
				CompList.Add(oWorkFlow, bo_WorkFlow);
				IActivityWorkFlowCollection		oWorkFlowCol = (IActivityWorkFlowCollection) this.NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
				CompList.Add(oWorkFlowCol, bo_WorkFlowCol);

				IMilestone						oMilestone = (IMilestone)				this.NewComponent("Welririx.WorkManagement.Milestone");
				CompList.Add(oMilestone, bo_Milestone);
				IMilestoneCollection			oMilestoneCol = (IMilestoneCollection)	this.NewComponent("Welririx.WorkManagement.MilestoneCollection");
				CompList.Add(oMilestoneCol, bo_MilestoneCol);

				IMilestoneTask					oMilestoneTask = (IMilestoneTask)			this.NewComponent("Welririx.WorkManagement.MilestoneTask");
				CompList.Add(oMilestoneTask, bo_MilestoneTask);
				IMilestoneTaskCollection		oMilestoneTaskCol = (IMilestoneTaskCollection)this.NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
				CompList.Add(oMilestoneTaskCol, bo_MilestoneTaskColl);

				IActivityDetailType				oMSDetailType = (IActivityDetailType)	this.NewComponent("Welririx.WorkManagement.ActivityDetailType");
				CompList.Add(oMSDetailType, bo_MSDetailType);
				IActivityDetailTypeCollection	oMSDetailTypeCol = (IActivityDetailTypeCollection)this.NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
				CompList.Add(oMSDetailTypeCol, bo_MSDetailTypeCol);

				IStatusCheck					oStatusCheck = (IStatusCheck)			this.NewComponent("Welririx.WorkManagement.StatusCheck");
				CompList.Add(oStatusCheck,	 bo_StatusCheck);
				IStatusCheckCollection			oStatusCheckCol = (IStatusCheckCollection)this.NewComponent("Welririx.WorkManagement.StatusCheckCollection");
				CompList.Add(oStatusCheckCol, bo_StatusCheckCol);

                IAffectedIndexesCollection      oAffectedIndexesCol = (IAffectedIndexesCollection)this.NewComponent("Welririx.WorkManagement.AffectedIndexesCollection");
				CompList.Add(oAffectedIndexesCol, bo_AffectedIndexesCol);

                IActivitySpotInspection         oActivitySpotInspection = (IActivitySpotInspection)this.NewComponent("Welririx.WorkManagement.ActivitySpotInspection");
                CompList.Add(oActivitySpotInspection, bo_SpotInspection);

                IActivitySpotInspectionCollection oActivitySpotInspectionCol = (IActivitySpotInspectionCollection)this.NewComponent("Welririx.WorkManagement.ActivitySpotInspectionCollection");
                CompList.Add(oActivitySpotInspectionCol, bo_SpotInspectionCol);

				// The two safety message entries are registered by type name rather than by
				// instance. Both use the same collection type; RefreshActivitySafetyMessages later
				// fills them with opposite filters on the Task key.
				CompList.Add("Welririx.WorkManagement.ActivitySafetyMessageCollection",bo_ActivitySafetyMessages);
				CompList.Add("Welririx.WorkManagement.ActivitySafetyMessageCollection",bo_TaskSafetyMessages);
            }

            return result;
        }

		/// <summary>
		/// Initial load of context.null.  This is the first function called on the applet.
		/// </summary>
		/// <returns>Result</returns>
		protected override Result InitialLoad() 
		{	         			
			// The base load is skipped when the text of Page.ToString() contains "milestoneform"
			// in any letter case. The modal milestone form shares this applet, and the check keeps
			// that form from re-running the viewer's base load.
			Result result = Result.Success;			
			IActivityDefinition oActivity = (IActivityDefinition)		CompList.GetByID(bo_Activity);
			string csPage = Page.ToString();
			if (csPage.ToLower().IndexOf("milestoneform") < 0)
			{
				result = base.InitialLoad();	
			}

			// This will set the UOM textbox lable with Activity UOM as SysCode default value.
			if(Page.ViewPage.Contains("ActivityViewerInfo.ascx"))
			{
				// Copies the activity's average daily production unit code into the unit text
				// boxes on the info control. It is combined with += so that a failure here adds
				// to, rather than hides, the base load result.
				result += RefreshActivityUOM(oActivity.AverageDailyProductionUnit.Code);
			}
			return result;
		}

		/// <summary>
		/// Initial load of context.ID.  This function is called when clicking on the tabs.
		/// First initial preloading of the activiy tabs are performed.  Moreover, preloading
		/// Of updated information is done here, especially if the information is gathered viea
		/// Child applets.
		/// </summary>
		/// <returns>Result</returns>
        protected override Result InitialLoad(string ID) 
		{            
			// Tab content is loaded only when ID is null; for any other ID the method returns
			// Success without touching the pane. Each LoadContent result replaces the previous
			// one, so the IsSuccess check after the loop reflects the last tab that matched a
			// case.
			Result result = Result.Success;			
			if (ID == null)
			{
				TabPane oPane = (TabPane)FindControl("tpnActivityInfo");
				if(oPane != null)
				{					
					oPane.ReferenceValue = ID;
				}
                foreach (TabPage oTab in oPane.Pages)
                {
                    // Every tab page receives this applet's instance id before its content is
                    // loaded.
                    oTab.AppletId = Context.InstanceId;
                    switch (oTab.ID) 
                    {
                        case "tpgInformation" :                             
                        {
                            // After the info control loads, the activity and task safety message
                            // collections are filled, so the safety message grids on that control
                            // have data when first shown.
                            result = oTab.LoadContent(PagePath + "/ActivityViewerInfo.ascx");
							result +=RefreshActivitySafetyMessages();
                            break;
						}
						case "tpgTasks" :                             
						{
							result = oTab.LoadContent(PagePath + "/TasksGrid.ascx");		
							break;
						}
						case "tpgWorkFlowItems" : 
						{
							result = oTab.LoadContent(PagePath + "/ActivityConstraintsGrid.ascx");
							break;
						}
                        case "tpgStatusChecks":
                        {
                            result = oTab.LoadContent(PagePath + "/MilestonewithSCGrid.ascx");
                            break;
                        }
                        case "tpgDetails":
                        {
                            result = oTab.LoadContent(PagePath + "/MilestoneWithDetailsGrid.ascx");
                            break;
                        }
						case "tpgSupportedAssets":
						{
							result = oTab.LoadContent(PagePath + "/SupportedAssetsGrid.ascx");
							break;
						}
						case "tpgMilestones":
						{
							result = oTab.LoadContent(PagePath + "/MilestoneGrid.ascx");
							break;
						}
                        case "tpgSpotInspections":
                        {
                            result = oTab.LoadContent(PagePath + "/SpotInspections/ActivitySpotGrid.ascx");
                            break;
                        }
					}
				}
				// With the tab controls in place, every backing collection is preloaded. This way,
				// switching tabs later only needs a FillTab call plus the reloads that
				// SwapTabPaneRule does itself.
				if(result.IsSuccess)
				{
					result = LoadTasks();
					result = LoadConstraints();
					result = LoadSupportedAssets();
					result = LoadDetailTypes();	
					result = LoadStatusChecks();
					result = LoadMilestones();
                    result = LoadAffectedIndexes();
                    // Shows or hides the spot inspection tab from the activity's
                    // AllowSpotInspections flag, and reloads its collection when the tab is shown.
                    result += ShowSpotInspectionsTab();
				}
			}
			return result;
		}
        /// <summary>
        /// Initializes the view with the specified key
        /// </summary>
        /// <param name="key">a key that identifies a work applet instance</param>
        /// <returns></returns>
        public override Result InitView(object key)
        {
            // InitInfoViewer binds the viewer to the bo_Activity component before the key is
            // applied. An int key loads by definition key, and a string key loads by activity
            // code. A key of any other type leaves the activity unloaded, but result stays Success
            // and the window still opens.
            Result result = Result.Success;
            InitInfoViewer(key, bo_Activity);

            IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);

            if (key is int)
            {
                oActivity.ActivityDefinitionKey = (int)key;
                result = oActivity.LoadByKey();
            }
            else if (key is string)
            {
                string oKey = (string)key;
                // Strips a trailing "(Expired)" marker and the one character before it. For "PAINT
                // (Expired)", IndexOf returns 6 and Substring(0, 5) gives "PAINT". The test is >
                // 0, so a code that starts with the marker is left as it is.
                if (oKey.IndexOf("(Expired)") > 0)
                {
                    oKey = oKey.Substring(0, oKey.IndexOf("(Expired)") - 1);
                    oKey = oKey.Trim();
                }

                oActivity.ActivityCode = oKey;
                result = oActivity.LoadByID();
            }
            if (result.IsSuccess)
            {
                // A workflow config with no items shows a message and yields NoDataFound. That
                // result is then replaced by OpenWindow's, so the 850 by 720 window still opens,
                // but without a saved "_WorkFlowConfig".
                result += LoadWorkFlowConfig();
                result = OpenWindow(PageUrl,850,720);

                // These two values are what the reload methods and child applets read. They are
                // saved only after the activity loaded successfully.
                SaveStateValue("ActivityCode", oActivity.ActivityCode);
                SaveStateValue("ActivityKey", oActivity.ActivityDefinitionKey);								
            }
            return result;
        }
		/// <summary>
		/// Clean up the statevalues that were used in this applet, so that the values are being victimized.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// Removes every state value this applet writes, including the popup, milestone form
			// and workflow config entries, so a later instance does not pick up stale values.
			base.CleanUpStateSettings();

			this.ClearStateValue("ActivityCode");
			this.ClearStateValue("ActivityKey");
			this.ClearStateValue("ActDefn");
			this.ClearStateValue("CurrentPage");
			this.ClearStateValue("CurrentMode");
			this.ClearStateValue("MilestoneCode");
			this.ClearStateValue("PopupSession");
			this.ClearStateValue("_WorkFlowConfig");
		}
		/// <summary>
		/// Invoked when the user selects the rule linked to either the cancel button or the delete button
		/// </summary>
		/// <returns></returns>
		public Result CancelRule() 
		{            
			return this.DefaultCancelRule();
		}
        /// <summary>
        /// Invoked when the user selects the rule linked to the close button
        /// </summary>
        /// <returns></returns>
		public Result CloseRule()
		{            
            // Passes the current definition key to CloseView so the caller can tell which activity
            // window closed.
            IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
            return CloseView(oActivity.ActivityDefinitionKey);
		}

        /// <summary>
        /// Invoked when the Update button is clicked
        /// </summary>
        /// <returns></returns>
		public Result UpdateRule()
		{			
			// The update runs only when the activity exists, page validation passes and its key is
			// greater than 1. Otherwise the method returns Success and writes nothing.
			Result result = Result.Success;

			IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			if ((oActivity!=null)	&& 
				this.ValidatePageControls() && 
				oActivity.ActivityDefinitionKey > 1)
			{
				result += oActivity.ApprovalType.LoadByID();
				// The update runs inside the provider transaction "UpdateAct". On commit, it
				// queues the success command, refreshes the unit boxes, and shows or hides the
				// spot inspection tab, because AllowSpotInspections may have changed in this edit.
				result = oActivity.GetProvider().BeginTransaction("UpdateAct");
				if (result.IsSuccess) 
				    result = oActivity.Update();
          
                if (result.IsSuccess) 
                {
                    oActivity.GetProvider().Commit("UpdateAct");                
                    result += Page.AddCommand(new CmdUpdateRecordSuccess());
					result += RefreshActivityUOM(oActivity.AverageDailyProductionUnit.Code);
                    result += ShowSpotInspectionsTab(oActivity.AllowSpotInspections);
                }
                else
                {
                    oActivity.GetProvider().Rollback("UpdateAct");
                    // For these two result codes, the failure description is shown as a validation
                    // message beside the activity code box. The result of setting that message
                    // becomes the return value.
                    if (result.Code == 1002996L ||
                         result.Code == 1002997L)
                    {
                        result = SetValidationMessage("ebActivityCode", result.Description);
                    } 
                }
			}
			return result;
		}

		/// <summary>
		/// Used to load the Tab information based on which page is selected.
		/// This function is started via a command link.
		/// </summary>
		/// <param name="keys"></param>
		/// <returns></returns>
		public Result SwapTabPaneRule(params object[] keys) 
		{
			// keys[0] is the tab id. An id not listed here leaves csPage empty, so no FillTab
			// happens and NoDataFound is returned. Only the workflow, details, status check and
			// affected indexes tabs reload their collections here; the other tabs show what
			// InitialLoad or the last reload left in CompList.
			Result result = Result.NoDataFound;
			string csPage = "";
			string tabID = (string) keys[0];
			switch(tabID)
			{
				case "tpgInformation" : 
				{
					csPage = "/ActivityViewerInfo.ascx";
					break;
				}
				case "tpgSupportedAssets" : 
				{
					csPage = "/SupportedAssetsGrid.ascx";					
					break;
				}
				case "tpgComments" : 
				{
					csPage = "/Comments.ascx";
					break;
				}
				case "tpgTasks" : 
				{
					csPage = "/TasksGrid.ascx";
					break;
				}
				case "tpgWorkFlowItems" : 
				{
					csPage = "/ActivityConstraintsGrid.ascx";
					this.LoadConstraints();
					break;
				}
				case "tpgDetails":
				{
					csPage = "/MilestoneWithDetailsGrid.ascx";
					this.LoadDetailTypes();				
					break;
				}
				case "tpgStatusChecks":
				{
					csPage = "/MilestoneWithSCGrid.ascx";
					this.LoadStatusChecks();	
					break;
				}
				case "tpgSOP":
				{
					csPage = "/ActivitySOP.ascx";	
					break;
				}
				case "tpgMilestones":
				{
					csPage = "/MilestoneGrid.ascx";	
					break;
				}
                case "tpgSpotInspections":
                {
                    csPage = "/SpotInspections/ActivitySpotGrid.ascx";
                    break;
                }
                case "tpgAffectedIndexes":
                {
                    csPage = "/AffectedIndexesGrid.ascx";	
                    this.LoadAffectedIndexes();
                    break;
                }
            }
			if (csPage.Length > 0 && csPage != null)
			{
				// Loads the chosen control into the tab of the pane identified by the view
				// context's source id.
				result = FillTab(VContext.SourceID, tabID, PagePath + csPage); 
			}
			
			if (tabID == "tpgComments")
			{
				// The comments tab is shown read-only: editing is switched off and the control is
				// disabled once the tab has been filled.
				HTMLComments oComments = (HTMLComments) FindControl("HTMLComments1");
				if (oComments != null)
				{
					oComments.DisabledCanEdit = true;
					oComments.Enabled = false;
				}
			}

			return result;
		}
        //Get a gird row cell string
        private string GetGridCellString(string sBind,GridState.GridRow theRow)
        {
            // Matches a cell by its column's Bind text, skipping columns without an ID, and
            // returns the first match's value as text. It returns "" when no column matches.
            string sValue = "";
            foreach(GridState.GridCell aCell in theRow.Cells)
            {
                if(aCell.Column.ID != null && aCell.Column.Bind.CompareTo(sBind) == 0)
                {
                    sValue = aCell.Value.ToString();
                    break;
                }
            }
            return sValue;
        }
        //Get gird row cell value
        private object GetGridCellValue(string sBind,GridState.GridRow theRow)
        {
            // Same lookup as GetGridCellString but returns the raw cell value. Null is returned
            // both when no column matches and when the matched cell holds null, so callers cannot
            // tell these apart.
            foreach(GridState.GridCell aCell in theRow.Cells)
            {
                if(aCell.Column.ID != null && aCell.Column.Bind.CompareTo(sBind) == 0)
                {
                    return aCell.Value;
                }
            }
            return null;
        }
		/// <summary>
		/// This is the rule used to move to the previous activity.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="windowClosed"></param>
		/// <returns></returns>
		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			// val carries the code of the previous activity. A null or empty value only shows the
			// localized "No Previous" message, and the method returns the result of loading that
			// string.
			Result result = Result.Success;
            if (val == null || val.ToString() == "")
            {
                string sMsg = "No Previous";
                result = LoadLocalString(ref sMsg, "NoPrevious");
                OpenMessageBox(sMsg);
                return result;
            }
            
			string newDefinition = val.ToString();
			if(newDefinition.CompareTo("")!= 0)
			{
				// The new code is kept under "ActDefn", and the activity is reloaded by code into
				// the shared bo_Activity instance.
				SaveStateValue("ActDefn", val);
				IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
				if(oActivity != null)
				{
					oActivity.ActivityCode = newDefinition;
					result += oActivity.LoadByID();
					if(result.IsSuccess)
					{
						// "ActivityKey" must be saved before the reloads below, because most of
						// them read the parent key from state rather than from the activity
						// component.
						SaveStateValue("ActivityKey", oActivity.ActivityDefinitionKey);
						// Two task reloads run here: the first renumbers and writes task order
						// from the activity component's key, and the second reloads from the state
						// key and marks the task grid for refresh.
						result += ReloadActivityTaskCollection(null);						
						result += ReloadMilestoneCollection(null);
						result += ReloadSupportedAssetsCollection(null);
						result += ReloadDetailTypeCollection(null);
						result += ReloadStatusCheckCollection(null);
						result += ReloadTaskCollection(null);
						result += ReloadSOPCollection(null);
						result += ShowSpotInspectionsTab(oActivity.AllowSpotInspections);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// This is the rule used to move to the next activity.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="windowClosed"></param>
		/// <returns></returns>
		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			// Mirror of InfoPreviousButtonClicked for the next activity: it shows a localized "No
			// Next" message on empty input, and otherwise saves state and runs the same reload
			// sequence.
			Result result = Result.Success;			
			if (val == null || val.ToString() == "")
            {
                string sMsg = "No Next";
                result = LoadLocalString(ref sMsg, "NoNext");
                OpenMessageBox(sMsg);
                return result;
            }

			string newDefinition = val.ToString();
			if(newDefinition.CompareTo("")!= 0)
			{
				SaveStateValue("ActDefn", val);
				IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
				if(oActivity != null)
				{
					oActivity.ActivityCode = newDefinition;
					result += oActivity.LoadByID();
					if(result.IsSuccess)
					{
						SaveStateValue("ActivityKey", oActivity.ActivityDefinitionKey);
						result += ReloadActivityTaskCollection(null);						
						result += ReloadMilestoneCollection(null);
						result += ReloadSupportedAssetsCollection(null);
						result += ReloadDetailTypeCollection(null);
						result += ReloadStatusCheckCollection(null);
						result += ReloadTaskCollection(null);
						result += ReloadSOPCollection(null);
						result += ShowSpotInspectionsTab(oActivity.AllowSpotInspections);
					}
				}
			}
			return result;
		}
        /// <summary>
        /// This function was creted to update the Warning and Cancel setting for the objects.
        /// This has bee changed to the new architecture via component types
        /// </summary>
        /// <returns></returns>
		public Result UpdateWorkflowItemOptionsXXX()
		{
			// Writes the create and edit options of one workflow item from the workflow grid. Each
			// updated row overwrites the three captured strings, so when several rows changed, the
			// values of the last row are used.
			Result result = Result.Success;
			IActivityDefinition	oAct = (IActivityDefinition)CompList.GetByID(bo_Activity);
			IActivityWorkFlow	oWF  = (IActivityWorkFlow)CompList.GetByID(bo_WorkFlow);
			if (oAct != null && oWF != null)
			{
				string csControl = GetControlName("ActivityViewerWorkflowGrid");
				GridState myGS = (GridState)GetControlValue(csControl);
				
				string	csColName = "";
				string	csWorkflowItem = "";
				string	csEditOption = "";
				string	csCreateOption = "";
				string	csValue = "";

				foreach (GridState.GridRow aRow in myGS.UpdatedRows)
				{
					if (myGS.PrimaryColumn != null)
					{					
						foreach (GridState.GridCell aCell in aRow.Cells)  
						{							
							csColName = aCell.Column.ID;
							if (csColName.CompareTo("gcWorkFlowItemID") == 0)
							{
                                csWorkflowItem = aCell.Value.ToString();
							}
							else if (csColName.CompareTo("gcCreateOption") == 0)
							{
                                csCreateOption = aCell.Value.ToString();
							}
							else if (csColName.CompareTo("gcEditOption") == 0)
							{
                                csEditOption = aCell.Value.ToString();
							}
						}
					}
				}
				//find the work flow constraint 
				oWF.WorkFlowItem = csWorkflowItem;
				// The constraint is looked up by WorkFlowItem. A found record is updated, or
				// deleted when both options start with "Default"; a missing record is added. Each
				// branch runs inside its own named transaction.
				result = oWF.Inquire();             
				result = oWF.LoadByKey();
				if (!result.IsNoDataFound)
				{
					// When the stored create option is empty, the grid text is stored as it is,
					// even if it starts with "Default". For example, stored "" with grid text
					// "Default (Auto)" stores "Default (Auto)", unless the edit option also starts
					// with "Default", in which case the record is deleted.
					if (oWF.CreateOption.Length > 0)
					{
						if (csCreateOption.StartsWith("Default"))
						{
							oWF.CreateOption = "";
						}
						else
						{
							oWF.CreateOption = csCreateOption;
						}
					}
					else
					{
						oWF.CreateOption = csCreateOption;
					}

					if (oWF.EditOption.Length > 0)
					{
						if (csEditOption.StartsWith("Default"))
						{
							oWF.EditOption = "";
						}
						else
						{
							oWF.EditOption = csEditOption;
						}
					}
					else
					{
						oWF.EditOption = csEditOption;
					}
					// Both options at their defaults means no override is needed, so the stored
					// constraint record is removed instead of updated.
					if (csCreateOption.StartsWith("Default") && csEditOption.StartsWith("Default"))
					{
						result += oWF.GetProvider().BeginTransaction("DeleteWF");
						if (result.IsSuccess)
							result += oWF.Delete();
						if (result.IsSuccess)
							result += oWF.GetProvider().Commit("DeleteWF");
						else
							oWF.GetProvider().Rollback("DeleteWF");
					}
					else
					{
						result += oWF.GetProvider().BeginTransaction("UpdateWF");
						if (result.IsSuccess)
							result += oWF.Update();
						if (result.IsSuccess)
							result += oWF.GetProvider().Commit("UpdateWF");
						else
							oWF.GetProvider().Rollback("UpdateWF");
					}
				}
				else
				{
					if (csCreateOption.StartsWith("Default"))
					{
						oWF.CreateOption = "";
					}
					else
					{
						oWF.CreateOption = csCreateOption;
					}
					if (csEditOption.StartsWith("Default"))
					{
						oWF.EditOption = "";
					}
					else
					{
						oWF.EditOption = csEditOption;
					}
					result += oWF.GetProvider().BeginTransaction("AddWF");
					if (result.IsSuccess)
						result += oWF.Add();
					if (result.IsSuccess)
						result += oWF.GetProvider().Commit("AddWF");
					else
						oWF.GetProvider().Rollback("AddWF");
				}				
			}
			return result;
		}

		/// <summary>
		/// Refreshes the grid bound to the given control.
		/// </summary>
		/// <param name="grid">name of the grid control</param>
        /// <returns></returns>
        public Result RefreshGrid(string grid)
        {
            // Looks up the value under the exact name given, without a suffix search. Anything
            // that is not a GridState is ignored, and the method returns Success in every case.
            Result result = Result.Success;
            object gsValue = GetControlValue(grid);

            if(gsValue is GridState)
            {
                ((GridState)gsValue).Refresh(true);
            }

            return result;
        }

		private Result LoadWorkFlowConfig()
		{
			// Loads the workflow item definitions from the application path. Only a config with at
			// least one item is stored under "_WorkFlowConfig", which LoadConstraints needs. An
			// empty config shows a localized message and returns NoDataFound, and a failed load
			// returns its own failure.
			Result result = Result.Success;            
			string csApplicationPath = ServerApplication.SysConfig.ApplicationPath;
			WorkFlowConfig wfConfig = new WorkFlowConfig();
			result = wfConfig.Load(csApplicationPath); 
			if (result.IsSuccess)
			{
				if (wfConfig.Items.Count <= 0)
				{
					string sMessage = "Check Config File";
					result = LoadLocalString(ref sMessage, "CheckConfigFile");

					OpenMessageBox(sMessage);
					result = Result.NoDataFound;
				}
				else 
				{		
					SaveStateValue("_WorkFlowConfig", wfConfig);
				}
			}
			return result;
		}

        /// <summary>
        /// Show Details tab if activity is configured to allow spot inspections
        /// </summary>
        /// <returns></returns>
        private Result ShowSpotInspectionsTab()
        {
            Result oResult = Result.Success;
            IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);

            oResult = ShowSpotInspectionsTab(oActivity.AllowSpotInspections);

            return oResult;
        }

        /// <summary>
        /// Show Details tab if activity is configured to allow spot inspections
        /// </summary>
        /// <param name="bAllowSpotInspections"></param>
        /// <returns></returns>
        private Result ShowSpotInspectionsTab(bool bAllowSpotInspections)
        {
            Result oResult = Result.Success;

            // CmdShowTab targets the decorated pane name, and the flag decides whether the tab is
            // shown or hidden. The collection is reloaded only when the tab is shown.
            oResult = Page.AddCommand(new CmdShowTab(GetDecoratedName("tpnActivityInfo"), "tpgSpotInspections", bAllowSpotInspections));

            if (bAllowSpotInspections)
                oResult += ReloadSpotInspectionCollection();

            return oResult;
        }

		/// <summary>
		/// This will update the ADP textbox lable with default value
		/// </summary>
		/// <returns>Result</returns>
		private Result RefreshActivityUOM(string UOM)
		{
			// The same unit code goes into both the daily production unit box and the work order
			// unit box. When a box is not in the current control tree, for example because the
			// info tab is not loaded, the value is set through SetControlValueContaining instead.
			Result oResult = Result.Success;

			EditBox oADPUOM = (EditBox)FindControl("ebADPUOM");
			if (oADPUOM != null)
			{
				oADPUOM.Text = UOM;
			}
			else
			{
				//refresh to updated values
				oResult += SetControlValueContaining("ebADPUOM", UOM);
			}

			EditBox oAPPWOUOM = (EditBox)FindControl("ebAPPWOUnits");
			if (oAPPWOUOM != null)
			{
				oAPPWOUOM.Text = UOM;
			}
			else
			{
				//refresh to updated values
				oResult += SetControlValueContaining("ebAPPWOUnits", UOM);
			}

			return oResult;
		}

		/// <summary>
		/// This function is called to fill the work flow items grid
		/// </summary>
		/// <returns></returns>
		public Result LoadConstraints() 
		{
			// Builds one read-only grid row per configured workflow item, in config order. This
			// needs the "_WorkFlowConfig" state saved by InitView; without it, no rows are added.
			// A single constraint component is cleared and reused for every item.
			Result result = Result.Success;
			if (result.IsSuccess)
			{				
				Grid gdWorkflow =(Grid)FindControl("ActivityViewerWorkflowGrid");
				if (gdWorkflow != null)
				{
					gdWorkflow.CanEdit = false;
					WorkFlowConfig configWorkflow= (WorkFlowConfig)GetStateValue("_WorkFlowConfig");
					if (configWorkflow != null)
					{
						IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
						int i = 0;
						IActivityConstraint oItem = (IActivityConstraint)NewComponent("Welririx.WorkManagement.ActivityConstraint");
						if(oItem != null)
						{
							for ( ;  i < configWorkflow.Items.Count ; i++) 
							{
								int j = 0;
								string csCreateOption = "";
								string csEditOption = "";							
								string csRow = gdWorkflow.AddRow();
								
								WorkFlowItem wfItem = (WorkFlowItem)configWorkflow.Items[i];
								string csDispName = wfItem.DisplayName;
								string csConstraint = wfItem.ID;

								oItem.Clear();
								oItem.Activity = oActivity;							
								oItem.WorkFlowItem = wfItem.ID; 
								// Loads any stored override for this activity and workflow item.
								// The key and option columns below are filled from whatever the
								// component holds after this load.
								result = oItem.LoadByID();

								csCreateOption = oItem.CreateOption;
								csEditOption = oItem.EditOption;

								// With no stored create option, the item's default create option
								// is shown by formatting its ItemValue into the localized
								// "Default" text. If that text were "Default ({0})" and the
								// default's ItemValue were "Auto", the cell would read "Default
								// (Auto)". UpdateWorkflowItemOptionsXXX treats a value as a
								// default only if it starts with "Default".
								if(csCreateOption == "")
								{
									//Load default option
									for (; j < wfItem.CreateOptions.Count; j++)
									{
										WorkFlowCreateOption oCreateOption = (WorkFlowCreateOption) wfItem.CreateOptions[j] ;
										if (oCreateOption.ID == wfItem.DefaultCreate)
										{
											string csDefault = "Default";
											result = LoadLocalString(ref csDefault, "Default");
											if(csDefault != null && csDefault.Length > 0)
											{	//what is the create option to default?
												csCreateOption = string.Format(csDefault, oCreateOption.ItemValue);
											}											
											break;
										}
									}
								}
								else 
								{
									// A stored create option id is replaced by its display
									// ItemValue. If no configured option has that id, the raw id
									// stays in the cell.
									for(;j < wfItem.CreateOptions.Count; j++)
									{ 
										WorkFlowCreateOption createOption = (WorkFlowCreateOption) wfItem.CreateOptions[j] ;
										if (createOption.ID == csCreateOption)
										{
											csCreateOption = createOption.ItemValue;
											break;
										}
									}
								}
								gdWorkflow.SetCellData(csRow, "gcWorkFlowItemID", oItem.ActivityConstraintKey);
								gdWorkflow.SetCellData(csRow, "gcWorkFlowItem", csDispName);
								gdWorkflow.SetCellData(csRow, "gcCreateOption", csCreateOption);
								gdWorkflow.SetCellData(csRow, "gcEditOption", csEditOption);
							}
							i=0;
						}
					}
				}				
			}
			return result;
		}

		/// <summary>
		/// This function searches through the context to find the control that is assosiated with the active session.
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		protected string GetControlName(string sName) 
		{
			// Returns the first control value key whose text ends with sName, or "" if none does.
			// The search is by suffix, so a key such as "x_TasksGrid1" matches "TasksGrid1". When
			// several keys share the suffix, the enumerator's order decides which one is returned.
			string retCtrl = "";

			IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
			if(enumerator != null) 
			{
				while (enumerator.MoveNext())	
				{	//need to find the grid associated with this session
					if (enumerator.Key.ToString().EndsWith(sName))
					{
						retCtrl = enumerator.Key.ToString();
						break;
					}
				}
			}
			return retCtrl;
		}

        /// <summary>
        /// This function is called when there are errors in the retreival of the session value
        /// </summary>
        /// <returns></returns>
        protected Result HandleSessionExpiration()
        {
            // Shows the localized session expired message and closes the view, but only if the
            // message box opened successfully.
            Result result = Result.Success;      
			string sMsg = "Session Expired";
			result = LoadLocalString(ref sMsg, "SessionExpired");
            result = OpenMessageBox(sMsg);
            if(result.IsSuccess)
            {
                result = CloseView();
            }

            return result;
        }

		/// <summary>
		/// Load the activityTask collection. and refreshes the 
		/// Task grid.
		/// </summary>
		public void AddTasktoActivity()
		{			
			// Collects the task key from the "Col1" cell of the updated grid rows (the last row
			// wins, and 0 remains when none match). It then ties the task to the activity key in
			// state and opens the task child applet, which reloads and renumbers tasks when it
			// closes. The method is void, so the applet result is discarded.
			Result result = Result.Success;

			ITaskDefinition oTask = (ITaskDefinition)CompList.GetByID(bo_Tasks);
			if(oTask != null && result.IsSuccess)
			{
				int		nTaskDefinitionKey = 0;
				oTask.TaskDefinitionKey = nTaskDefinitionKey; 
				string csControl = GetControlName("TasksGrid1");								
				GridState myGS = (GridState)GetControlValue(csControl);

				string	csColName = "";
				
				foreach (GridState.GridRow aRow in myGS.UpdatedRows)
				{
					if (myGS.PrimaryColumn != null)
					{					
						foreach (GridState.GridCell aCell in aRow.Cells)  
						{							
							csColName = aCell.Column.DisplayName;
							if (csColName.CompareTo("Col1") == 0)
							{
								nTaskDefinitionKey = int.Parse(aCell.Value.ToString());
							}
						}
					}					
				}
				oTask.TaskDefinitionKey = nTaskDefinitionKey; 
				oTask.ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
				result = CallChildApplet("Welririx.WorkManagement.ActivityTaskApplet", ReloadActivityTaskCollection, oTask); 								
			}
		}

		/// <summary>
		/// Method called to Updated a Task Definition for a call via a grid
		/// Will erase all of the Milestone Task Rows that are associated		
		/// </summary>
		/// <param name="Keys"></param>
		/// <returns></returns>
		public Result UpdateTaskofActivity(params object[]Keys)
		{			
			Result result = Result.Success;
			// Keys[0] must be a boxed int. The task is created as a fresh component for the
			// current user rather than taken from CompList, so the shared bo_Tasks instance is
			// left alone.
			ITaskDefinition oTask = (ITaskDefinition) ServerApplication.NewComponent("Welririx.WorkManagement.TaskDefinition", null, CurrentUser);
			oTask.TaskDefinitionKey = (int)Keys[0];
			result = oTask.LoadByKey(); 
			if (result.IsSuccess)
			{
				result = CallChildApplet("Welririx.WorkManagement.ActivityTaskApplet", ReloadActivityTaskCollection, oTask);
			}
			return result;
		}

		/// <summary>
		/// Will deleted the column that is associated with this grid.  
		/// </summary>
		/// <returns></returns>
		public Result DeleteTaskofActivity()
		{			
			// Only the first deleted key of the task grid is used. The delete proceeds only when
			// the task loaded and the result is not the NoDataFound code, which the framework also
			// reports as success.
			Result result = Result.Success;
			ITaskDefinition oTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			int		nTaskDefinitionKey = 0;
			oTask.TaskDefinitionKey = nTaskDefinitionKey;
			string csControl = GetControlName("TasksGrid1");
			
			GridState myGS = (GridState)GetControlValue(csControl);
			nTaskDefinitionKey = int.Parse(myGS.DeletedKeys[0].ToString());
			oTask.TaskDefinitionKey = nTaskDefinitionKey;
			result = oTask.LoadByKey();
			if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
			{
				result = DeleteActivityMilestoneTask(oTask);      
			}

			return result;
		}

		/// <summary>
		/// Deletes the task, asking for confirmation first when milestone tasks refer to it.
		/// </summary>
		/// <param name="objTask"></param>
		/// <returns></returns>
		public Result DeleteActivityMilestoneTask(object objTask)
		{
			Result 	result = Result.Success;
			ITaskDefinition oTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			oTask = (ITaskDefinition) objTask;

			// Counts milestone tasks that refer to this task. If there are any, a confirmation
			// child applet opens and OnCloseMilestoneTaskPopApplet finishes the delete. Otherwise
			// the task is deleted at once, and that delete result is not added to the returned
			// result.
			IMilestoneTaskCollection oMSTaskCol = (IMilestoneTaskCollection)NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
			oMSTaskCol.Task = oTask.TaskDefinitionKey;
			oMSTaskCol.Load();

			if (oMSTaskCol.Count > 0)
			{	//need to open up a pop
				result += CallChildApplet("Welririx.WorkManagement.MilestoneTaskConfirmApplet", OnCloseMilestoneTaskPopApplet, oTask);   
			}
			else
			{	//no milestone tassk were found tied to the activity, so just delete the activity task
				DeleteActivityTask(oTask);					
			}
			return result;

		}

		/// <summary>
		/// This fucntion is called when the MilestoneTask pop closes
		/// </summary>
		/// <param name="retParams"></param>
		/// <returns></returns>
		public Result OnCloseMilestoneTaskPopApplet(params object[]retParams)
		{
			// retParams[0] is the task and retParams[1] is the confirmation flag from the popup.
			// When the flag is false, nothing is deleted, but result stays Success and the task
			// grid is still reloaded.
			Result result = Result.Success;
			ITaskDefinition oTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			oTask = (ITaskDefinition) retParams[0];
			bool DeleteTask = (bool) retParams[1];
			
			if (DeleteTask)
			{
				// The milestone task links are removed first and the task itself last, all under
				// the "DeleteTask" transaction. Any failure rolls the outer transaction back.
				result = oTask.BeginTransaction("DeleteTask");                
                if (result.IsSuccess)
                {
                    IMilestoneTaskCollection oMSTaskCol = (IMilestoneTaskCollection)NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
                    oMSTaskCol.Task = oTask.TaskDefinitionKey;
                    result = oMSTaskCol.Load();

                    if (result.IsSuccess && oMSTaskCol.Count > 0)
                    {
                        foreach (IMilestoneTask oMSTask in oMSTaskCol)
                        {
                            result = DeleteMilestoneActTask(oTask, oMSTask.Milestone.MilestoneKey);					
                        }					
                    }
                }
                if (result.IsSuccess)
                {
                    // The task is reloaded before Delete so that the delete works on current
                    // stored values rather than on the popup's copy.
                    oTask.LoadByKey();                
                    result = oTask.Delete();
                    if (result.IsSuccess)
                        result = oTask.CommitTransaction("DeleteTask");
                    else
                        result = oTask.RollBackTransaction("DeleteTask");
                }
                else
                    result += oTask.RollBackTransaction("DeleteTask");
            }      

            if (result.IsSuccess)//refresh grid
            {
                ReloadActivityTaskCollection();		
            }

            return result;
		}
		/// <summary>
		/// This function is used to delete the grid row, and all of the milestone task life in the milestone grid.
		/// </summary>
		/// <param name="objTask"></param>
		/// <param name="iMilestoneKey"></param>
		/// <returns></returns>
		public Result DeleteMilestoneActTask(object objTask, int iMilestoneKey)
		{
			// Removes the one milestone task row that links the given task to the given milestone.
			// When no row matches, nothing is deleted and the load result is returned.
			Result result = Result.Success;		
			ITaskDefinition oTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			oTask = (ITaskDefinition) objTask;

			IMilestone		oMs = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
			IMilestoneTask	oItem = (IMilestoneTask)NewComponent("Welririx.WorkManagement.MilestoneTask");
			oMs.MilestoneKey = iMilestoneKey;
			oMs.LoadByKey();

			// cols selects the MilestoneTask columns, and the two equality filters restrict the
			// load to the task key and the milestone key.
			DBOperativeCollection cols = new DBOperativeCollection(); 						
			DBOperativeCollection filters = new DBOperativeCollection();
			cols.Add(new IDOperativeByCommonID("WorkManagement", "MilestoneTask"));
			filters.Add(new IDOperativeByCommonID("WorkManagement", "MilestoneTask.Task", ComparisonOperator.Equal, oTask.TaskDefinitionKey) ); 
			filters.Add(new IDOperativeByCommonID("WorkManagement", "MilestoneTask.Milestone", ComparisonOperator.Equal, oMs.MilestoneKey) ); 

			result = oItem.Load(cols, filters);
			if(result.IsSuccess && oItem.IsLoaded)
			{
				result = oItem.BeginTransaction("DeleteMilestoneTask");                
                if (result.IsSuccess)
                {
                    result = oItem.Delete();
                    if (result.IsSuccess)
                        result += oItem.CommitTransaction("DeleteMilestoneTask");
                    else
                        result += oItem.RollBackTransaction("DeleteMilestoneTask");
                }
            }
			return result;
		}

		/// <summary>
		/// Reloads the activity task collection, renumbers the task order and refreshes the task grid.
		/// </summary>
		/// <returns></returns>
		public Result ReloadActivityTaskCollection(params object[] Task)
		{            
            // A missing collection in CompList is treated as an expired session. The parent key
            // comes from the bo_Activity component, not from state.
            Result result = Result.Success;
            ITaskDefinitionCollection oTaskCol = (ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
            if (oTaskCol == null)
            {
                result = HandleSessionExpiration();
            }
            else
            {
                result = oTaskCol.Clear();
                if (result.IsSuccess)
                {
                    IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                    oTaskCol.ParentActivity = oActivity.ActivityDefinitionKey;
                    result = oTaskCol.Load();
                                        
                    // Renumbers TaskOrder from 0 in load order and writes the new orders back.
                    // With three tasks loaded, they get 0, 1 and 2. The Update call runs even if
                    // Load failed, and its result is not checked.
                    int allTask=0;
                    foreach (ITaskDefinition oTask in oTaskCol)
                    {                                                
                        oTask.TaskOrder = allTask;
                        allTask++;
                    }
                    oTaskCol.Update();

                    if (result.IsSuccess)
                    {       //set grid refression
                        result = SetTaskGridStateProperty();
                    }
                }
            }
            
            return result;
		}

		/// <summary>
		/// This function is called to delete the task definition.
		/// Reloading the task grid when done.
		/// </summary>
		/// <param name="objTask"></param>
		/// <returns></returns>
		public Result DeleteActivityTask(object objTask)
		{			
			Result result = Result.Success;

			ITaskDefinition oTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			oTask = (ITaskDefinition) objTask;

			result = oTask.GetProvider().BeginTransaction("DeleteTask");                
            if (result.IsSuccess)
            {
                result = oTask.Delete();
                if (result.IsSuccess)
                    result = oTask.GetProvider().Commit("DeleteTask");
                else
                    result = oTask.GetProvider().Rollback("DeleteTask"); 
            }

            if (result.IsSuccess)//refresh grid
                ReloadActivityTaskCollection();

            return result;
		}

		/// <summary>
		/// This function is called when the when the grid is first loaded in the InitailLoad. 
		/// </summary>
		/// <returns></returns>
		private Result LoadTasks()
		{
			// Initial task grid load used by InitialLoad; it defers to ReloadTaskCollection.
			Result result = Result.Success;
			result = ReloadTaskCollection();

			return result;
		}
		/// <summary>
		/// Reloads the Task Collection which is the source for 
		/// The Task Grid.
		/// </summary>
		/// <returns></returns>
		public Result ReloadTaskCollection(params object[] Task)
		{            
            // Unlike ReloadActivityTaskCollection, this reads the parent key from the
            // "ActivityKey" state and does not renumber the tasks.
            Result result = Result.Success;
            ITaskDefinitionCollection oTaskCol = (ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
            if (oTaskCol == null)
            {
                result = HandleSessionExpiration();
            }
            else
            {
                result = oTaskCol.Clear();

                if (result.IsSuccess)
                {		
                    int nParentActivity = (int)GetStateValue("ActivityKey");
                    oTaskCol.ParentActivity = nParentActivity;
                    result = oTaskCol.Load();

                    if (result.IsSuccess)
                    {   //set the grid refrestion off.
                        result = SetTaskGridStateProperty();
                    }
                }            
            }
			return result;		
		}
		/// <summary>
		/// This function is called during a reload of the 
		/// Task Grid.
		/// </summary>
		/// <returns></returns>
		private Result SetTaskGridStateProperty()
		{
			// Marks the task grid's state for refresh so that it rebinds to the reloaded
			// collection. When the grid is not on the page, for example because its tab has not
			// loaded, this is skipped without error.
			Result result = Result.Success;
			
			string csControl = GetControlName("TasksGrid1");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
           		myGS.Refresh(true);
			return result;
		}

		
        public Result ReloadSpotInspectionCollection(params object[] SpotInsp)
        {
            // Reloads the spot inspections of the activity saved in state and marks their grid for
            // refresh. A missing collection is treated as an expired session.
            Result oResult = Result.Success;
            IActivitySpotInspectionCollection oSpotInspCol = (IActivitySpotInspectionCollection)CompList.GetByID(bo_SpotInspectionCol);
            if (oSpotInspCol == null)
            {
                oResult = HandleSessionExpiration();
            }
            else
            {
                oResult = oSpotInspCol.Clear();

                if (oResult.IsSuccess)
                {
                    int nParentActivity = (int)GetStateValue("ActivityKey");
                    oSpotInspCol.Activity = nParentActivity;
                    oResult = oSpotInspCol.Load();

                    if (oResult.IsSuccess)
                    {   //set the grid refrestion off.
                        oResult = SetSpotInspectionsGridStateProperty();
                    }
                }
            }
            return oResult;
        }
		/// <summary>
		/// This function starts the supported asset applet.
		/// </summary>
		public void AddSupportedAsset()
		{			
			// Registers a fresh asset type component under bo_ActivityAssetType and ties it to the
			// current activity. A selected grid row turns the request into an edit of that asset;
			// otherwise a new record with key 0 is passed to the child applet, which reloads the
			// asset grid when it closes.
			Result result = Result.Success;

			IActivityDefinition		oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			IActivityAssetType		oItem = (IActivityAssetType)NewComponent("Welririx.WorkManagement.ActivityAssetType");
			CompList.Add(oItem, bo_ActivityAssetType);

			if(oActivity != null && oItem != null && result.IsSuccess)
			{
				int nAssetKey=0;
				oItem.Activity.ActivityDefinitionKey = oActivity.ActivityDefinitionKey;
				oItem.ActivityAssetTypeKey = nAssetKey;
				string csControl = GetControlName("SupportedAssetsGrid1");
				GridState myGS = (GridState)GetControlValue(csControl);

				if (myGS != null)
				{
					string csColName = "";
					foreach (GridState.GridRow aRow in myGS.UpdatedRows)
					{
						if (myGS.PrimaryColumn != null)
						{					
							foreach (GridState.GridCell aCell in aRow.Cells)  
							{							
								csColName = aCell.Column.DisplayName;
								if (csColName.CompareTo("Col1") == 0)
								{
									nAssetKey = int.Parse(aCell.Value.ToString());
								}
							}
						}	
					}
					if (myGS.SelectedKey != null)
					{
						oItem.ActivityAssetTypeKey = int.Parse(myGS.SelectedKey.ToString());
						oItem.LoadByKey();
					}
				}
				result = CallChildApplet("Welririx.WorkManagement.ActivityAssetApplet", ReloadSupportedAssetsCollection, oItem);       
			}
		}

		/// <summary>
		/// This function is called to update an already expisiting softwared
		/// </summary>
		/// <param name="Keys"></param>
		/// <returns></returns>
		public Result UpdateSupportedAsset(params object[]Keys)
		{            
			// Keys[0] must be a boxed int. The child applet opens only if that asset loads
			// successfully.
			Result result = Result.Success;

			IActivityDefinition		oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			IActivityAssetType		oItem = (IActivityAssetType)NewComponent("Welririx.WorkManagement.ActivityAssetType");
			CompList.Add(oItem, bo_ActivityAssetType);

			if(oActivity != null && oItem != null && result.IsSuccess)
			{
				int nAssetKey=0;
				oItem.Activity.ActivityDefinitionKey = oActivity.ActivityDefinitionKey;
				oItem.ActivityAssetTypeKey = nAssetKey;
				oItem.ActivityAssetTypeKey = (int)Keys[0];
				result = oItem.LoadByKey();
				if (result.IsSuccess)
				{
					result = CallChildApplet("Welririx.WorkManagement.ActivityAssetApplet", ReloadSupportedAssetsCollection, oItem);       
				}
			}
			return result;
		}

		/// <summary>
		/// This function is called to reload the support assets collection.
		/// </summary>
		/// <param name="Asset"></param>
		/// <returns></returns>
		public Result ReloadSupportedAssetsCollection(params object[] Asset)
		{
			// Reloads the assets of the activity saved in state and marks the asset grid for
			// refresh. A missing collection is treated as an expired session.
			Result result = Result.Success;            
			IActivityAssetTypeCollection oAssetCol = (IActivityAssetTypeCollection)CompList.GetByID(bo_ActivityAssetTypeCol);
			if (oAssetCol == null)
			{
				result = HandleSessionExpiration();
			}
			else
			{
				result = oAssetCol.Clear();
				if (result.IsSuccess)
				{
					int nParentActivity = (int)GetStateValue("ActivityKey"); 
					oAssetCol.Activity = (int)GetStateValue("ActivityKey");
					result = oAssetCol.Load();

					if (result.IsSuccess)
					{   //turn on grid refression.
						result = this.SetAssetGridStateProperty();
					}
				}            
			}
			return result;
		}

		/// <summary>
		/// This function will set the support asset grid in refression mode s that the
		/// context load event is called when the page is returned to.
		/// </summary>
		/// <returns></returns>
		private Result SetAssetGridStateProperty()
		{
			Result result = Result.Success;
			
			string csControl = GetControlName("SupportedAssetsGrid1");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
				myGS.Refresh(true);
			return result;
		}

		/// <summary>
		/// This function is called when deleting a supported asset from the grid.
		/// </summary>
		/// <param name="Keys"></param>
		/// <returns></returns>
		public Result DeleteSupportedAssetofActivity(params object[]Keys)
		{			
			// Deletes the asset from the first deleted grid key inside "DeleteAsset". The grid is
			// reloaded only after the commit succeeds, and any failure before that rolls the
			// transaction back.
			Result result = Result.Success;      
			IActivityAssetType oAsset = (IActivityAssetType) ServerApplication.NewComponent("Welririx.WorkManagement.ActivityAssetType", null, CurrentUser);
			int nAssetKey=0;			
			string csControl = GetControlName("SupportedAssetsGrid1");			
			GridState myGS = (GridState)GetControlValue(csControl);
			nAssetKey = int.Parse(myGS.DeletedKeys[0].ToString());
			oAsset.ActivityAssetTypeKey = nAssetKey;
			result = oAsset.LoadByKey();
			if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
			{
				result = oAsset.GetProvider().BeginTransaction("DeleteAsset");                
                if (result.IsSuccess)
                {
                    result = oAsset.Delete();
                }
                if (result.IsSuccess)
                {			
                    result += oAsset.GetProvider().Commit("DeleteAsset"); 
                    if (result.IsSuccess)
                        result += ReloadSupportedAssetsCollection();
                }
                else
                {
                    result += oAsset.GetProvider().Rollback("DeleteAsset");
 
                }
            }      

			return result;
		}

		protected Result LoadSupportedAssets()
		{
			Result result = Result.Success;
			result = ReloadSupportedAssetsCollection();
			return result;
		}

		/// <summary>
		/// This functionwill turn the grid state refression off for the 
		/// Supported Assets Grid
		/// </summary>
		/// <returns></returns>
		protected Result SetSupportedAssetGridStateProperty()
		{
			Result result = Result.Success;
			// Resolves the grid by name suffix and marks its state for refresh when found; when no
			// control matches, nothing happens and Success is returned.
			string csControl = GetControlName("SuppoertedAssetsGrid1");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
				myGS.Refresh(true);
			return result;

		}

		/// <summary>
		/// For "Blank" and "101", the swapped view is left unchanged. For "100" and every other
		/// value, the ebUnitType box in the view content gets fixed Bind and Moniker strings.
		/// </summary>
		protected Result MuckWithPropertiesOfSwapedFields(string sCompType, CmdSwapView view )
		{
			Result result = Result.Success;         

			switch(sCompType)
			{
				case "Blank":
				case "101":
				{//Notes are special
					break;
				}
				case "100":
				{   //Memos are special
					string csCtrlName  = GetDecoratedName("ebUnitType");
					EditBox oEa = (EditBox)view.Content.FindControl("ebUnitType");
					oEa.Bind = "What's Up Doc?";
					oEa.Moniker = "What's Cook'n?";						
					break;
				}
				default :
				{                                
					string csCtrlName  = GetDecoratedName("ebUnitType");
					EditBox oSpInt= (EditBox)view.Content.FindControl("ebUnitType");
					oSpInt.Bind = "What's Up Doc?";
					oSpInt.Moniker = "What's Cook'n?";    
					break;
				}
			}
			return result;
		}
		
		#region SOP Tab Rules
		/// <summary>
		/// Loads the SOP collection information, which is the backing store for the SOP tab.
		/// </summary>
		/// <returns></returns>
		private Result LoadSOPs()
		{
			Result result = Result.Success;
			result = ReloadSOPCollection();

			return result;
		}

		/// <summary>
		/// This function is used to load the the collection information which is the 
		/// the backing store for the SOP tab.
		/// </summary>
		/// <returns></returns>
		public Result ReloadSOPCollection(params object[] SOP)
		{
			// The SOP tab is backed by the activity's milestone collection. Load's own result is
			// not checked; only the Clear result decides whether SOPGrid1 is marked for refresh.
			Result result = Result.Success;            
			IMilestoneCollection oMSCol = (IMilestoneCollection)CompList.GetByID(bo_MilestoneCol);
			if (oMSCol == null)
			{
				result = HandleSessionExpiration();
			}
			else
			{
				result = oMSCol.Clear();
				oMSCol.ParentActivity = (int)GetStateValue("ActivityKey");
				oMSCol.Load();				

				if (result.IsSuccess)
				{	//set grid state property to being loaded
					result = SetSOPGridStateProperty();
				}
			}            
			return result;
		}

		/// <summary>
		/// This function is used to set the Grid State Property of 
		/// the SOP Grid to being loaded.
		/// </summary>
		/// <returns></returns>
		private Result SetSOPGridStateProperty()
		{
			Result result = Result.Success;			
			string csControl = GetControlName("SOPGrid1");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
				myGS.Refresh(true);
			return result;
		}
		#endregion

		/// <summary>
		/// This function launches the milestone detail applet 
		/// </summary>
		public void AddDetailTypetoActivity()
		{			
			// Reloads the shared activity from the state key and attaches it to the shared detail
			// type component. The detail type key comes from the "gcKey" cell of the updated rows,
			// or stays 0 for a new record, before the detail type applet opens.
			Result result = Result.Success;

			IActivityDefinition	oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			IActivityDetailType oMSDetailType = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);

			if(oActivity != null && oMSDetailType != null && result.IsSuccess)
			{
				int nMSDetailTypeKey = 0;							

				oActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey"); 
				oActivity.LoadByKey();
				oMSDetailType.Activity = oActivity;
				oMSDetailType.ActivityDetailTypeKey = nMSDetailTypeKey;
				
				string csControl = GetControlName("gridMilestoneDetails");				
				GridState myGS = (GridState)GetControlValue(csControl);

				string   csColName = "";
				foreach (GridState.GridRow aRow in myGS.UpdatedRows)
				{
					if (myGS.PrimaryColumn != null)
					{					
						foreach (GridState.GridCell aCell in aRow.Cells)  
						{							
							csColName = aCell.Column.DisplayName;
							if (csColName.CompareTo("gcKey") == 0)
							{
								nMSDetailTypeKey = int.Parse(aCell.Value.ToString());
							}
						}
					}					
				}

				oMSDetailType.ActivityDetailTypeKey = nMSDetailTypeKey;

				result = CallChildApplet("Welririx.WorkManagement.ActivityDetailTypeApplet", ReloadDetailTypeCollection, oMSDetailType); 								
			}
		}

		/// <summary>
		/// Update exisiting milestoneDetail type
		/// </summary>
		/// <param name="Keys"></param>
		/// <returns></returns>
		public Result UpdateDetailTypeofActivity(params object[]Keys)
		{			
			// Uses the shared bo_MSDetailType instance. Keys[0] must be a boxed int, and the
			// applet opens only if the detail type loads.
			Result result = Result.Success;
			IActivityDetailType oMSDetailType = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
			oMSDetailType.ActivityDetailTypeKey = (int)Keys[0];
			result = oMSDetailType.LoadByKey(); 
			if (result.IsSuccess)
			{
				result = CallChildApplet("Welririx.WorkManagement.ActivityDetailTypeApplet", ReloadDetailTypeCollection, oMSDetailType);
			}
			return result;
		}
        public Result DeleteDetailTypeofActivity()
        {			
            // Deletes the detail type from the first deleted key of the details grid inside
            // "DeleteMSType". The grid is reloaded only after the commit succeeds.
            Result result = Result.Success;
            IActivityDetailType oMSDetailType = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
            int nMSDetailTypeKey = 0;
            oMSDetailType.ActivityDetailTypeKey = nMSDetailTypeKey;
            string csControl = GetControlName("gridMilestoneDetails");
			
            GridState myGS = (GridState)GetControlValue(csControl);
            nMSDetailTypeKey = int.Parse(myGS.DeletedKeys[0].ToString());
            oMSDetailType.ActivityDetailTypeKey = nMSDetailTypeKey;
            result = oMSDetailType.LoadByKey();
            if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
            {
                result = oMSDetailType.GetProvider().BeginTransaction("DeleteMSType");                
                if (result.IsSuccess)
                {
                    result = oMSDetailType.Delete();
                }
                if (result.IsSuccess)
                {			
                    result += oMSDetailType.GetProvider().Commit("DeleteMSType"); 
                    if (result.IsSuccess)
                        result += ReloadDetailTypeCollection();
                }
                else
                {                    
                    result += oMSDetailType.GetProvider().Rollback("DeleteMSType");
                }
            }      

            return result;
        }


		protected override Result DeleteGridRows(GridState gs)
		{
			Result result = Result.Success;
			if (gs.Bind == bo_MSDetailTypeCol)
			{
				int iKey;
				ComponentCollection iHGCollection;

				iHGCollection  = (ComponentCollection)GetComponentProperty(gs.Bind);
				iKey = int.Parse(gs.DeletedKeys[0].ToString());

				if (iHGCollection != null)
				{
					if (iHGCollection.Count > 0) 
					{
						foreach (IActivityDetailType oHG in iHGCollection)
						{
							if (oHG.ActivityDetailTypeKey== iKey) 
							{
								break;
							}
						}
					}
				}
			}
			int iSortOrder;
			IActivitySafetyMessage oSM;
			IActivitySafetyMessageCollection sMCollection;
			// Safety message grids are matched by "SafetyMessage" at a position after the start of
			// the id, so an id that begins with that text takes the default path.
			if(gs.ID.IndexOf("SafetyMessage")> 0)
			{
				iSortOrder = 0;
				if(gs.DeletedKeys.Count> 0)
				{
					// The sort order of the row being deleted is read before the base delete
					// removes it. If that load fails, iSortOrder stays 0, and every remaining
					// activity-level message with a positive order is moved up.
					int iDeleteKey = (int)gs.DeletedKeys[0];
					oSM  = (IActivitySafetyMessage)NewComponent("Welririx.WorkManagement.ActivitySafetyMessage");
					if(oSM != null)
					{//need to get sort order
						oSM.SafetyMessageKey = iDeleteKey;
						result += oSM.Load();
						if(result.IsSuccess && !result.IsNoDataFound)
						{
							iSortOrder = oSM.SortOrder;
						}
					}
				}
				//delete the row.
				result += base.DeleteGridRows(gs);
				// Closes the gap left by the deleted message, each change in its own transaction.
				// With activity-level orders 1, 2, 3 and 4 and the message with order 2 deleted, 3
				// becomes 2 and 4 becomes 3. Only messages whose task key is 1 are renumbered.
				sMCollection = (IActivitySafetyMessageCollection) gs.DataSource;
				foreach(IActivitySafetyMessage sm in sMCollection)
				{
					if(sm.SortOrder > iSortOrder && sm.Task.TaskDefinitionKey ==1)
					{
						result += sm.BeginTransaction("UPDT_SAFETYMSG");
						sm.SortOrder = sm.SortOrder -1;
						result += sm.Update();
						if (result.IsSuccess)
						{
							result += sm.CommitTransaction("UPDT_SAFETYMSG");
						}
						else
						{   //rollback
							result += sm.RollBackTransaction("UPDT_SAFETYMSG");
						}
					}
				}
				result += RefreshActivitySafetyMessages();
			}
			else
			{//not activ safetymessage, just call default
				result = base.DeleteGridRows(gs);
			}
			return result;		
		}

		/// <summary>
		/// Load milestone detail collection which relates to the milestone details grid
		/// </summary>
		/// <returns></returns>
		private Result LoadDetailTypes()
		{
			Result result = Result.Success;
			result = ReloadDetailTypeCollection();

			return result;
		}

		/// <summary>
		/// Reloads the detail type collection of the activity and refreshes its grid.
		/// </summary>
		/// <returns></returns>
		public Result ReloadDetailTypeCollection(params object[] oMSDetailType)
		{
			// Gathers detail types by loading the activities that match the state key and
			// appending each one's detail types to the shared collection. result holds the outcome
			// of the last load or add.
			Result result = Result.Success;			
			
			IActivityDetailTypeCollection oMSDetailTypeCol = (IActivityDetailTypeCollection)CompList.GetByID(bo_MSDetailTypeCol);
			if (oMSDetailTypeCol == null)
			{
				result = HandleSessionExpiration();
			}
			else
			{
				result = oMSDetailTypeCol.Clear();
				if (result.IsSuccess)
				{
                    IActivityDefinitionCollection oActivityCol = (IActivityDefinitionCollection)NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");

                    oActivityCol.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
                    oActivityCol.Load();
                    foreach (IActivityDefinition oAct in oActivityCol)
                    {
                        IActivityDetailTypeCollection oMSDetailTypeColdef = (IActivityDetailTypeCollection)NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
                        if (oMSDetailTypeColdef == null)
                        {
                            result = HandleSessionExpiration();
                        }
                        oMSDetailTypeColdef.Activity = oAct.ActivityDefinitionKey;
                        result = oMSDetailTypeColdef.Load();
                        foreach (IActivityDetailType oMSDetailTypeItem in oMSDetailTypeColdef)
                        {
                            result = oMSDetailTypeCol.Add(oMSDetailTypeItem);
                        }
                    }
					if (result.IsSuccess)
					{	//tun grid refression on.
						result = SetDetailTypeGridStateProperty();
					}
				}
			}            
			return result;	
		}

		/// <summary>
		/// This function sets the grid back to not being in refression.
		/// </summary>
		/// <returns></returns>
		private Result SetDetailTypeGridStateProperty()
		{
			// Marks the details grid for refresh when it is on the page.
			Result result = Result.Success;
			
			string csControl = GetControlName("gridMilestoneDetails");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
				myGS.Refresh(true);

			return result;
		}

		/// <summary>
		/// This function pops up the Status check applet
		/// </summary>
		public void AddStatusChecktoActivity()
		{			
			// The milestone is loaded from the "MilestoneKey" state value. The status check key
			// comes from the "gcStatusCheckKey" cell of the updated rows, or stays 0 for a new
			// check, before the status check applet opens.
			Result result = Result.Success;

			IMilestone			oMilestone = (IMilestone)CompList.GetByID(bo_Milestone);
			IStatusCheck	oStatusCheck = (IStatusCheck)CompList.GetByID(bo_StatusCheck);

			if(oMilestone != null && oStatusCheck != null && result.IsSuccess)
			{
				int nStatusCheckKey = 0;							

				oMilestone.MilestoneKey = (int)GetStateValue("MilestoneKey"); 
				oMilestone.LoadByKey();
				oStatusCheck.Milestone = oMilestone;
				oStatusCheck.StatusCheckKey = nStatusCheckKey;
				string csControl = GetControlName("MilestoneWithSCGrid1");				
				GridState myGS = (GridState)GetControlValue(csControl);

				string   csColName = "";
				foreach (GridState.GridRow aRow in myGS.UpdatedRows)
				{
					if (myGS.PrimaryColumn != null)
					{					
						foreach (GridState.GridCell aCell in aRow.Cells)  
						{							
							csColName = aCell.Column.DisplayName;
							if (csColName.CompareTo("gcStatusCheckKey") == 0)
							{
								nStatusCheckKey = int.Parse(aCell.Value.ToString());
							}
						}
					}					
				}

				oStatusCheck.StatusCheckKey = nStatusCheckKey;

				result = CallChildApplet("Welririx.WorkManagement.ActivityStatusCheckApplet", ReloadStatusCheckCollection, oStatusCheck); 								
			}
		}

		/// <summary>
		/// Update exisiting status check
		/// </summary>
		/// <param name="Keys"></param>
		/// <returns></returns>
		public Result UpdateStatusCheckofActivity(params object[]Keys)
		{			
			// Keys[0] must be a boxed int. The shared status check is loaded and passed to the
			// applet only if it loads.
			Result result = Result.Success;
			IStatusCheck oStatusCheck = (IStatusCheck)CompList.GetByID(bo_StatusCheck);
			oStatusCheck.StatusCheckKey = (int)Keys[0];
			result = oStatusCheck.LoadByKey(); 
			if (result.IsSuccess)
			{
				result = CallChildApplet("Welririx.WorkManagement.ActivityStatusCheckApplet", ReloadStatusCheckCollection, oStatusCheck);
			}
			return result;
		}

		public Result DeleteStatusCheckofActivity()
		{			
			// Deletes the status check from the first deleted key of its grid inside "DeleteSC".
			// The grid is reloaded only after the commit succeeds.
			Result result = Result.Success;
			IStatusCheck oStatusCheck = (IStatusCheck)CompList.GetByID(bo_StatusCheck);
			int nStatusCheckKey = 0;
			oStatusCheck.StatusCheckKey = nStatusCheckKey;
			string csControl = GetControlName("MilestoneWithSCGrid1");
			
			GridState myGS = (GridState)GetControlValue(csControl);
			nStatusCheckKey = int.Parse(myGS.DeletedKeys[0].ToString());
			oStatusCheck.StatusCheckKey = nStatusCheckKey;
			result = oStatusCheck.LoadByKey();
			if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
			{
				result = oStatusCheck.GetProvider().BeginTransaction("DeleteSC");                
                if (result.IsSuccess)
                {
                    result = oStatusCheck.Delete();
                }
                if (result.IsSuccess)
                {			
                    result +=  oStatusCheck.GetProvider().Commit("DeleteSC"); 
                    if (result.IsSuccess)
                        result += ReloadStatusCheckCollection();
                }
                else
                {
                    result +=  oStatusCheck.GetProvider().Rollback("DeleteSC"); 
                }
            }      

			return result;
		}

		private Result LoadStatusChecks()
		{
			Result result = Result.Success;
			result = ReloadStatusCheckCollection();

			return result;
		}

		/// <summary>
		/// This function will reload the collection .
		/// </summary>
		/// <returns></returns>
		public Result ReloadStatusCheckCollection(params object[] oStatusCheck)
		{
			// Status checks are not stored per activity, so they are collected by loading every
			// milestone of the activity in state and appending each milestone's checks to the
			// shared collection.
			Result result = Result.Success;			
			
			IStatusCheckCollection oStatusCheckCol = (IStatusCheckCollection)CompList.GetByID(bo_StatusCheckCol);
			if (oStatusCheckCol == null)
			{
				result = HandleSessionExpiration();
			}
			else
			{
				result = oStatusCheckCol.Clear();
				if (result.IsSuccess)
				{
					IMilestoneCollection oMilestoneCol = (IMilestoneCollection)NewComponent("Welririx.WorkManagement.MilestoneCollection");
					oMilestoneCol.ParentActivity = (int)GetStateValue("ActivityKey");
					oMilestoneCol.Load();
					foreach (IMilestone oMilestone in oMilestoneCol)
					{
						IStatusCheckCollection oStatusChkCol = (IStatusCheckCollection)NewComponent("Welririx.WorkManagement.StatusCheckCollection");
						if (oStatusChkCol == null)
						{
							result = HandleSessionExpiration();
						}
						oStatusChkCol.Milestone = oMilestone.MilestoneKey;
						result = oStatusChkCol.Load();
						
						foreach (IStatusCheck oStatusChk in oStatusChkCol)
						{
							result = oStatusCheckCol.Add(oStatusChk);
						}
					}

					if (result.IsSuccess)
					{	
						result = SetStatusCheckGridStateProperty();
					}
				}
			}            
			return result;	
		}

		/// <summary>
		/// This function resets the grid state.
		/// </summary>
		/// <returns></returns>
		private Result SetStatusCheckGridStateProperty()
		{
			Result result = Result.Success;
			
			string csControl = GetControlName("MilestoneWithSCGrid1");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
				myGS.Refresh(true);

			return result;
		}


		/// <summary>
		/// This function will start the Milestone applet for editing
		/// </summary>
		/// <returns></returns>
		public Result OnUpdateMilestone(int nMilestoneKey)
		{
			// Stores the milestone code and the form's page and mode, then opens the milestone
			// form as a 580 by 536 modal window titled with the localized milestone name.
			// OnSaveMilestoneCode reads these state values back.
			Result result = Result.Success;
			IMilestone oMS = (IMilestone)this.CompList.GetByID(bo_Milestone);
			if (oMS != null)
			{
				oMS.MilestoneKey = nMilestoneKey;
				result = oMS.LoadByKey();
				if (result.IsSuccess && result != Result.NoDataFound)
				{
					SaveStateValue("MilestoneCode", oMS.Code);
					SaveStateValue("CurrentPage", "MilestoneForm.aspx");	
					SaveStateValue("CurrentMode", "Update");
					string csTitle = bo_Milestone;
					result = LoadLocalString(ref csTitle, bo_Milestone);
					result = OpenModalWindow(PagePath + "/MilestoneForm.aspx", 580, 536, csTitle);   
				}
			}
			return result;
		}


		/// <summary>
		/// This function will load the milestone applet for the user to add a new milestone.
		/// </summary>
		/// <returns></returns>
		public Result AddMilestonetoActivity()
		{			
			// Clears the shared milestone so the form starts empty, and sets the mode to "Add" for
			// OnSaveMilestoneCode.
			Result result = Result.Success;

			IMilestone	oMilestone = (IMilestone)CompList.GetByID(bo_Milestone);
			if (oMilestone != null)
			{
				result = oMilestone.Clear();
				if (result.IsSuccess)
				{
					SaveStateValue("CurrentPage", "MilestoneForm.aspx");
					SaveStateValue("CurrentMode", "Add");
					string csTitle = bo_Milestone;
					result = LoadLocalString(ref csTitle, bo_Milestone);
					result = OpenModalWindow(PagePath + "/MilestoneForm.aspx", 580, 536, csTitle);   
				}
			}
			return result;
		}

        public Result AddSpotInspectiontoActivity()
        {
            // The spot inspection key comes from the "gcActivitySpotKey" cell of the updated rows,
            // or stays 0 for a new record, and the activity key comes from state. The edit applet
            // reloads the spot inspection grid when it closes.
            Result oResult = Result.Success;
            IActivitySpotInspection oItem = ServerApplication.NewComponent<IActivitySpotInspection>(CurrentUser);

            if (oItem != null)
            {
                int nSpotInspKey = 0;
                oItem.ActivitySpotInspectionKey = nSpotInspKey;
                string csControl = GetControlName(gActivitySpotGrid);
                GridState myGS = (GridState)GetControlValue(csControl);
                string csColName = string.Empty;
                foreach (GridState.GridRow aRow in myGS.UpdatedRows)
                {
                    if (myGS.PrimaryColumn != null)
                    {
                        foreach (GridState.GridCell aCell in aRow.Cells)
                        {
                            csColName = aCell.Column.DisplayName;
                            if (csColName.CompareTo("gcActivitySpotKey") == 0)
                            {
                                nSpotInspKey = int.Parse(aCell.Value.ToString());
                            }
                        }
                    }
                }
                oItem.ActivitySpotInspectionKey = nSpotInspKey;
                oItem.Activity.ActivityDefinitionKey = GetStateValue<int>("ActivityKey");
                oResult = CallChildApplet("Welririx.WorkManagement.ActivitySpotInspectionEditApplet", ReloadSpotInspectionCollection, oItem);
            }
            return oResult;
        }

        public Result UpdateSpotInspectionofActivity(params object[] Keys)
        {
            Result oResult = Result.Success;
            // Uses the shared bo_SpotInspection instance. Keys[0] must be a boxed int, and the
            // applet opens only if the record loads.
            IActivitySpotInspection oItem = CompList.GetById<IActivitySpotInspection>(bo_SpotInspection);
            if (oItem != null)
            {
                oItem.ActivitySpotInspectionKey = (int)Keys[0];
                oResult = oItem.LoadByKey();
                if (oResult.IsSuccess)
                {
                    oResult = CallChildApplet("Welririx.WorkManagement.ActivitySpotInspectionEditApplet", ReloadSpotInspectionCollection, oItem);
                }
            }

            return oResult;
        }
		
        public Result DeleteActivitySpotInspection()
        {
            // Deletes the spot inspection of the first deleted grid key and then reloads the grid.
            // Unlike the other deletes here, no named transaction surrounds this delete.
            Result oResult = Result.Success;

            string sGridName = GetDecoratedName(gActivitySpotGrid);
            if (sGridName != null && sGridName.Length > 0)
            {
                GridState oGrid = (GridState)GetControlValue(sGridName);
                int nKey = int.Parse(oGrid.DeletedKeys[0].ToString());
                IActivitySpotInspection oItem = NewComponent<IActivitySpotInspection>(CurrentUser);
                if (oItem != null)
                {
                    oItem.ActivitySpotInspectionKey = nKey;
                    oResult = oItem.LoadByKey();
                    if (oResult.IsSuccess && !oResult.IsNoDataFound)
                    {
                        oResult = oItem.Delete();
                        if (oResult.IsSuccess)
                        {
                            oResult = ReloadSpotInspectionCollection();
                        }
                    }
                }
            }
            return oResult;
        }

		/// <summary>
		/// This function handles the save of the milestone
		/// information set in the milestone applet
		/// </summary>
		/// <returns></returns>
		public Result OnSaveMilestoneCode()
		{
			Result result = Result.Success;
			// Trimmed before any comparison, so leading or trailing spaces never make a code look
			// new.
			string csNewMilestoneCode = (string)GetControlValue("ebMilestoneCode");		
			csNewMilestoneCode = csNewMilestoneCode.Trim();

			string csMilestoneCode = (string)GetStateValue("MilestoneCode");
			string csCurrentMode = (string)GetStateValue("CurrentMode");

			IMilestone oMilestone = (IMilestone) CompList.GetByID(bo_Milestone);
			// A formula with no display name falls back to handler key 1 and event key 1. A next
			// milestone with no code is cleared; otherwise it is tied to the current activity.
			if(oMilestone.ProgressionFormula.HandlerDisplayName.Length==0)
			{ 
				oMilestone.ProgressionFormula.HandlerKey=1;
				oMilestone.ProgressionFormula.Event.EventKey=1;
			}

			if(oMilestone.NextMilestone.Code != null && oMilestone.NextMilestone.Code.Length > 0)
			{
				oMilestone.NextMilestone.ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey"); 
			}
			else
			{
				oMilestone.NextMilestone.Clear();
			}

			// When page validation fails, nothing is saved, and the modal stays open because the
			// close further down is also skipped.
			if (this.ValidatePageControls())      
			{
				if (csCurrentMode == "Update")
				{
					// The duplicate check runs only when the code changed, ignoring case, so
					// renaming "MS1" to "ms1" skips the check. A hit shows a formatted localized
					// message and returns without saving.
					if (csNewMilestoneCode.ToLower().CompareTo(csMilestoneCode.ToLower()) != 0)
					{   //only check if name is not the same						            
						IMilestone oMilestoneCheck = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
						oMilestoneCheck.Code = csNewMilestoneCode;
						oMilestoneCheck.ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey"); 
						result = oMilestoneCheck.Load();

						if (result.IsSuccess && result != Result.NoDataFound)
						{	//error cannot update, because new code exists as another
							string csMessage = "Milestone Code Exists" ;
							result = LoadLocalString(ref csMessage, "MilestoneCodeExists");	

							if(csMessage != null && csMessage.Length>0)
							{
								csMessage = string.Format(csMessage, csNewMilestoneCode);
							}
							result = OpenMessageBox(csMessage);
							return result;
						}
					}

					if(oMilestone.ProgressionFormula.HandlerDisplayName.Length ==0)
					{ 
						oMilestone.ProgressionFormula.HandlerKey=1;
					}
										                 

					result += oMilestone.GetProvider().BeginTransaction("UpdateMS");                
					if (result.IsSuccess)
					{
						result = oMilestone.Update();
					}
					if (result.IsSuccess)
					{             
						result = oMilestone.GetProvider().Commit("UpdateMS");
					}
					else    
					{
						oMilestone.GetProvider().Rollback("UpdateMS");                
						string csMessage = "Update Failed";
						result = LoadLocalString(ref csMessage, "UpdateMilestoneFailed");       						        
						OpenMessageBox(csMessage);
					}            
				}
				else if (csCurrentMode == "Add")
				{      
					if (oMilestone != null)
					{
						// The duplicate check loads into the same shared milestone that is about
						// to be added. A successful load means the code already exists for this
						// activity.
						oMilestone.Code = csNewMilestoneCode;
						oMilestone.ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey"); 
						result = oMilestone.Load();
					}
					if (result.IsSuccess && result != Result.NoDataFound)
					{	//error cannot update, because new code exists as another
						string csMessage = "Milestone Already Exists" ;
						result = LoadLocalString(ref csMessage, "MilestoneAlreadyExists");	
						if(csMessage != null && csMessage.Length>0)
						{
							csMessage = string.Format(csMessage, csNewMilestoneCode);
						}
						result = OpenMessageBox(csMessage);
						return result;
					}

					IMilestoneCollection oMSCol = (IMilestoneCollection) ServerApplication.NewComponent("Welririx.WorkManagement.MilestoneCollection", null, CurrentUser);
					if(oMSCol != null)
					{
						oMSCol.ParentActivity = (int)GetStateValue("ActivityKey"); 
						result = oMSCol.Load();
						if (result.IsSuccess)
						{
							// A new milestone is placed after the existing ones. With three
							// milestones already loaded for the activity, it gets order 4.
							oMilestone.MilestoneOrder = oMSCol.Count + 1;
						}
                        result += oMilestone.GetProvider().BeginTransaction("AddMS");                
                        if (result.IsSuccess)
                        {
                            result = oMilestone.Add();
                        }
                        if (result.IsSuccess)
                        {             
                            result = oMilestone.GetProvider().Commit("AddMS");
                        }
                        else    
                        {
                            oMilestone.GetProvider().Rollback("AddMS");                
                            string sMessage = "Add Failed";
                            result = LoadLocalString(ref sMessage, "AddFailed");       						        
                            OpenMessageBox(sMessage);
                        }
                    }
                }                
				// Closes the form with "LoadMilestones" as the callback and marks the milestone
				// grid for refresh. This runs after a failed update or add too, once its message
				// has been shown.
				result = CloseModalView("LoadMilestones", 1);
				if (result.IsSuccess)
				{
					result = this.SetMilestoneGridStateProperty();
				}
            }
			return result;
		}

		/// <summary>
		/// This function loads the Milestone grid
		/// </summary>
		/// <param name="oNotUsed"></param>
		/// <returns></returns>
		public Result LoadMilestones(params object[] oNotUsed)
		{
			// Overload with a params argument, so it can be named as the "LoadMilestones" callback
			// when the modal milestone form closes.
			Result result = Result.Success;
			result = LoadMilestones();

			return result;
		}

		/// <summary>
		/// This function loads the Milestone grid
		/// </summary>
		/// <returns></returns>
		private Result LoadMilestones()
		{
			Result result = Result.Success;
			result = ReloadMilestoneCollection();

			return result;
		}

		/// <summary>
		/// Reloads the milestone collection of the activity and refreshes its grid.
		/// </summary>
		/// <returns></returns>
		public Result ReloadMilestoneCollection(params object[] oMSDetailType)
		{
			// Reloads the milestones of the activity in state. Load's own result is not checked
			// before the grid is marked for refresh.
			Result result = Result.Success;			
			
			IMilestoneCollection oMilestoneCol = (IMilestoneCollection)CompList.GetByID(bo_MilestoneCol);
			if (oMilestoneCol == null)
			{
				result = HandleSessionExpiration();
			}
			else
			{
				result = oMilestoneCol.Clear();
				if (result.IsSuccess)
				{
					oMilestoneCol.ParentActivity = (int)GetStateValue("ActivityKey");
					oMilestoneCol.Load();
					if (result.IsSuccess)
					{	//setting the flag so that the grid will get the updated information at the end
						result = SetMilestoneGridStateProperty();
					}
				}
			}            
			return result;	
		}

		/// <summary>
		/// This funtion turns off grid refression on the context.
		/// </summary>
		/// <returns></returns>
		private Result SetMilestoneGridStateProperty()
		{
			Result result = Result.Success;			
			string csControl = GetControlName("MilestoneGrid1");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
				myGS.Refresh(true);
			return result;
		}

        private Result SetSpotInspectionsGridStateProperty()
        {
            // Marks the spot inspection grid for refresh when it is on the page.
            Result result = Result.Success;
            string csControl = GetControlName(gActivitySpotGrid);
            GridState myGS = (GridState)GetControlValue(csControl);
            if (myGS != null)
                myGS.Refresh(true);
            return result;
        }

		public Welririx.Core.Result OnAssetValuationTypeFormulaPopup()
		{
			Result result = Result.Success;
			// The source id is saved as "PopupSession" before the formula popup opens for the
			// activity's asset valuation type.
			this.SaveStateValue("PopupSession", VContext.SourceID);
			result = CallChildApplet("Welririx.WorkManagement.ConditionFormulaPopupApplet", 
										AssetValuationTypeFormulaPopupClosed,
										true, "Welririx.WorkManagement.ActivityDefinition", "AssetValuationType", 
										-1, "Formula Popup", 0, 0, 0); 
			return result;
		}

		public Welririx.Core.Result AssetValuationTypeFormulaPopupClosed(params object[] val)
		{
			// The popup returns its GridState in val[0]. A selected key greater than 1 becomes the
			// valuation formula's handler key. The display text from the first selected row's
			// "dispName" cell is written to the formula box even when the key is not assigned.
			Result result = Result.Success;
			string csControl = GetDecoratedName("ebFormula");
			IActivityDefinition oActivityDefinition = (IActivityDefinition) CompList.GetByID(bo_Activity);
			if (val != null && val.Length > 0)
			{
				if (val[0] is GridState)
				{
					GridState gsPopup = val[0] as GridState;
					if (gsPopup != null && gsPopup.SelectedKey != null)
					{
						int iSelectedKey = System.Convert.ToInt32(gsPopup.SelectedKey.ToString());
						if (iSelectedKey > 1 && oActivityDefinition != null)
						{
							oActivityDefinition.ValuationTypeFormula.HandlerKey = iSelectedKey;
						}

						if (csControl != null)
						{
							result = SetControlValue(csControl, 
								gsPopup.SelectedRows[0].Cells["dispName"].Value.ToString());
						}
					}
				}
			}
			return result;
		}

		public Result OnMilestoneFormulaPopup()
		{
			Result oResult = Result.Success;

			this.SaveStateValue("PopupSession", VContext.SourceID);
			oResult = CallChildApplet("Welririx.WorkManagement.ConditionFormulaPopupApplet", MilestoneFormulaPopupClosed,
									  true, "Welririx.WorkManagement.Milestone", "AdvanceMSFormula", -1, "Formula Popup", 0, 0, 0); 
			return oResult;
		}

		public Result MilestoneFormulaPopupClosed(params object[] val)
		{
			// Same handling as the asset valuation popup, but the selected key goes to the shared
			// milestone's progression formula.
			string csControl = GetDecoratedName("ebFormula");
			IMilestone oMstone = (IMilestone)this.CompList.GetByID(bo_Milestone);

			if (val != null && val.Length > 0)
			{
				if (val[0] is GridState)
				{
					GridState gsPopup = val[0] as GridState;
					if (gsPopup != null && gsPopup.SelectedKey != null)
					{
						int iSelectedKey = int.Parse(gsPopup.SelectedKey.ToString());
						if (iSelectedKey > 1 && oMstone != null)
						{
							oMstone.ProgressionFormula.HandlerKey = iSelectedKey;
						}

						if (csControl != null)
						{
							return SetControlValue(csControl, 
								gsPopup.SelectedRows[0].Cells["dispName"].Value.ToString());

						}
					}
				}
			}

			return Result.Success;      
		}

		public Result OnNextMilestonePopup()
		{
			// Saves the popup session and passes the activity key in state to the milestone popup,
			// so it can list that activity's milestones.
			Result result = Result.Success;
			int		nActivityDefinitionKey;
			nActivityDefinitionKey = (int)GetStateValue("ActivityKey");

			this.SaveStateValue("PopupSession", VContext.SourceID);
			
			result = CallChildApplet("Welririx.WorkManagement.MilestonePopupApplet", OnNextMSPopupClosed, nActivityDefinitionKey); 

			return result;
		}

		public Result OnNextMSPopupClosed(params object[] val)
		{
			// val[0] is the chosen milestone key. The milestone is loaded so that its code, not
			// its key, is written to the next milestone box.
			Result result = Result.Success;

			if (val.Length >0)
			{
				IMilestone	oMS = (IMilestone) NewComponent("Welririx.WorkManagement.Milestone");
				oMS.MilestoneKey = int.Parse(val[0].ToString());
				result = oMS.LoadByKey();

				string csColName = "";
				csColName = GetControlName("ebNextMilestone");
				result = SetControlValue(csColName, oMS.Code);        
			}
			return result;
		}

		/// <summary>
		/// Deletes the milestone of the deleted grid row and reloads the milestone grid.
		/// </summary>
		/// <returns></returns>
		public Result OnDeleteMilestoneFromGrid()
		{
			// Deletes the milestone of the first deleted grid key. For these two result codes, a
			// localized message explains the refusal, and that message's result becomes the return
			// value. The grid is reloaded whatever the delete's outcome.
			Result result = Result.Success;

			string csControlName = GetDecoratedName("MilestoneGrid1");

            if (csControlName != null && csControlName.Length > 0)
            {
                GridState oGrid = (GridState)GetControlValue(csControlName);
                int nKey = int.Parse(oGrid.DeletedKeys[0].ToString());
                IMilestone oItem = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");

                if (oItem != null)
                {
                    oItem.MilestoneKey = nKey;
                    result = oItem.LoadByKey();
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        result = oItem.DeleteMilestone();
                        if(!result.IsSuccess &&  result.Code==3966999)
                        {
                            string sTab="CannotDeleteMilestone";
							result = LoadLocalString(ref sTab,"CannotDeleteMilestone"); 
							result=OpenMessageBox(sTab);
                        }
						else if(!result.IsSuccess &&  result.Code==3966998)
						{
							string sTab="HasCheckStatus";
							result = LoadLocalString(ref sTab,"HasCheckStatus"); 
							result=OpenMessageBox(sTab);
						}
                    }
				
					result = ReloadMilestoneCollection();
                }					
            }

			return result;
		}

		public Result OnStandardWorkOrderLookup()
		{
			// Opens the standard work order lookup; StandardWorkOrderLookupClosed receives its
			// result.
			Result result = Result.Success;
			result = CallChildApplet("Welririx.WorkManagement.StandardWorkOrderLookupApplet", StandardWorkOrderLookupClosed, true, "" ,false);

			return result;
		}

		public Result StandardWorkOrderLookupClosed(params object[] objs)
		{
			// Only a non-empty string in objs[0] is copied into the standard work order box;
			// anything else leaves the box unchanged.
			Result result = Result.Success;

			if (objs != null && objs.Length > 0)
			{
				if (objs[0] is string)
				{
					string swoCode = (string)objs[0];            					
					if (swoCode.Length > 0)
					{
						string csColName = "";
						csColName = GetControlName("ebStandardWorkOrder");
						result = SetControlValue(csColName, swoCode);        
					}
				}
			}
			return result;
		}

		/// <summary>
		/// When the GridRearrange applet closes, this function is called to 
		/// save the newl saved milestone orders to the database.
		/// </summary>
		public override Result GridRearrangeClosed(params object[] args)
		{
			// Saves the rearranged milestone orders held in the shared collection with UpdateAll
			// inside "SaveOrders", and then lets the base class finish the close.
			Result result = Result.Success;
			IMilestoneCollection oMSCollection;
			oMSCollection = (IMilestoneCollection)CompList.GetByID(bo_MilestoneCol);
			if(oMSCollection != null)
			{
				result = oMSCollection.BeginTransaction("SaveOrders");
				result = oMSCollection.UpdateAll();
				if (result.IsSuccess)
				{
					result += oMSCollection.CommitTransaction("SaveOrders");
				}
				else
				{
					result += oMSCollection.RollBackTransaction("SaveOrders");
				}
			}

			result += base.GridRearrangeClosed(args);
			return result;
		}

		public Result OnCloseMilestoneForm()
		{
			Result result = Result.Success;
			result = CloseModalView("LoadMilestones");
			return result;
		}

		private Result LoadAffectedIndexes()
		{
			return ReloadAffectedIndexesCollection();
		}

		public Result ReloadAffectedIndexesCollection(params object[] AffectedIndexes)
		{
			// Reloads the affected indexes of the activity in state and marks their grid for
			// refresh. A missing collection is treated as an expired session.
			Result result = Result.Success;

			IAffectedIndexesCollection oAffectedIndexesCol = (IAffectedIndexesCollection)CompList.GetByID(bo_AffectedIndexesCol);
			if (oAffectedIndexesCol == null)
			{
				result = HandleSessionExpiration();
			}
			else
			{
				result = oAffectedIndexesCol.Clear();
				if(result.IsSuccess)
				{
					oAffectedIndexesCol.Activity = (int)GetStateValue("ActivityKey");
					result = oAffectedIndexesCol.Load();                
					if (result.IsSuccess)
					{   //set grid refrestion off.
						result = SetAffectedIndexesGridStateProperty();
					}
				}
			}            
			return result;	
		}

		private Result SetAffectedIndexesGridStateProperty()
		{
			// Unlike the other grid refresh helpers, this one returns the Refresh result.
			Result result = Result.Success;
			string csControl = GetControlName("AffectedIndexesGrid");
			GridState myGS = (GridState)GetControlValue(csControl);
			if (myGS != null)
				result = myGS.Refresh(true);
			return result;
		}

		public Result AddAffectedIndexes()
		{
			// The child applet receives the activity code rather than a component, and reloads the
			// affected indexes grid when it closes.
			IActivityDefinition		oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			if (oActivity == null) return this.HandleSessionExpiration();
			return CallChildApplet("Welririx.WorkManagement.AddAffectedIndexesApplet", ReloadAffectedIndexesCollection, oActivity.ActivityCode);       
		}

		public Result UpdateAffectedIndexes(object[] vals)
		{			
			// vals[0] must be a boxed int greater than 1, or nothing happens. The applet opens
			// even if LoadByKey failed, because its result is only added, not checked.
			Result result = Result.Success;

			IAffectedIndexes oAffectedIndexes = (IAffectedIndexes)NewComponent("Welririx.WorkManagement.AffectedIndexes");
            if (oAffectedIndexes != null)
            {
                if (vals.Length > 0 && (int)vals[0] > 1)
                {
                    oAffectedIndexes.AffectedIndexesKey = (int)vals[0];
                    result = oAffectedIndexes.LoadByKey();
                    result += CallChildApplet("Welririx.WorkManagement.AddAffectedIndexesApplet", ReloadAffectedIndexesCollection, oAffectedIndexes);
                }
            }
			else
			{
				return this.HandleSessionExpiration();
			}
			return result;
		}

		public Result DeleteAffectedIndexes()
		{			
			// The results of the transaction calls are not added to result, and the grid is
			// reloaded once the record has loaded, whether the delete succeeded or not.
			Result result = Result.Success;
			IAffectedIndexes oAffectedIndexes = (IAffectedIndexes)NewComponent("Welririx.WorkManagement.AffectedIndexes");

			GridState myGS = (GridState)GetControlValue(this.GetControlName("AffectedIndexesGrid"));
			if (myGS != null)
			{
				oAffectedIndexes.AffectedIndexesKey = int.Parse(myGS.DeletedKeys[0].ToString());
				result = oAffectedIndexes.Load();
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					oAffectedIndexes.BeginTransaction("Delete");                
					result += oAffectedIndexes.Delete();
                    if (result.IsSuccess)
                    {
                        oAffectedIndexes.CommitTransaction("Delete");
                    }
                    else
                    {
                        oAffectedIndexes.RollBackTransaction("Delete");
                    }
					LoadAffectedIndexes();
				}
			}
			return result;
		}
		
		protected override Result AddGridRows(GridState grid)
		{
			Result result = new Result();
            // Any grid whose id contains "gdActSafetyMessage" takes this path. An expired date in
            // the first added row yields NoDataFound and blocks the base add.
            if(grid != null && grid.ID.IndexOf("gdActSafetyMessage")> -1)
			{
				result = CheckExpireDate(grid ,"gcAExpireDate");
				if (!result.IsNoDataFound)
				{
					result = base.AddGridRows (grid);
					IActivitySafetyMessageCollection aSMCol = (IActivitySafetyMessageCollection)grid.DataSource;
					if(result.IsSuccess && aSMCol != null)
					{
						IActivityDefinition oAct;
						foreach(IActivitySafetyMessage itemActivitySafetyMessage in aSMCol)
						{
							// Rows added by the base class are recognised by sort order 0. Each
							// one is tied to the current activity and placed last: with three
							// messages already saved and one new, the count is 4, so the new
							// message gets order 4. Each row is saved in its own transaction.
							if (itemActivitySafetyMessage.SortOrder == 0)
							{
								oAct = (IActivityDefinition)CompList.GetByID(bo_Activity);
								itemActivitySafetyMessage.ActivityKey.ActivityDefinitionKey = oAct.ActivityDefinitionKey;
								itemActivitySafetyMessage.SortOrder = aSMCol.Count;
								result = itemActivitySafetyMessage.BeginTransaction("SAVEPT_SAFETY");
								if (result.IsSuccess)
								{
									result += itemActivitySafetyMessage.Update();
									if (result.IsSuccess)
									{
										result += itemActivitySafetyMessage.CommitTransaction("SAVEPT_SAFETY");
									}
									else
									{   //rollback
										result += itemActivitySafetyMessage.RollBackTransaction("SAVEPT_SAFETY");
									}
								}
							}
						}
					}
				}
				// Both safety message collections are reloaded after the add, whether or not it
				// went ahead, so the grids show what is stored.
				result += RefreshActivitySafetyMessages();			
			}	
			else
			{//not activ safetymessage, just call default
				result = base.AddGridRows (grid);				
			}
			return result;
		}
		
		public Result CheckExpireDate(GridState grid ,string expireColumn)
		{
			// Checks only the first added row. A grid with no added rows returns NoDataFound,
			// which AddGridRows treats as a reason not to add.
			Result result = Result.Success;			

			if (grid != null && grid.AddedRows.Count > 0)
			{
				string csDate = Converter.CastToString(grid.AddedRows[0].Cells[expireColumn].Value);
				DateTime dtExpireDate = NullDefault.DateTimeDefault;
				// Text of one character or less counts as no date. A date before today, other than
				// the default, fails with a validation message on "gridId!column"; today's date
				// passes because the test is a strict less-than.
				if (csDate.Length>1) dtExpireDate = DateTime.Parse(csDate);
				if (dtExpireDate < ServerApplication.GetDateToday() && dtExpireDate != NullDefault.DateTimeDefault)
				{
					result = Result.NoDataFound;
					string csWorkMsg = "SafetyMessage_InvalidExpireDate";
					result += this.LoadLocalString(ref csWorkMsg, "SafetyMessage_InvalidExpireDate");
					result += SetValidationMessage( grid.ID + "!" + expireColumn, csWorkMsg);					
				}
			}
			else
			{
				result = Result.NoDataFound;
			}
			return result;
		}

		/// <summary>
		/// Refreshes Activity Safety Message by reloading the collection.
		/// </summary>
		/// <returns>Result</returns>
		protected Result RefreshActivitySafetyMessages()
		{
			// Runs only for activity keys greater than 1. Messages whose task key is 1 go into the
			// activity collection and the activity grid; messages with any other task key go into
			// the task collection and the task grid, and each grid is refreshed after its load.
			Result result = Result.Success;

			IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
			if(oActivity.ActivityDefinitionKey > 1)
			{
				IActivitySafetyMessageCollection aSMCol = (IActivitySafetyMessageCollection)CompList.GetByID(bo_ActivitySafetyMessages);

				DBOperativeCollection filters = new DBOperativeCollection();
				string csNamespace = "WorkManagement";
				string csMemberName = "ActivitySafetyMessage.ActivityKey";
				filters.Add(new IDOperativeByCommonID(csNamespace, csMemberName, 
					ComparisonOperator.Equal, oActivity.ActivityDefinitionKey));
				csMemberName = "ActivitySafetyMessage.Task";
				filters.Add(new IDOperativeByCommonID(csNamespace, csMemberName, 
					ComparisonOperator.Equal, 1));
				result += aSMCol.Load(filters);

				GridState oGrid = (GridState)GetControlValueContaining("gdActSafetyMessage");
				if(oGrid != null)
				{
					oGrid.Refresh(true);
				}

				filters.Clear();
				csMemberName = "ActivitySafetyMessage.ActivityKey";
				filters.Add(new IDOperativeByCommonID(csNamespace, csMemberName, 
					ComparisonOperator.Equal, oActivity.ActivityDefinitionKey));
				csMemberName = "ActivitySafetyMessage.Task";
				filters.Add(new IDOperativeByCommonID(csNamespace, csMemberName, 
					ComparisonOperator.Not, 1));

				IActivitySafetyMessageCollection taskCollection = (IActivitySafetyMessageCollection)CompList.GetByID(bo_TaskSafetyMessages);
				result += taskCollection.Load(filters);
				oGrid = (GridState)GetControlValueContaining("gdSafetyMessage");
				if(oGrid != null)
				{
					result += oGrid.Refresh(true);
				}
			}
			return result;
		}
    } //End class ActivityViewerApplet	
}//End namespace Welririx.WorkManagement
