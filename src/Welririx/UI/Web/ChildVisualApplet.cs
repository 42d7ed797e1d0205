using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet that other applets call (CallChildApplet) and that returns to its caller when it
	/// closes; it can also be opened directly as a screen.
	/// </summary>
	public abstract class ChildVisualApplet : VisualApplet
	{
	}
}
