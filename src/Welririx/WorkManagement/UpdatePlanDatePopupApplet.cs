/*
 * Edits the from and to dates of a resource plan in a popup. SetDefaultValues registers a Plan
 * component under the ID "ResourcePlan". InitView and InitialLoad both look the plan up by that
 * ID, so registration must come first. InitView loads the plan for an int key, and InitialLoad
 * copies its dates into the two items of the srPlanDates range. SaveDates parses and validates the
 * typed dates. It then closes the view with both dates or shows a localized error.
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
	/// Popup that changes the date range of a resource plan.
	/// </summary>
	public class UpdatePlanDatePopupApplet: Welririx.UI.Web.ChildVisualApplet
	{
		/// <summary>
		/// This is the component ID shared by SetDefaultValues, InitView and InitialLoad to find
		/// the same plan.
		/// </summary>
		private const string m_BO_Plan = "ResourcePlan";

		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/ResourcePlanner/UpdatePlanDates.aspx";
			}
		}

		/// <summary>
		/// Registers the plan business object
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				// Clears the component list before adding the plan, so only this one component is
				// registered after defaults are set.
				result += this.CompList.Clear();
				this.CompList.Add("Welririx.Planning.Plan", m_BO_Plan);
			}
			return result;
		}

		/// <summary>
		/// This function is fired when applet is created.  
		/// </summary>
		public override Result InitView(object key)
		{
			Result result = Result.Success;
			result += this.OpenWindow(this.PageUrl, 450, 370); 

			// Any key that is not an int opens the window without loading a plan.
			if (key is int)
			{
				IPlan plan = (IPlan)this.CompList.GetByID(m_BO_Plan);
				if (plan != null)
				{
					plan.PlanKey = Converter.CastToInt(key);
					result += plan.Load();
				}
			}
			return result;
		}
		
		protected override Result InitialLoad()
		{
			IPlan plan = (IPlan)this.CompList.GetByID(m_BO_Plan);
			if (plan != null)
			{
				SearchRange dateRange = (SearchRange)FindControl("srPlanDates");
				if (dateRange != null)
				{
					// Item 0 of the range holds the from date and item 1 holds the to date, the
					// same order that SaveDates reads.
					dateRange.Items[0].Text = plan.FromDate.ToShortDateString();
					dateRange.Items[1].Text = plan.ToDate.ToShortDateString();
				}
			}
			return base.InitialLoad ();
		}

		public Result ValidatePlanDate(
			DateTime dtStart,
			DateTime dtEnd,
			out Boolean isValid
			)
		{
			Result result = Result.Success;
			isValid = true;
			// A date is rejected when either date is the null default or the start is after the
			// end. Equal start and end dates pass. For example, a start one day after the end sets
			// isValid to false. The Result itself always stays Success.
			if (
				dtStart == NullDefault.DateTimeDefault ||
				dtEnd == NullDefault.DateTimeDefault ||
				dtStart > dtEnd
				)
			{
				isValid = false;
			}
			return result;
		}
		
		public Result SaveDates()
		{
			Result result = new Result();
			bool isDateValid;
            DateTime toDate, fromDate;
            toDate = fromDate = NullDefault.DateTimeDefault;

			// get the dtes from the search range
			SearchRange dateRange = (SearchRange)GetControlValueContaining("srPlanDates");
			// Each item's text must be longer than one character. A shorter entry leaves both
			// dates at the default, which then fails validation.
			if (dateRange != null &&
				dateRange.Items[0].Text.Length > 1 &&
				dateRange.Items[1].Text.Length > 1
				)
			{
				// Text that is not a date leaves both dates at the default value.
				if (!DateTime.TryParse(dateRange.Items[1].Text, out toDate) ||
					!DateTime.TryParse(dateRange.Items[0].Text, out fromDate))
				{
					toDate = fromDate = NullDefault.DateTimeDefault;
				}
			}

			// validate
			result += this.ValidatePlanDate(fromDate, toDate, out isDateValid);
			if (isDateValid)
			{
				// On success, the caller receives the from and to dates in that order. The result
				// of CloseView is not added to the returned result.
				this.CloseView(true, new object[]{fromDate, toDate});
			}
			else
			{
				String errorString = "InvalidPlanDate";
				result += this.LoadLocalString(ref errorString, errorString);
				// The error is attached to "FromDate", whichever of the two dates was wrong.
				result += this.SetValidationMessage("FromDate", errorString);
			}
			return result;
		}
	}
}
