using System;
using System.Web;
using Welririx.Core.AccessControl;

namespace Welririx.UI.Web
{
	/// <summary>
	/// Values one applet hands another through the user's session under a key (e.g. the parts a
	/// transaction popup picked, read by the applet that called it).
	/// </summary>
	public static class SessionUtils
	{
		private const string Prefix = "Welririx.SessionValue:";

		/// <summary>Keeps the value for the user under the key in the session (null drops it).</summary>
		public static void SetDatabaseSessionValue(HttpSessionStateBase session, IAccessUser user, string key, object value)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			if (value == null)
			{
				session.Remove(Name(user, key));
			}
			else
			{
				session[Name(user, key)] = value;
			}
		}

		/// <summary>The value kept for the user under the key, or null.</summary>
		public static object GetDatabaseSessionValue(HttpSessionStateBase session, IAccessUser user, string key)
		{
			return session == null ? null : session[Name(user, key)];
		}

		private static string Name(IAccessUser user, string key)
		{
			return Prefix + (user == null ? "" : user.UserName) + "|" + key;
		}
	}
}
