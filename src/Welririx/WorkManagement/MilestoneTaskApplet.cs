using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Human;
using Welririx.UI.Web.Request;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;

namespace Welririx.WorkManagement
{
  /// <summary>
  /// This applet is used to define any activity specific tasks.
  /// </summary>
  public class MilestoneTaskApplet : ActivityTaskApplet
  {
    #region Global Variables
    // name of the parent milestone object manipulated by the milestone task applet
    private const string bo_TASKDEFN = "TaskDefinition";
    /// <summary>
    /// Defined here, but the shown code looks up only the single task definition and the milestone.
    /// </summary>
    private const string bo_TASKDEFNCOL = "TaskDefinitionCollection";
    private const string m_csDefaultPage = @"/ActivityTask.aspx";
    #endregion

    #region Overidden Methods
    protected override string PageUrl
    {
      get
      {
        return this.PagePath + m_csDefaultPage;
      }
    }

    protected override Result SetDefaultValues()
    {
      Result theResult = Result.Success;

      theResult = base.SetDefaultValues();

      if (theResult.IsSuccess)
      {
        // Components kept by the base class are cleared, so this applet's list holds only its own
        // task definition.
        theResult = base.CompList.Clear();
        if (theResult.IsSuccess)
        {
          ITaskDefinition theTaskDefn = (ITaskDefinition)this.NewComponent("Welririx.WorkManagement.TaskDefinition");
          this.CompList.Add(theTaskDefn, bo_TASKDEFN);
        }
      }

      return theResult;
    }

    public Result OnTaskClose()
    {
      // return all the objects to the parent milestone applet
      // so that we do not have to create new ones when we reopen the popup
      return base.CloseView(null);
    }

    /// <summary>
    /// This no argument overload should only be invoked in add mode, 
    /// where no activity variable has been defined.
    /// </summary>
    /// <returns></returns>
    public override Result InitView()
    {
      return base.OpenWindow(PageUrl, 300, 3761);
    }

    /// <summary>
    /// This overload is used when the microflow is switching from either
    /// edit or use mode and the activity variable needs to be setup.      
    /// </summary>
    /// <param name="objKeys"></param>
    /// <returns></returns>
    public override Result InitView(object objKeys)
    {
      /// load tasks ///
      Result theResult = null;

      // bo_Milestone comes from the base class; the milestone is replaced below when a milestone
      // task is passed.
      ITaskDefinition theTaskDefn = (ITaskDefinition)CompList.GetByID(bo_TASKDEFN);
      IMilestone theMilestone = (IMilestone)CompList.GetByID(bo_Milestone);

      // Only an IMilestoneTask or an int key is handled; any other argument leaves theResult null,
      // and the IsSuccess check then throws.
      if (objKeys is IMilestoneTask)
      {
        IMilestoneTask theMilestoneTask = (IMilestoneTask)objKeys;

        // set the activity key on the applet state
        // this is used later to reconstruct the popup by the Back button.
        theTaskDefn.TaskDefinitionKey = theMilestoneTask.Task.TaskDefinitionKey;
        theResult = theTaskDefn.LoadByKey();

        if (theResult.IsSuccess)
        {
          // initialize the milestone
          theMilestone = theMilestoneTask.Milestone;
          theMilestone.Load();

          // These keys later decide in CreateTaskSaveRule whether the task is linked to this
          // milestone.
          SaveStateValue("ActivityKey", theMilestone.ParentActivity.ActivityDefinitionKey);
          SaveStateValue("MilestoneKey", theMilestone.MilestoneKey);
        }
      }
      else if (objKeys is int)
      {
        theTaskDefn.TaskDefinitionKey = (int)objKeys;
        theResult = theTaskDefn.LoadByKey();
      }

      if (theResult.IsSuccess)
      {
        // Function control pages are opened with the child window.        
        theResult = base.OpenWindow(PageUrl, 750, 511);
      }

      return theResult;
    }

    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();

      ClearStateValue("MilestoneKey");
      ClearStateValue("ActivityKey");

      // PopupSession is cleared along with the keys this applet saves.
      ClearStateValue("PopupSession");
    }

