using System;
using System.Web;

namespace Welririx.UI.Web
{
	/// <summary>
	/// Values kept for the session between requests under a name (e.g. a component a question's
	/// answer will act on in a later request).
	/// </summary>
	public static class StateManager
	{
		private const string Prefix = "Welririx.ControlState:";

		/// <summary>Keeps the value under the name for the session (null drops it).</summary>
		public static void SetControlStateValue(string name, object value)
		{
			HttpContext context = HttpContext.Current;
			if (context == null || context.Session == null)
			{
				throw new InvalidOperationException("Control state needs a session");
			}
			if (value == null)
			{
				context.Session.Remove(Prefix + name);
			}
			else
			{
				context.Session[Prefix + name] = value;
			}
		}

		/// <summary>The value kept under the name, or null.</summary>
		public static object GetControlStateValue(string name)
		{
			HttpContext context = HttpContext.Current;
			return context == null || context.Session == null ? null : context.Session[Prefix + name];
		}
	}
}
