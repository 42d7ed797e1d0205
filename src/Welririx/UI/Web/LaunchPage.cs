using System;
using System.Collections.Generic;
using System.Web;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// Launch.aspx?moniker=Full.Type.Name[&amp;key=..]: creates the applet by moniker, runs its
	/// SetDefaultValues and InitView (with the key when given: a number is passed as int), and
	/// sends the browser to the page the applet opened.
	/// </summary>
	public class LaunchPage : System.Web.UI.Page
	{
		/// <summary>The message shown when the applet cannot open.</summary>
		protected System.Web.UI.WebControls.Literal litMessage;

		/// <summary>Opens the applet.</summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string moniker = Request.QueryString["moniker"];
			HttpSessionStateBase session = new HttpSessionStateWrapper(Session);
			Result result = Launch(session, moniker, Request.QueryString["key"]);
			AppletStore.EndCreated(null);
			string url = AppletStore.TakeNavigation(session);
			if (result.IsSuccess && !String.IsNullOrEmpty(url))
			{
				Response.Redirect(ResolveUrl(url), false);
				Context.ApplicationInstance.CompleteRequest();
				return;
			}
			litMessage.Text = HttpUtility.HtmlEncode(result.IsSuccess ? "The applet " + moniker + " opened no page." : result.Description);
		}

		/// <summary>Creates the applet of the moniker in the session and opens it with the key (none when empty).</summary>
		public static Result Launch(HttpSessionStateBase session, string moniker, string key)
		{
			VisualApplet applet = AppletStore.Create(session, moniker);
			if (applet == null)
			{
				return Result.Failure("No screen " + moniker + " in this build.");
			}
			Result result = applet.RunSetDefaultValues();
			if (result.IsSuccess)
			{
				if (String.IsNullOrEmpty(key))
				{
					result += applet.InvokeInitView(new object[0]);
				}
				else
				{
					int number;
					object arg = Int32.TryParse(key, out number) ? (object)number : key;
					result += applet.InvokeInitView(new object[] { arg });
				}
			}
			if (!result.IsSuccess)
			{
				AppletStore.DropNavigationTo(session, applet.AppletID);
				AppletStore.Remove(session, applet.AppletID);
				return result;
			}
			AppletStore.Put(session, applet);
			return result;
		}
	}
}
