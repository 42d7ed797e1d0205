/*
 * Hosts a work order schedule viewer control in a user control; its load handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.DB;
using Welririx.Utilities;

namespace Welririx.WorkManagement
{
	public class ScheduleViewer : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.WorkOrderScheduleViewer SchedViewer;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
