using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Services;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Lets a user update resources.
	/// </summary>
	public class UpdateResourcePopup : Welririx.UI.Web.Controls.Page
	{
		protected GridColumn gcDate;
		protected GridColumn gcAvailable;
		protected GridColumn gcNeed;
		protected GridColumn gcUOW;
		protected NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Grid gdPlanResources;
		protected EditBox ebAvailable;
		protected EditBox ebCategory;
		protected EditBox ebType;
		protected EditBox ebNeed;
		/// <summary>
		/// These fields are filled from markup controls with identical IDs. ebType must exist
		/// there, or the subscription below throws.
		/// </summary>
		protected GridColumn gcPlanResourceKey;

		/// <summary>
		/// Page Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Initialize the component.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// ebType's handler is attached during Init, so TextChanged raised on postback after
			// Load reaches it.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// The handler name does not follow ebType's name, but the binding here is what counts.
		/// </summary>
		private void InitializeComponent()
		{
			this.ebType.TextChanged += new System.EventHandler(this.EditBox1_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Event response to text changed in ebType.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EditBox1_TextChanged (object sender, System.EventArgs e)
		{
		}
	}
}
