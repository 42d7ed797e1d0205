/*
 * Lets a user edit a dashboard item's title, refresh rate and open-work-order view inside a
 * preferences container. InitView stores the item config and a dictionary of pending preferences,
 * then swaps the preferences user control into "UserControlContainer1". InitialLoad fills the edit
 * boxes from the config and selects the view drop-down, preferring the pending value over the
 * user's saved preference. Both fields are written to applet state and read back between requests.
 * StorePreferences copies the current drop-down value into a dictionary the caller supplies.
 */
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Prefs;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
    public class EditMyWelririxOpenWorkOrdersApplet : ContainedVisualApplet, IMyWelririxPreferenceApplet
    {
        private const string ViewDropDown = "ddbViewSetting";

        /// <summary>
        /// This key is used both in the pending-preferences dictionary and in the user's saved
        /// preferences. It is a public static field, not a constant, so it can be reassigned.
        /// </summary>
        public static string OpenWorkOrderPreferenceView = "OpenWorkOrderViewSettings";

        private MyWelririxItemUserConfig _config;
        private Dictionary<string, object> _tempPreferences;

        protected override string PageUrl
        {
            get { return PagePath + "/EditMyWelririxOpenWorkOrderPrefs.ascx"; }
        }

        protected override Result InitialLoad()
        {
            var txtTitle = (EditBox)FindControl("eb_DashboardTitle");
            txtTitle.Text = _config.Title;

            var refreshRate = (EditBox)FindControl("eb_DashboardRefresh");
            refreshRate.Text = _config.RefreshRate.ToString();

            // If the loaded control has no view drop-down, no view selection is made.
            DropDownBox ddb = FindControl<DropDownBox>(ViewDropDown);

            if (ddb != null)
            {
                // A pending value set earlier in this editing session takes precedence over the
                // stored user preference.
                if (_tempPreferences.ContainsKey(OpenWorkOrderPreferenceView))
                {
                   ddb.SelectedValue = _tempPreferences[OpenWorkOrderPreferenceView].ToString();
                }
                else if (((ObjectPreferences)CurrentUser.Preferences).Get(OpenWorkOrderPreferenceView)!=null)
                {
                    ddb.SelectedValue = ((ObjectPreferences)CurrentUser.Preferences).Get(OpenWorkOrderPreferenceView).ToString();
                }
            }
            return base.InitialLoad();
        }

        

        /// <summary>
        /// InitialLoad dereferences _config and _tempPreferences, so they must be set here or
        /// restored from state before it runs.
        /// </summary>
        public Result InitView(MyWelririxItemUserConfig config, Dictionary<string, object> tempPreferences)
        {
            _config = config;
            _tempPreferences = tempPreferences;
            return SwapView("UserControlContainer1", PagePath + "/EditMyWelririxOpenWorkOrderPrefs.ascx");
        }

        protected override void SaveStateSettings()
		{
			SaveStateValue("dashboardConfig", _config);
            SaveStateValue("temppref", _tempPreferences);
			base.SaveStateSettings();
		}

		protected override Result RetrieveStateSettings()
		{
			// These keys must match the ones written in SaveStateSettings, or the fields come back
			// null after a postback.
			_config = (MyWelririxItemUserConfig)this.GetStateValue("dashboardConfig");
		    _tempPreferences = GetStateValue<Dictionary<string, object>>("temppref");
			return base.RetrieveStateSettings();
		}

		protected override void CleanUpStateSettings()
		{
			ClearStateValue("dashboardConfig");
            ClearStateValue("temppref");
			base.CleanUpStateSettings();
		}

        public Result StorePreferences(Dictionary<string, object> prefs)
        {
            // A null value means no drop-down value was found, and prefs is then left unchanged.
            var ddbView = GetControlValContaining<string>(ViewDropDown);
            
            if (ddbView != null)
            {
                // The code overwrites the key when it exists and adds it otherwise, so a key
                // already present never causes a duplicate-key exception.
                if (prefs.ContainsKey(OpenWorkOrderPreferenceView))
                    prefs[OpenWorkOrderPreferenceView] = ddbView;
                else
                    prefs.Add(OpenWorkOrderPreferenceView, ddbView);
            }

            return Result.Success;
        }


        
    }
}
