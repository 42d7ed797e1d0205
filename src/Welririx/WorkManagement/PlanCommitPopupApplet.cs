/*
 * Runs the popup that edits a plan's committed date. InitView opens CommitPlan.aspx and, when it
 * gets an int key, loads that plan and copies its committed date into ebCommittedDate. SaveDate
 * reads the date back. It closes the view with the date for the caller, or shows a localized
 * validation message when no date was entered.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.SessionState;
	using System.Web.Security;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Security;
	using Welririx.Core.Data;
	using Welririx.Core.Business;
	using Welririx.Core.Logging;
	using Welririx.Core.Exceptions;
	using Welririx.Core.Configuration;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;
	using Welririx.AM;
	using Welririx.SourceControl;
	using Welririx.Planning;

	
	// Class Declarations
	/// <summary>
	/// Popup that asks for the committed date of a resource plan.
	/// </summary>
	public class PlanCommitPopupApplet: Welririx.UI.Web.ChildVisualApplet
	{
		protected override string PageUrl
		{
			get
			{
				// The popup page lives under the ResourcePlanner folder of the applet's page path.
				return this.PagePath + "/ResourcePlanner/CommitPlan.aspx";
			}
		}

		/// <summary>
		/// This function is fired when applet is created.  
		/// </summary>
		public override Result InitView(object key)
		{
			Result result = Result.Success;
			result += this.OpenWindow(this.PageUrl, 450, 350); 

			// Keys that are not an int still open the window, but the date box is left empty.
			if (key is int)
			{
				IPlan plan = (IPlan)NewComponent("Welririx.Planning.Plan");
				if (plan != null)
				{
					plan.PlanKey = Converter.CastToInt(key);
					result += plan.Load();
					// The check covers the accumulated result, so the date is shown only when the
					// plan loaded successfully.
					if (result.IsSuccess)
					{
						EditBox ebCommittedDate = (EditBox)FindControl("ebCommittedDate");
						if (ebCommittedDate != null)
						{
							ebCommittedDate.Text = plan.CommittedDate.ToShortDateString();
						}
					}
				}
			}
			return result;
		}

		public Result SaveDate()
		{
			Result result = Result.Success;
			DateTime dtCommittedDate = (DateTime) GetControlValueContaining("ebCommittedDate");
			// The library's null-default date means the box was empty or held no date. Only a real
			// date is handed back to the caller.
			if (dtCommittedDate != NullDefault.DateTimeDefault)
			{
				result += this.CloseView(true, new object[]{dtCommittedDate});
			}
			else
			{
				// The key "NeedCommittedDate" is turned into localized text and attached to the
				// ebCommittedDate box, and the popup stays open.
				String errorString = "NeedCommittedDate";
				result += this.LoadLocalString(ref errorString, errorString);
				result += this.SetValidationMessage("ebCommittedDate", errorString);
			}
			return result;
		}
	}
}
