/*
 * Code-behind for an ActivityAsset page. It declares the page's grid, column, group box, labels,
 * edit boxes, navigation bar and form, and attaches an empty Load handler, so the page has no
 * behavior of its own beyond its base Page class.
 */
namespace Welririx.WorkManagement
{
	using System;
	using Welririx.Core;
	using Welririx.Common;
	using Welririx.Metadata;
	using Welririx.Core.Business;
	using Welririx.UI;
	using Welririx.UI.Web;
	using Welririx.Utilities;
	using Welririx.UI.Web.Controls;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	// The OnInit and InitializeComponent methods are very important.
	// WARNING: NEVER CHANGE THESE METHODS!

	public class ActivityAsset : Welririx.UI.Web.Controls.Page
	{
		#region ------ Declare controls -------
		/// <summary>
		/// These protected fields are bound by ASP.NET to the markup controls that have the same
		/// IDs.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gcCost;
		protected Welririx.UI.Web.Controls.Grid gdAssets;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Label Label2;
		protected Welririx.UI.Web.Controls.Label Label3;
		protected Welririx.UI.Web.Controls.Label Label4;
		protected Welririx.UI.Web.Controls.Label Label5;
		protected Welririx.UI.Web.Controls.Label Label6;
		protected Welririx.UI.Web.Controls.EditBox EditBox1;
		protected Welririx.UI.Web.Controls.EditBox EditBox2;
		protected Welririx.UI.Web.Controls.EditBox EditBox3;
		protected Welririx.UI.Web.Controls.Label Label7;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		#endregion

		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		#region ------ Page Load -------
		/// <summary>
		/// Empty, so loading the page adds nothing beyond the base class.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion


		#region ------ Handle OnInit (set the URL) -------
		/// <summary>
		/// OnInit
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(System.EventArgs e)
		{
			// InitializeComponent runs before base.OnInit, so the Load handler is attached before
			// base initialization continues.
			InitializeComponent();
			base.OnInit(e);
		}


		#endregion

		#region ------ Designer generated code - DO NOT MODIFY THIS CODE -------
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
