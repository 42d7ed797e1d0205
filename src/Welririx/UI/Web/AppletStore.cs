using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Web;

namespace Welririx.UI.Web
{
	/// <summary>
	/// Creates applets by moniker (their full type name) and keeps them in the session under their
	/// AppletID; also carries the one navigation that a request's rules ask for.
	/// </summary>
	public static class AppletStore
	{
		#region Constants
		private const string SessionPrefix = "Welririx.Applet:";
		private const string NavigationKey = "Welririx.Navigation";
		private const string CreatedKey = "Welririx.CreatedApplets";
		private static int s_Counter;
		#endregion

		#region Creation
		/// <summary>
		/// Finds the applet type of a moniker in the loaded assemblies; null when there is none or it
		/// is not a VisualApplet.
		/// </summary>
		public static Type FindAppletType(string moniker)
		{
			if (String.IsNullOrEmpty(moniker))
			{
				return null;
			}
			Type type = Type.GetType(moniker, false);
			if (type == null)
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(moniker, false);
					if (type != null)
					{
						break;
					}
				}
			}
			if (type == null || type.IsAbstract || !typeof(VisualApplet).IsAssignableFrom(type))
			{
				return null;
			}
			return type;
		}

		/// <summary>
		/// Creates a new applet of the moniker with a new AppletID and keeps it in the session.
		/// Returns null when the moniker names no applet.
		/// </summary>
		public static VisualApplet Create(HttpSessionStateBase session, string moniker)
		{
			Type type = FindAppletType(moniker);
			if (type == null)
			{
				return null;
			}
			VisualApplet applet = (VisualApplet)Activator.CreateInstance(type, true);
			string id = moniker + "_" + Interlocked.Increment(ref s_Counter).ToString() + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			applet.Attach(new VisualContext(null, null, null, id, new VisualMoniker(moniker), session));
			applet.VContext.Session = session;
			Put(session, applet);
			HttpContext context = HttpContext.Current;
			if (context != null)
			{
				List<VisualApplet> created = context.Items[CreatedKey] as List<VisualApplet>;
				if (created == null)
				{
					created = new List<VisualApplet>();
					context.Items[CreatedKey] = created;
				}
				created.Add(applet);
			}
			return applet;
		}

		/// <summary>
		/// Ends the request for the applets created in it (their SaveStateSettings runs, as for
		/// an applet whose page served the request), so that their settings are there when their
		/// page first asks for them.
		/// </summary>
		public static void EndCreated(VisualApplet except)
		{
			HttpContext context = HttpContext.Current;
			List<VisualApplet> created = context == null ? null : context.Items[CreatedKey] as List<VisualApplet>;
			if (created == null)
			{
				return;
			}
			context.Items.Remove(CreatedKey);
			foreach (VisualApplet applet in created)
			{
				if (applet != except && !applet.IsClosed)
				{
					applet.EndRequest();
				}
			}
		}
		#endregion

		#region Session
		/// <summary>The applet kept under the id, or null.</summary>
		public static VisualApplet Get(HttpSessionStateBase session, string appletID)
		{
			if (session == null || String.IsNullOrEmpty(appletID))
			{
				return null;
			}
			return session[SessionPrefix + appletID] as VisualApplet;
		}

		/// <summary>Keeps the applet in the session under its AppletID.</summary>
		public static void Put(HttpSessionStateBase session, VisualApplet applet)
		{
			if (session != null && applet != null)
			{
				session[SessionPrefix + applet.AppletID] = applet;
			}
		}

		/// <summary>Drops the applet from the session.</summary>
		public static void Remove(HttpSessionStateBase session, string appletID)
		{
			if (session != null && !String.IsNullOrEmpty(appletID))
			{
				session.Remove(SessionPrefix + appletID);
			}
		}

		/// <summary>Every applet kept in the session.</summary>
		public static IList<VisualApplet> All(HttpSessionStateBase session)
		{
			List<VisualApplet> list = new List<VisualApplet>();
			if (session != null)
			{
				foreach (string key in session.Keys)
				{
					if (key.StartsWith(SessionPrefix, StringComparison.Ordinal))
					{
						VisualApplet applet = session[key] as VisualApplet;
						if (applet != null)
						{
							list.Add(applet);
						}
					}
				}
			}
			return list;
		}
		#endregion

		#region Preferences
		/// <summary>The settings of the screen of the moniker kept in the session (made empty on first use).</summary>
		public static System.Collections.Hashtable PreferencesOf(HttpSessionStateBase session, string moniker)
		{
			string key = "Welririx.AppletPreferences:" + moniker;
			System.Collections.Hashtable preferences = session[key] as System.Collections.Hashtable;
			if (preferences == null)
			{
				preferences = new System.Collections.Hashtable();
				session[key] = preferences;
			}
			return preferences;
		}
		#endregion

		#region Navigation
		/// <summary>Asks that the browser go to the url when the current request ends (the last ask wins).</summary>
		public static void RequestNavigation(HttpSessionStateBase session, string url)
		{
			if (session != null)
			{
				session[NavigationKey] = url;
			}
		}

		/// <summary>Drops the navigation asked for in this request when it shows the applet of the id.</summary>
		public static void DropNavigationTo(HttpSessionStateBase session, string appletID)
		{
			string url = session == null ? null : session[NavigationKey] as string;
			if (url != null && appletID != null && url.Contains("appletid=" + HttpUtility.UrlEncode(appletID)))
			{
				session.Remove(NavigationKey);
			}
		}

		/// <summary>Takes the navigation asked for in this request, or null.</summary>
		public static string TakeNavigation(HttpSessionStateBase session)
		{
			if (session == null)
			{
				return null;
			}
			string url = session[NavigationKey] as string;
			session.Remove(NavigationKey);
			return url;
		}
		#endregion
	}
}
