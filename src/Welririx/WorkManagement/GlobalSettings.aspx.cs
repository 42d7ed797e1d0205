/*
 * Declares the global settings page's controls: the form, navigation bar, save and close buttons,
 * and a tab pane with work order and work order log tabs.
 */
using System;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	public class GlobalSettings : Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm globalSettingsForm;
		protected NavigationBar globalSettingsNavigationBar;
		protected Button btnSave;
		protected Button btnClose;
		protected TabPane tbAdmin;
		protected TabPage workOrdersTab;
		protected TabPage workOrderLogsTab;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
