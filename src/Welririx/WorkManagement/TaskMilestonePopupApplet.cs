/*
 * Lists the task definitions whose parent activity is a given activity key, as a search popup.
 * InitView stores the key and opens TaskMilestonePopup.ascx. The key is kept between requests
 * under "ActivityKey". PerformSearch throws away whatever criteria it is passed and searches only
 * on that key.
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
    using Welririx.Addresses;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;
	using Welririx.AM;

	/// <summary>
	/// Summary description for TaskMilestonePopupApplet.
	/// </summary>
	public class TaskMilestonePopupApplet: Welririx.Search.SearchApplet
	{
        // read-write vars
		private int m_ActivityKey = 1;

		#region Functions
		/// <summary>
		/// The key must be stored before the base InitView runs, so that SaveStateSettings writes
		/// the right value. The base call's result replaces the initial Success.
		/// </summary>
		public Result InitView(int ActKey)
		{
			Result result = Result.Success;
			this.m_ActivityKey = ActKey;
			result = this.InitView(true, true, this.PagePath + "/TaskMilestonePopup.ascx");
			return result;
		}
		#region State Settings
		
		protected override void SaveStateSettings(bool final)
		{
			// The key is saved before the base settings, and it is restored before the base
			// retrieval in RetrieveStateSettings.
			this.SaveStateValue("ActivityKey", this.m_ActivityKey);
			base.SaveStateSettings (final);
		}

		protected override Result RetrieveStateSettings()
		{
			this.m_ActivityKey = Converter.CastToInt(this.GetStateValue("ActivityKey"));
            return base.RetrieveStateSettings();
		}

		#endregion State Settings
		
		/// <summary>
		/// Removes session states that are no longer needed
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			// The key is cleared after the base cleanup so that no stale key carries over to the
			// next use of the popup.
			this.ClearStateValue("ActivityKey");
		}

		#region Search Functions
		
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result result = Result.Success;
			try
			{
				// A new collection replaces the incoming criteria, so no caller filter is kept.
				// There is a single equality test on TaskDefinition.ParentActivity.
				wheres = new DBOperativeCollection();
				wheres.Add(new IDOperativeByCommonID("WorkManagement", "TaskDefinition.ParentActivity", ComparisonOperator.Equals, this.m_ActivityKey));

				// go to base form search, passing in the search criteria
				result = base.PerformSearch(wheres, substitute);
			}
			catch(Exception e)
			{
				// An exception is shown in an error box, and the method still returns the Success
				// it started with.
				this.OpenErrorBox(e);
			}
			return result;
		}
		#endregion
		#endregion
	}
}
