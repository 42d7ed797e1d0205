using Welririx.UI.Web.Controls;

namespace Welririx.Property
{
	#region AddressControl
	/// <summary>The address control of the work order pages (see <see cref="AddressControlBase"/>).</summary>
	public class AddressControl : AddressControlBase
	{
	}
	#endregion
}
