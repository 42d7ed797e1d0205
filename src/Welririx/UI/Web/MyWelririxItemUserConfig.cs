using System;
using Welririx.Core;
using Welririx.Core.Prefs;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A user's settings of one dashboard item of the start page: its title, how often it
	/// refreshes and its background colour. Kept in the user's preferences under
	/// "Dashboard/&lt;item moniker&gt;/...".
	/// </summary>
	[Serializable]
	public class MyWelririxItemUserConfig
	{
		#region Properties
		/// <summary>The moniker of the dashboard item.</summary>
		public string Moniker { get; set; }

		/// <summary>The title shown over the item.</summary>
		public string Title { get; set; }

		/// <summary>Minutes between refreshes of the item (0: only when the page is shown).</summary>
		public int RefreshRate { get; set; }

		/// <summary>The background colour of the item ("" for none).</summary>
		public string BackColor { get; set; }
		#endregion

		#region Preferences
		/// <summary>The settings of the item read from the preferences, with the default title when none was saved.</summary>
		public static MyWelririxItemUserConfig Load(ObjectPreferences preferences, string moniker, string defaultTitle)
		{
			MyWelririxItemUserConfig config = new MyWelririxItemUserConfig();
			config.Moniker = moniker;
			config.Title = defaultTitle;
			config.BackColor = "";
			if (preferences != null)
			{
				object title = preferences.Get(Path(moniker, "Title"));
				if (title != null && Convert.ToString(title).Length > 0)
				{
					config.Title = Convert.ToString(title);
				}
				int rate;
				if (Int32.TryParse(Convert.ToString(preferences.Get(Path(moniker, "RefreshRate"))), out rate))
				{
					config.RefreshRate = rate;
				}
				object color = preferences.Get(Path(moniker, "BackColor"));
				if (color != null)
				{
					config.BackColor = Convert.ToString(color);
				}
			}
			return config;
		}

		/// <summary>Writes the settings into the preferences (Update saves them).</summary>
		public void Store(ObjectPreferences preferences)
		{
			preferences.Set(Path(Moniker, "Title"), Title ?? "");
			preferences.Set(Path(Moniker, "RefreshRate"), RefreshRate);
			preferences.Set(Path(Moniker, "BackColor"), BackColor ?? "");
		}

		private static string[] Path(string moniker, string name)
		{
			return new string[] { "Dashboard", moniker, name };
		}
		#endregion
	}

	/// <summary>
	/// The preference editor of a dashboard item (Edit&lt;item applet&gt;): it is opened with the
	/// item's settings and the preferences being edited, and writes its choices into them.
	/// </summary>
	public interface IMyWelririxPreferenceApplet
	{
		/// <summary>Writes the editor's choices into the preferences being edited (name -> value).</summary>
		Result StorePreferences(System.Collections.Generic.Dictionary<string, object> prefs);
	}
}
