namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A control that holds a value which the applet reads and writes by control id
	/// (GetControlValue / SetControlValue).
	/// </summary>
	public interface IValueControl
	{
		/// <summary>The control's current value (posted value after a postback).</summary>
		object Value { get; set; }
	}
}