    /// <summary>
    /// This method is called by the event handler for the new task dialog.
    /// In the case of add mode, a new task definition is added to the task definition
    /// table and a new milestone task relationship is added to the milestonetask table.
    /// 
    /// In the case of edit mode, the same procedure is followed, but the action is an 
    /// update on the tables instead of an add.
    /// 
    /// In the case of use mode, only a new milestonetask entry is added.
    /// </summary>
    /// <returns></returns>
    public override Result CreateTaskSaveRule()
    {
      Result theResult = Result.Success;

      IMilestone theMilestone =
        (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
      ITaskDefinition theTaskDefn =
        (ITaskDefinition)CompList.GetByID(bo_TASKDEFN);

      // A missing state value counts as 0, so the update branch runs only for tasks of activity 0
      // or of the saved activity.
      int activityKey = GetStateValue("ActivityKey") != null ? (int)GetStateValue("ActivityKey") : 0;
      int milestoneKey = GetStateValue("MilestoneKey") != null ? (int)GetStateValue("MilestoneKey") : 0;
      bool boolAdd = true;

      // if Task key > 1 , Task is loaded from existing list
      if (theTaskDefn.TaskDefinitionKey > 1 && activityKey == theTaskDefn.ParentActivity.ActivityDefinitionKey)
      {
        // need to update only
        bool update = true;
        // A separate definition is used for the lookup so the edited task's fields stay unchanged.
        ITaskDefinition theCheckTaskDefn =
          (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
        // load parent activity object
        IActivityDefinition theActivityDefinition =
   (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
        theActivityDefinition.ActivityDefinitionKey = activityKey;
        theActivityDefinition.LoadByKey();
        //add parent object to task definition object (used to check for TaskCode uniqueness)

        theCheckTaskDefn.ParentActivity = theActivityDefinition;
        theCheckTaskDefn.TaskCode = theTaskDefn.TaskCode;
        // check if new taskcode is unique
        theResult = theCheckTaskDefn.Load();

        // The code is taken only when a different task under the same activity already holds it;
        // finding the task itself is allowed.
        if ((theResult.IsSuccess) && (!theResult.IsNoDataFound) &&
               (theCheckTaskDefn.TaskDefinitionKey !=
                 theTaskDefn.TaskDefinitionKey))
        {
          theResult = Page.AddCommand(new CmdSetValidationMsg("ebTaskCode",
                                          theTaskDefn.TaskCode + " is already taken."));
          update = false;
        }

        // When the task is already linked to this milestone, no second link is added; this is
        // reported as an update instead of a create.
        if (milestoneKey > 0)
        {
          // check if task definition is already in milestonetask relationship
          IMilestoneTaskCollection theMilestoneTaskCol =
            (IMilestoneTaskCollection)NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
          theMilestoneTaskCol.Milestone = milestoneKey;
          theMilestoneTaskCol.Load();
          foreach (IMilestoneTask theMilestoneTask in theMilestoneTaskCol)
          {
            if ((theMilestoneTask.Task.TaskDefinitionKey == theTaskDefn.TaskDefinitionKey))
            {
              boolAdd = false;
            }
          }
        }
        if (update)
        {
          // Results are combined with +=, so any earlier failure stops the later steps and leads
          // to the rollback.
          theResult += theTaskDefn.GetProvider().BeginTransaction("UpdateTask");
          if (theResult.IsSuccess)
          {
            theResult += theTaskDefn.Update();
            // check if this record is already in  milestone/task relationship or
            // it is used in use mode
          }
          if (theResult.IsSuccess)
          {
            // With no milestone in state, only the task definition is updated and no link is made.
            if (GetStateValue("MilestoneKey") != null)
            {
              if (boolAdd)
              {
                theMilestone.MilestoneKey = (int)GetStateValue("MilestoneKey");
                theMilestone.LoadByKey();

                IMilestoneTask theMilestoneTask =
                  (IMilestoneTask)this.NewComponent("Welririx.WorkManagement.MilestoneTask");
                theMilestoneTask.Task = theTaskDefn;
                theMilestoneTask.Milestone = theMilestone;
                // The link uses its own nested transaction, named separately from the outer one,
                // and is committed or rolled back before the outer commit.
                theResult += theMilestoneTask.BeginTransaction("AddMilestone");
                if (theResult.IsSuccess)
                {
                  theResult += theMilestoneTask.Add();
                }
                if (theResult.IsSuccess)
                {
                  theResult += theMilestoneTask.CommitTransaction("AddMilestone");
                }
                else
                {
                  theResult += theMilestoneTask.RollBackTransaction("AddMilestone");
                }
              }
            }
            if (theResult.IsSuccess)
            {
              string displayString = "";
              theResult += theTaskDefn.GetProvider().Commit("UpdateTask");
              // An existing link means a plain update: the view closes. A new link goes to the
              // post-create page instead.
              if (boolAdd == false)
              {
                base.OpenMessageBox("Task ( " + theTaskDefn.TaskCode + " ) has been updated successfully.");
                base.CloseView(true);
              }
              else
              {
                displayString = "was successfully created.";
                theResult += base.SetViewPage(this.PagePath + "/PostCreateTask.aspx?Msg=" + displayString);
              }
            }
            else
            {
              theTaskDefn.GetProvider().Rollback("UpdateTask");
              OpenMessageBox("Task ( " + theTaskDefn.TaskCode + " ) update failed.");
            }
          }
          else
            // else rollback the add
          {
            theTaskDefn.GetProvider().Rollback("UpdateTask");
            OpenMessageBox("Task ( " + theTaskDefn.TaskCode + " ) update failed.");
          }
        }

      }
      // insert modes
      else
      {
        // The insert path needs valid page controls and a code not already in use.
        if (ValidatePageControls())
        {
          if (!DoesUnitIDExist(theTaskDefn.TaskCode))
          {
            // With no activity key in state, nothing is saved and Success is returned without a
            // message.
            if (GetStateValue("ActivityKey") != null)
            {
              IActivityDefinition theActivityDefinition =
         (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
              theActivityDefinition.ActivityDefinitionKey = activityKey;
              theActivityDefinition.LoadByKey();
              // This checks the result carried from the top of the method, not the result of
              // LoadByKey.
              if (theResult.IsSuccess)
              {
                theTaskDefn.ParentActivity = theActivityDefinition;
                theResult += theTaskDefn.GetProvider().BeginTransaction("AddTask");
                if (theResult.IsSuccess)
                {
                  theResult += theTaskDefn.Add();
                }
              }
              if (theResult.IsSuccess)
              {
                if (GetStateValue("MilestoneKey") != null)
                {
                  theMilestone.MilestoneKey = (int)GetStateValue("MilestoneKey");
                  theMilestone.LoadByKey();
                  IMilestoneTask theMilestoneTask =
          (IMilestoneTask)this.NewComponent("Welririx.WorkManagement.MilestoneTask");
                  theMilestoneTask.Task = theTaskDefn;
                  theMilestoneTask.Milestone = theMilestone;
                  theResult += theMilestoneTask.BeginTransaction("AddMilestone");
                  if (theResult.IsSuccess)
                  {
                    theResult += theMilestoneTask.Add();
                  }
                  if (theResult.IsSuccess)
                  {
                    theResult += theMilestoneTask.CommitTransaction("AddMilestone");
                  }
                  else
                  {
                    theResult += theMilestoneTask.RollBackTransaction("AddMilestone");
                  }
                }
                if (theResult.IsSuccess)
                {
                  string displayString = "";
                  theResult += theTaskDefn.GetProvider().Commit("AddTask");
                  displayString = "was successfully created.";
                  // The message goes into the query string as raw text.
                  theResult += base.SetViewPage(this.PagePath + "/PostCreateTask.aspx?Msg=" + displayString);
                }
                else
                {
                  theTaskDefn.GetProvider().Rollback("AddTask");
                  OpenMessageBox("Task ( " + theTaskDefn.TaskCode + " ) creation failed.");
                }
              }
              else
              {
                theTaskDefn.GetProvider().Rollback("AddTask");
                OpenMessageBox("Task ( " + theTaskDefn.TaskCode + " ) creation failed.");
              }
            }

          }
          else
          {
            theResult = Page.AddCommand(new CmdSetValidationMsg("ebTaskCode",
                                        theTaskDefn.TaskCode + " is already taken."));

          }
        }

      }
      return theResult;
    }


    private Result GetSummaryString(out string sTemp)
    {
      Result theResult = Result.Success;

      sTemp = "";

      string retMsg = "Post Task Added";

      // Loading - PostTaskAdded
      theResult = LoadLocalString(ref retMsg, "PostTaskAdded");

      string retMsg3 = "Task Time Limit";
      string retMsg1 = "";
      string retMsg5 = "";
      string retMsg2 = "";

      ITaskDefinition theTaskDefn = (ITaskDefinition)CompList.GetByID(bo_TASKDEFN);
      if (theTaskDefn != null)
      {
        retMsg1 = theTaskDefn.Description;
        DateTime tempDateVal = theTaskDefn.ExpireDate;
        // Year 1 means DateTime default (no expiry), which is shown as a single space.
        if (tempDateVal.Year > 1)
        {
          retMsg5 = theTaskDefn.ExpireDate.ToString();
        }
        else
        {
          retMsg5 = " ";
        }
        retMsg2 = theTaskDefn.Comments;

        // Loading - TaskTimeLimit
        theResult = LoadLocalString(ref retMsg3, "TaskTimeLimit");
        // The time-limit text is a format string with placeholders 0 to 2 for days, hours and
        // minutes.
        retMsg3 = string.Format(retMsg3,
                                theTaskDefn.StandardCompletionDays,
                                theTaskDefn.StandardCompletionHours,
                                theTaskDefn.StandardCompletionMinutes);

        if (theResult.IsSuccess && theResult.IsSuccess)
        {
          // Placeholder order in the localized text: 0 expiry, 1 description, 2 time limit, 3
          // comments.
          sTemp = string.Format(retMsg,
                                retMsg5,
                                retMsg1,
                                retMsg3,
                                retMsg2);
        }
      }
      return theResult;
    }

    #endregion

  }
}
