/*
 * Declares a group box holding a log information tab pane that has one declared tab page, for
 * comments. The class has no logic of its own: Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Core.Business;
using Welririx.Core.ViewState;
using Welririx.Core.Utility;
using Welririx.Core.Prefs;
using Welririx.Core.Attribute;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Events;
using Welririx.LicensedProduct;
using Welririx.Workflow;
using Welririx.WorkManagement;
using Welririx.WMCommon;
using Welririx.AddressApplet;
using Welririx.WorkManagement.Extensions;
using AddressApplet = Welririx.AddressApplet;

namespace WorkManagementApplet
{
	public class CreateLogEntryTabs : System.Web.UI.UserControl
	{
		protected GroupBox gbTabPane;
		/// <summary>
		/// The tab pane sits inside gbTabPane, and tpgComments is the only tab page this class
		/// declares.
		/// </summary>
		protected TabPane tpnLogInfo;
		protected TabPage tpgComments;

		
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
		
	}
}
