using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An object whose public methods can be run by name as rules (Execute); every applet is one.
	/// </summary>
	public abstract class MethodSet
	{
		/// <summary>Runs the public method named by the rule with the arguments and returns its result.</summary>
		public abstract Result Execute(string ruleName, params object[] args);
	}
}
