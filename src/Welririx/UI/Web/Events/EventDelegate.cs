using Welririx.Core;

namespace Welririx.UI.Web.Events
{
	/// <summary>
	/// The callback that a parent applet hands to CallChildApplet: when the child closes with
	/// values (CloseModalView / CloseView), the parent's method runs with them.
	/// </summary>
	public delegate Result EventDelegate(params object[] parameters);
}
