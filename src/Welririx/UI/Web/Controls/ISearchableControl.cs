namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A control that is bound to a property and may open a search (popup) applet: the applets
	/// unbind it (Bind = "") and drop its search (Moniker = "") where the field is not offered.
	/// Every Welririx control implements it.
	/// </summary>
	public interface ISearchableControl
	{
		/// <summary>The binding as "DataMember.Path" ("" unbinds the control).</summary>
		string Bind { get; set; }

		/// <summary>The moniker of the applet the control opens ("" for none).</summary>
		string Moniker { get; set; }
	}
}
