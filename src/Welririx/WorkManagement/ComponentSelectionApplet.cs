using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Picks the component whose properties a standard work order fills (ComponentSelection.aspx):
	/// the details tab of the standard work order screens opens it, and hands the full type name
	/// it returns to the property editor (Welririx.Content.Editor.BindEditorApplet). Cancel
	/// returns nothing.
	/// </summary>
	[Serializable]
	public class ComponentSelectionApplet : ChildVisualApplet
	{
		#region Constants
		private const string DdbComponent = "ddbComponent";
		#endregion

		#region Page and Applet Methods
		/// <summary>The selection page.</summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ComponentSelection.aspx"; }
		}

		/// <summary>Opens the selection page.</summary>
		public override Result InitView()
		{
			return OpenModalWindow(PageUrl, 400, 200, LoadLocalString("SelectComponent"));
		}
		#endregion

		#region Rules
		/// <summary>Returns the full type name of the chosen component; none chosen is refused with a message.</summary>
		public Result OnSelect()
		{
			string moniker = GetControlValue(GetDecoratedName(DdbComponent)) as string;
			if (String.IsNullOrEmpty(moniker))
			{
				return OpenMessageBox(LoadLocalString("SelectComponent"));
			}
			return CloseModalView(true, moniker);
		}

		/// <summary>Closes the page without a component.</summary>
		public Result OnCancel()
		{
			return CloseModalView(false);
		}
		#endregion
	}
}
