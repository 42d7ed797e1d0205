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
			return applet;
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

		#region Navigation
		/// <summary>Asks that the browser go to the url when the current request ends (the last ask wins).</summary>
		public static void RequestNavigation(HttpSessionStateBase session, string url)
		{
			if (session != null)
			{
				session[NavigationKey] = url;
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

		/// <summary>The navigation asked for in this request, left in place.</summary>
		public static string PeekNavigation(HttpSessionStateBase session)
		{
			return session == null ? null : session[NavigationKey] as string;
		}
		#endregion
	}
}
