// STAND-IN for sign-in: the product signs users in; here the user named in web.config
// appSettings "SignedInUser" is the signed-in user of every session. His rights are read from
// the database (seed.sql) by the core's user, as for a signed-in user.
using System;
using System.Configuration;
using System.Web;
using Welririx.Core;
using Welririx.Core.AccessControl;

namespace Welririx.Stubs.SignIn
{
	/// <summary>
	/// Stand-in for sign-in: every session is signed in as the user named in web.config
	/// (appSettings "SignedInUser").
	/// </summary>
	public static class SignInStandIn
	{
		private const string ItemKey = "Welririx.SignedInUser";

		[ThreadStatic] private static IAccessUser t_User;

		/// <summary>
		/// Signs the user in on this thread outside a web request (where there is no web.config
		/// to name him: the tests); null signs him out again.
		/// </summary>
		public static void SignIn(IAccessUser user)
		{
			t_User = user;
		}

		/// <summary>The name of the signed-in user (appSettings "SignedInUser"); null when the configuration names none.</summary>
		public static string UserName
		{
			get { return ConfigurationManager.AppSettings["SignedInUser"]; }
		}

		/// <summary>The signed-in user, read once per request.</summary>
		public static IAccessUser GetCurrentUser()
		{
			HttpContext context = HttpContext.Current;
			if (context == null && t_User != null)
			{
				return t_User;
			}
			if (context != null && context.Items[ItemKey] is IAccessUser)
			{
				return (IAccessUser)context.Items[ItemKey];
			}
			string name = UserName;
			if (String.IsNullOrEmpty(name))
			{
				return null;
			}
			IAccessUser user = AccessUser.Load(name);
			if (context != null)
			{
				context.Items[ItemKey] = user;
			}
			return user;
		}
	}
}
