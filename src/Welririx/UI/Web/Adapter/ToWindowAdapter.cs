using Welririx.Core;

namespace Welririx.UI.Web.Adapter
{
	/// <summary>Shows an applet's component values in the controls of its page.</summary>
	public static class ToWindowAdapter
	{
		/// <summary>
		/// Sets every bound control of the applet's page to the value of the property it is bound
		/// to (after the applet moved to another record). data is the applet's context data.
		/// </summary>
		public static Result CopyComponentValuesToControls(VisualApplet applet, object data)
		{
			if (applet == null)
			{
				return Result.Failure("No applet to show");
			}
			return applet.ShowComponentValues();
		}
	}
}
