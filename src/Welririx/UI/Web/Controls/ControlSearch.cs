using System;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>Finds controls in a control tree.</summary>
	public static class ControlSearch
	{
		/// <summary>The first Welririx control below the root whose posted value is invalid, null when none.</summary>
		public static WelririxControl FirstInvalid(Control root)
		{
			if (root == null)
				return null;
			WelririxControl wc = root as WelririxControl;
			if (wc != null && !wc.IsValid && wc.Visible)
				return wc;
			if (!root.HasControls())
				return null;
			foreach (Control child in root.Controls)
			{
				WelririxControl found = FirstInvalid(child);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
