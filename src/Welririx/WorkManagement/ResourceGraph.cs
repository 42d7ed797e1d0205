namespace Welririx.WorkManagement
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.SessionState;
	using System.Web.Security;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Security;
	using Welririx.Core.Data;
	using Welririx.Core.Logging;
	using Welririx.Core.Exceptions;
	using Welririx.Core.Configuration;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Controls.Charts;
	using Welririx.Search;
	using Welririx.AM;
	using Welririx.SourceControl;
	using Welririx.Planning;
	
	// Class Declarations
	/// <summary>
	/// Page that shows the resource charts.
	/// </summary>
	public class ResourceGraph : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Designer controls; gbCharts is the group box that ResourceGraphApplet fills with charts
		/// and lblTitle takes its title.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Label lblTitle;
		protected Welririx.UI.Web.Controls.GroupBox gbCharts;

		/// <summary>
		/// Called when aspx page is loaded, displays the web page associated with this Activity
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}		
	}
}
