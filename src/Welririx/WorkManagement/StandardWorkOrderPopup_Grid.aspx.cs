using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// The class name does not match the file name. Apart from setting a fixed header title, this
    /// page only wires up its load handler.
    /// </summary>
    public class TaskDefinitionPopupGrid : Welririx.UI.Web.Controls.Page
    {
        protected GroupBox GroupBox1;
        protected NavigationBar NavigationBar1;
        protected Button button1;
        protected Button button2;
        protected Welririx.UI.Web.Controls.Tree Tree1;
        protected MenuCommand mcAddActivityGroup;
        protected MenuCommand mcAddActivityType;
        protected MenuCommand mcAddActivityCategory;
        protected MenuCommand mcAddCategory;
        protected MenuCommand mcSaveCategory;
        protected Button btnClear;
        protected MenuCommand menuCommand1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The title is a literal, not a localized string.
            HeaderTitle = "Work Order Status";
        }

		protected override void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
			// load stage.
			base.OnInit(e);
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
