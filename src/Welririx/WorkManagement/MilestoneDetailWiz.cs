/*
 * Runs a small wizard that lets a user choose how an activity detail type gets its page: create a
 * new one, edit the current one, pick an existing one, or keep the current one. InitView stores
 * the detail type's class name, description, key and a default radio choice in applet state and
 * opens the first page, and InitialLoad then preselects the radio button from that state. OnNext
 * branches on the chosen option, either launching a child applet whose close callback finishes the
 * wizard or closing it directly. Each close passes an array whose first element is a page class
 * name or empty and whose second is a numeric code. CleanUpStateSettings clears the four state
 * values.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Request;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement
{
  /// <summary>
  /// Wizard person use this class whenever they want to add temporary detailpage onto activity
  /// It gives wizard apperance
  /// </summary>
  public class MilestoneDetailWiz : Welririx.UI.Web.ChildVisualApplet
  {
    /// <summary>
    /// The fixed path passed as the last argument to the create-page child wizard in OnNext.
    /// </summary>
    private const string m_DEFAULTPATH = "WorkManagement/";

    public MilestoneDetailWiz()
      : base()
    {
    }

    /// <summary>
    /// Preselects the radio button with the value InitView saved under RadioBtnSetting ("1" or "2")
    /// before the base load runs.
    /// </summary>
    protected override Welririx.Core.Result InitialLoad()
    {
      Welririx.Core.Result theResult = Welririx.Core.Result.Success;

      // set control value
      SetControlValue("rbMilestoneDetail1", (string)GetStateValue("RadioBtnSetting"));

      theResult = base.InitialLoad();

      return theResult;
    }

    /// <summary>
    /// This main use of the method will be to handle the "Default" opening settings when
    /// the wizard is first opened.  This is after dispatch has loaded the first page (from Wizard
    /// page's CTor).
    /// </summary>
    public override Welririx.Core.Result InitView(object val)
    {
      Welririx.Core.Result theResult = Welririx.Core.Result.Success;

      // The cast below throws if val is not an IActivityDetailType; the catch turns any failure
      // into error result 1001 and an error box instead of letting it propagate.
      try
      {
        // unbox
        IActivityDetailType theActDetailType = (IActivityDetailType)val;

        // Get the Page path
        string theClassName = theActDetailType.ClassName;
        string theDescription = theActDetailType.Description;

        // Default option is 1 (create) when the detail type has no page class yet and 2 (edit)
        // when it has one; e.g. an empty ClassName leaves 1, while "Foo" gives 2.
        int rbBtnSetting = 1;
        if (theClassName.Length > 0)
        {
          rbBtnSetting = 2;
        }

        // Stored as a string because InitialLoad casts it back to string for the radio control;
        // these four values are what OnNext, IsPageInUse and CleanUpStateSettings read.
        SaveStateValue("RadioBtnSetting", rbBtnSetting.ToString());
        SaveStateValue("ClassName", theClassName);
        SaveStateValue("Description", theDescription);
        SaveStateValue("DetailTypeKey", theActDetailType.ActivityDetailTypeKey);

        ////////////////////////////////////////////////////////////////
        // Page 1 : Select Radio Button (Drop / No Drop) Setting Page
        theResult = base.OpenModalWindow(this.PagePath + "/MilestoneDetail1.aspx", 320, 236, "Application Details");
      }
      catch (Exception ex)
      {
        theResult = new Welririx.Core.Result(this, 1001, ResultSeverity.Error, "There was an error while opening the Detail Wizard", ex);
        OpenErrorBox(ex);
      }
      return theResult;
    }

    [Obsolete("CSR #90437, This process is no longer required, it's now handled by the AgencyUtils Applet.")]
    private Welririx.Core.Result RemoveAgencyPageExtension(string PageClass)
    {
      Welririx.Core.Result theResult = Welririx.Core.Result.Success;

      return theResult;
    }

    /// <summary>
    /// This method fetch all ActivityDetails to check if current page which people want to change it's activity 
    /// has page in users system
    /// </summary>
    /// <returns>bool</returns>
    private bool IsPageInUse(string page)
    {
      // Becomes true when another detail type already uses the page; sTemp collects one
      // code-and-type snippet per match, so all matches appear in a single message box.
      bool theResult = false;
      Welririx.Core.Result rslt = Welririx.Core.Result.Success;

      string sTemp = "";

      // Get ActivityDetailTypeKey to handle wiz close 
      int dtKey = (int)GetStateValue("DetailTypeKey");

      // Loads every activity detail type to compare against the page; the key read above excludes
      // the detail type being edited, so its own use of the page does not count.
      IActivityDetailTypeCollection theActDetailTypeCol = (IActivityDetailTypeCollection)NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
      rslt = theActDetailTypeCol.Load();

      if (rslt.IsSuccess && theActDetailTypeCol != null)
      {
        // Loading Page Used //
        string pageUsedTemp = "Page Used";
        // The "PageUsed" text is only used as an argument to the not-found messages; a missing
        // string shows a message but does not stop the scan.
        rslt = LoadLocalString(ref pageUsedTemp, "PageUsed");
        if (!rslt.IsSuccess || rslt.IsNoDataFound)
        {
          string sItemNotFound = "International String Not Found (63)";
          rslt = LoadLocalString(ref sItemNotFound, "StringNotFound", pageUsedTemp);
          OpenMessageBox(sItemNotFound);
        }
        /////////////////////////

        foreach (IActivityDetailType item in theActDetailTypeCol)
        {
          // Example: for page "X", with detail types keyed 5 and 7 both on "X" and dtKey 5, only
          // key 7 matches and the method returns true.
          if (item.ClassName == page && item.ActivityDetailTypeKey != dtKey)
          {
            // Loading MilestoneCode //
            string tempCode = "Milestone Code";
            rslt = LoadLocalString(ref tempCode, "MilestoneCode");
            if (!rslt.IsSuccess || rslt.IsNoDataFound)
            {
              string sItemNotFound = "International String Not Found (64)";
              rslt = LoadLocalString(ref sItemNotFound, "StringNotFound", pageUsedTemp);
              OpenMessageBox(sItemNotFound);
            }
            // The localized text is used as a format string filled with the owning activity's
            // code.
            tempCode = string.Format(tempCode, item.Activity.ActivityCode);
            /////////////////////////

            // Loading DetailType //
            string tempDetailType = "Detail Type";
            rslt = LoadLocalString(ref tempDetailType, "DetailType");
            if (!rslt.IsSuccess || rslt.IsNoDataFound)
            {
              string sItemNotFound = "International String Not Found (65)";
              rslt = LoadLocalString(ref sItemNotFound, "StringNotFound", pageUsedTemp);
              OpenMessageBox(sItemNotFound);
            }
            tempDetailType = string.Format(tempDetailType, item.Description);
            /////////////////////////

            sTemp = sTemp + tempCode + tempDetailType;

            theResult = true;
          }
        }
      }

      // The message is shown only when at least one other detail type matched.
      if (theResult)
      {
        OpenMessageBox(sTemp);
      }

      return theResult;
    }

    /// <summary>
    /// This method called when OnNext button is pushed
    /// </summary>
    public Welririx.Core.Result OnNext()
    {
      // The returned result is whatever the last step produced: for options 1 and 2 the
      // localized-string result is overwritten by the CallChildApplet result, and options with
      // nothing to do return Success.
      Welririx.Core.Result theResult = Welririx.Core.Result.Success;

      //get the page resource path
      string thePath = MilestoneDetailWiz.m_DEFAULTPATH;
      string sTemp = null;

      // get radio button value from prev page
      int rbMstDetailPage = int.Parse((string)GetControlValue(GetDecoratedName("rbMilestoneDetail1")));

      // Values saved by InitView; ClassName is empty when the detail type has no page yet.
      string sClass = (string)GetStateValue("ClassName");
      string sDescription = (string)GetStateValue("Description");

      // The radio value is parsed with int.Parse, which throws on non-numeric text; values other
      // than 1 to 4 match no case and return Success.
      switch (rbMstDetailPage)
      {
        // Option 1 starts the create-page wizard, and DetailCreatePageClosed receives its outcome.
        case 1:
          {
            // Loading CreateActivityDetail //
            sTemp = "Create Activity Detail";
            theResult = LoadLocalString(ref sTemp, "CreateActivityDetail");
            if (!theResult.IsSuccess || theResult.IsNoDataFound)
            {
              string sItemNotFound = "International String Not Found (66)";
              theResult = LoadLocalString(ref sItemNotFound, "StringNotFound", sTemp);
              OpenMessageBox(sItemNotFound);
            }
            /////////////////////////
            theResult = CallChildApplet("Welririx.Core.AgencyUtils.CreateDetailPageWizard",
                                        new EventDelegate(DetailCreatePageClosed),
                                        sTemp,
                                        "Welririx.WorkManagement.WorkOrder",
                                        "Welririx.WorkManagement.MilestoneDetailsPopupApplet",
                                        thePath);
            break;
          }
        case 2:
          {
            // Option 2 edits the existing page and does nothing when no class name is stored.
            if (sClass.Length > 0)
            {
              // Loading EditMilestone //
              sTemp = "Edit Milestone";
              theResult = LoadLocalString(ref sTemp, "EditMilestone");
              if (!theResult.IsSuccess || theResult.IsNoDataFound)
              {
                string sItemNotFound = "International String Not Found (67)";
                theResult = LoadLocalString(ref sItemNotFound, "StringNotFound", sTemp);
                OpenMessageBox(sItemNotFound);
              }
              ///////////////////////

              // PageTitle is the Description, PageDescription is the ClassName
              theResult = CallChildApplet("Welririx.Content.Editor.PageEditorApplet",
                                          new EventDelegate(DetailEditPageClosed),
                                          false,
                                          sClass,
                                          sTemp,
                                          sDescription);
            }
            break;
          }
        case 3:
          {
            // Option 3 picks an existing page from the milestone details popup, and
            // SelectDetailPageClosed closes the wizard with the choice.
            theResult = CallChildApplet("Welririx.WorkManagement.MilestoneDetailsPopupApplet",
                                        new EventDelegate(SelectDetailPageClosed));
            break;
          }
        case 4:
          {
            // Option 4 keeps the current page and closes at once. When IsPageInUse is false the
            // result is {"", 4, class}. When another detail type uses the page, IsPageInUse has
            // already shown the matches and the result is {class, 1, ""}, the same code a create
            // returns.
            if (sClass.Length > 0)
            {
              object[] args = { String.Empty, 1, string.Empty };

              if (IsPageInUse(sClass) == false)
              {
                args[1] = 4;
                args[2] = sClass;
              }
              else
              {
                args[0] = sClass;
              }

              CloseModalView(args);
            }
            break;
          }
      }

      return theResult;
    }
    /// <summary>
    /// Returns Success without calling CloseModalView, so closing the editor does not close the
    /// wizard.
    /// </summary>
    public Welririx.Core.Result DetailEditPageClosed(params object[] val)
    {
      Welririx.Core.Result theResult = Welririx.Core.Result.Success;

      return theResult;
    }

    /// <summary>
    /// Closes the wizard only when the child returned two non-empty values, joined with a dot:
    /// {"A", "B"} gives {"A.B", 3}. Otherwise the wizard stays open.
    /// </summary>
    public Welririx.Core.Result SelectDetailPageClosed(params object[] val)
    {
      Welririx.Core.Result theResult = Welririx.Core.Result.Success;

      // Select Page Button Clicked
      object[] returnVal = { String.Empty, 3 };

      //If a page was selected a value will be returned.
      if (val.Length > 0 && val[0].ToString().Length > 0 && val[1].ToString().Length > 0)
      {
        returnVal[0] = val[0].ToString() + "." + val[1].ToString();

        CloseModalView(returnVal);
      }
      return theResult;
    }

    /// <summary>
    /// Works like SelectDetailPageClosed but tags the result with 1, the create option.
    /// </summary>
    public Welririx.Core.Result DetailCreatePageClosed(params object[] val)
    {
      Welririx.Core.Result theResult = Welririx.Core.Result.Success;

      // Create Button Clicked
      object[] returnVal = { String.Empty, 1 };

      if (val.Length > 0 && val[0].ToString().Length > 0 && val[1].ToString().Length > 0)
      {
        returnVal[0] = val[0].ToString() + "." + val[1].ToString();

        CloseModalView(returnVal);
      }

      return theResult;
    }

    /// <summary>
    /// Clears the four values InitView saved, so a later run starts from a fresh default.
    /// </summary>
    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();

      ClearStateValue("RadioBtnSetting");
      ClearStateValue("ClassName");
      ClearStateValue("Description");
      ClearStateValue("DetailTypeKey");
    }
  }
}
