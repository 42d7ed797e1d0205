#region Using
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Prefs;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.UI.Web
{
	/// <summary>
	/// The preferences of a dashboard item (DashboardPreferences.aspx?moniker=...): the item's
	/// editor applet (Edit&lt;item applet&gt;, an IMyWelririxPreferenceApplet) shows its form in the
	/// page's container "UserControlContainer1"; Save stores the title, refresh rate, colour and the
	/// editor's choices in the user's preferences.
	/// </summary>
	public class DashboardPreferencesApplet : VisualApplet
	{
		#region Constants
		private const string TitleField = "eb_DashboardTitle";
		private const string RefreshField = "eb_DashboardRefresh";
		private const string ColorField = "BkColor";
		#endregion

		#region Properties
		/// <summary>The page.</summary>
		protected override string PageUrl
		{
			get { return "~/DashboardPreferences.aspx"; }
		}

		/// <summary>The moniker of the dashboard item.</summary>
		public string ItemMoniker { get { return GetStateValue<string>("ItemMoniker"); } }

		/// <summary>The item's settings being edited.</summary>
		public MyWelririxItemUserConfig Config { get { return GetStateValue("Config") as MyWelririxItemUserConfig; } }

		/// <summary>The editor's choices not saved yet (name -> value).</summary>
		public Dictionary<string, object> PendingPreferences { get { return GetStateValue("Pending") as Dictionary<string, object>; } }
		#endregion

		#region Lifecycle
		/// <summary>Opens the preferences of the dashboard item of the moniker, which must have an editor.</summary>
		public Result InitView(string moniker)
		{
			if (String.IsNullOrEmpty(moniker) || AppletStore.FindAppletType(StartPage.EditorOf(moniker)) == null)
			{
				return Result.Failure("The dashboard item " + moniker + " has no preferences");
			}
			SaveStateValue("ItemMoniker", moniker);
			SaveStateValue("Config", MyWelririxItemUserConfig.Load(Preferences(), moniker, StartPage.DefaultTitleOf(moniker)));
			SaveStateValue("Pending", new Dictionary<string, object>());
			return OpenWindow(PageUrl, "Preferences: " + StartPage.DefaultTitleOf(moniker));
		}

		/// <summary>Opens the item's editor in the page's container.</summary>
		protected override Result InitialLoad()
		{
			return CallChildApplet(StartPage.EditorOf(ItemMoniker), null, Config, PendingPreferences);
		}
		#endregion

		#region Rules
		/// <summary>
		/// Save: the title (not empty), the refresh rate (a whole number of minutes, 0 or more) and
		/// the colour go into the item's settings, the editor writes its choices, and all are saved in
		/// the user's preferences; the start page shows again.
		/// </summary>
		public Result OnSave()
		{
			MyWelririxItemUserConfig config = Config;
			string title = Convert.ToString(GetControlValue(TitleField) ?? config.Title).Trim();
			if (title.Length == 0)
			{
				return SetValidationMessage(TitleField, "The title is required.");
			}
			int rate = 0;
			string rateText = Convert.ToString(GetControlValue(RefreshField) ?? "").Trim();
			if (rateText.Length > 0 && (!Int32.TryParse(rateText, out rate) || rate < 0))
			{
				return SetValidationMessage(RefreshField, "The refresh rate is a whole number of minutes.");
			}
			config.Title = title;
			config.RefreshRate = rate;
			object color = GetControlValue(ColorField);
			if (color != null)
			{
				config.BackColor = Convert.ToString(color);
			}
			Dictionary<string, object> pending = PendingPreferences;
			Result result = Result.Success;
			foreach (VisualDelegate link in ChildDelegates)
			{
				IMyWelririxPreferenceApplet editor = GetApplet(link) as IMyWelririxPreferenceApplet;
				if (editor != null)
				{
					result += editor.StorePreferences(pending);
				}
			}
			ObjectPreferences preferences = Preferences();
			if (!result.IsSuccess || preferences == null)
			{
				return result.IsSuccess ? Result.Failure("No user to keep the preferences for") : result;
			}
			foreach (KeyValuePair<string, object> entry in pending)
			{
				preferences.Set(entry.Key, entry.Value);
			}
			config.Store(preferences);
			result = preferences.Update();
			if (!result.IsSuccess)
			{
				return OpenErrorBox(result);
			}
			return CloseView();
		}

		/// <summary>Cancel: nothing is saved; the start page shows again.</summary>
		public Result OnCancel()
		{
			return CloseView();
		}
		#endregion

		private ObjectPreferences Preferences()
		{
			return CurrentUser == null ? null : CurrentUser.Preferences;
		}
	}

	/// <summary>DashboardPreferences.aspx?moniker=...: opens the preferences of the dashboard item (a new applet on each visit without appletid).</summary>
	public class DashboardPreferencesPage : Welririx.UI.Web.Controls.Page
	{
		/// <summary>The applet of the request: "appletid", else a new DashboardPreferencesApplet for "moniker".</summary>
		protected override string RequestedAppletID
		{
			get
			{
				string id = base.RequestedAppletID;
				if (!String.IsNullOrEmpty(id))
				{
					return id;
				}
				VisualApplet applet = AppletStore.Create(AppletSession, typeof(DashboardPreferencesApplet).FullName);
				Result result = applet.RunSetDefaultValues();
				if (result.IsSuccess)
				{
					result += applet.InvokeInitView(new object[] { Request.QueryString["moniker"] });
				}
				AppletStore.TakeNavigation(AppletSession);
				if (!result.IsSuccess)
				{
					AddMessage(result.Description);
				}
				return applet.AppletID;
			}
		}
	}
}
