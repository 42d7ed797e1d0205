/*
 * Shows a modal grid of milestones from which the user picks one, and closes with the selected
 * key. InitView records an activity key in state, SetDefaultValues registers an empty milestone
 * collection in CompList, and InitialLoad fills the grid from that collection, filtered by the
 * key. SelectMStoneFromPopup reads the grid's selection and returns it to the caller.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Request;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.Core.Business;
using Welririx.Core.Business.Search;
using Welririx.DataProvider;
using Welririx.WorkManagement;
using Welririx.Core.Business.ComponentRules;

namespace Welririx.WorkManagement
{
  /// <summary>
  /// Summary description for MilestonePopupApplet.
  /// </summary>
  public class MilestonePopupApplet : WorkManagementBaseApplet
  {
    /// <summary>
    /// CompList key shared by SetDefaultValues, which registers the collection, and LoadMStoneGrid,
    /// which fetches it.
    /// </summary>
    protected const string bo_MStoneCol = "MilestoneCollection";

    public MilestonePopupApplet() : base()
    { }

    protected override string PageUrl
    {
      get
      {
        return this.PagePath + "/MilestonePopup.aspx";
      }
    }

    /// <summary>
    /// The key is later cast to int in LoadMStoneGrid, so it must be a boxed int.
    /// </summary>
    public override Result InitView(object key)
    {
      SaveStateValue("ActivityKey", key);

      return OpenModalWindow(PageUrl, 790, 461, "Milestone Popup");
    }

    /// <summary>
    /// Stores 1, which LoadMStoneGrid treats as no activity filter.
    /// </summary>
    public override Result InitView()
    {
      SaveStateValue("ActivityKey", 1);

      return OpenModalWindow(PageUrl, 790, 461, "Milestone Popup");
    }

    protected override Result InitialLoad()
    {
      Result theResult = Result.Success;

      theResult = base.InitialLoad();

      if (theResult.IsSuccess)
      {
        LoadMStoneGrid();
      }

      return theResult;
    }

    protected override Result SetDefaultValues()
    {
      Result theResult = base.SetDefaultValues();

      if (theResult.IsSuccess)
      {
        IMilestoneCollection theMilestoneCol = (IMilestoneCollection)this.NewComponent("Welririx.WorkManagement.MilestoneCollection");
        this.CompList.Add(theMilestoneCol, bo_MStoneCol);
      }

      return theResult;
    }

    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();

      ClearStateValue("ActivityKey");
    }

    /// <summary>
    /// When no grid state is available, nothing is returned and the popup stays open.
    /// </summary>
    public Result SelectMStoneFromPopup(params object[] Val)
    {
      Result theResult = Result.Success;

      // Get componnet name for Grid
      string gridName = GetControlName("ActivityMilestonesGrid1");
      GridState grdState = GetControlValue(gridName) as GridState;

      // if the gridState is not null then the critera has been validated successfully
      if (grdState != null)
      {
        CloseModalView(grdState.SelectedKey);
      }

      return theResult;
    }

    private void LoadMStoneGrid()
    {
      Result theResult = Welririx.Core.Result.NoDataFound;

      // Get componnet name for Grid
      string gridName = GetControlName("ActivityMilestonesGrid1");

      int parentActivityKey = (int)GetStateValue("ActivityKey");

      IMilestoneCollection theMilestoneCol = (IMilestoneCollection)this.CompList.GetByID(bo_MStoneCol);

      theMilestoneCol.Clear();
      // Only keys above 1 filter by parent activity; 1 or less loads milestones without that
      // filter.
      if (parentActivityKey > 1)
      {
        theMilestoneCol.ParentActivity = parentActivityKey;
      }
      theMilestoneCol.Load();

      // Keeps the first milestone of each code and drops later duplicates: codes A, A, B give two
      // rows, the first A and B.
      var query = (from x in theMilestoneCol.Cast<IMilestone>()
                   group x by x.Code into Grp
                   select (from y in Grp
                           select y).First<IMilestone>()).ToList<IMilestone>();

      Grid grd = (Grid)this.FindControl("ActivityMilestonesGrid1");
      if (grd != null)
      {    
        // The collection is refilled with the deduplicated list only when the grid control is
        // found; otherwise it keeps every loaded milestone.
        theMilestoneCol.Clear();
        theMilestoneCol.Add(query);

        grd.State.Refresh(true);
      }

      // get the grid state

      GridState grdState = GetControlValue(gridName) as GridState;

      // if the gridState is not null then the critera has been validated successfully
      if (grdState != null)
      {
        grdState.Refresh(true);
      }
    }
  }
}
