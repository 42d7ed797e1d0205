/*
 * Server-side code-behind for a user control that records part usage. Its protected fields are
 * filled by ASP.NET from controls with the same IDs in the markup. OnInit runs InitializeComponent
 * before base.OnInit. That step hooks Load to Page_Load and the location name box's TextChanged to
 * ebLocationName_TextChanged.
 */
namespace WorkManagementApplet.GroupProject {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	
	public class GroupProjectCostNewPartAutoRecord : System.Web.UI.UserControl
	{
		
		// Control declarations
		protected Grid gridMaterialsUsage;
		protected GroupBox groupCostMaterials1;
        protected GroupBox gbAdditionalInfo;
		protected Welririx.UI.Web.Controls.Button buttonAddSelected;
		protected TextButton textButtonAddSelected;
        protected EditBox ebEmployee;
		protected EditBox ebRecEmployee;
		protected EditBox ebDate; 
		protected EditBox ebQuantity;
		protected EditBox ebTransactionLocation;
		protected EditBox ebResTransNumber;
		protected EditBox ebUnitOfIssue;
		protected EditBox ebStockArea;
		protected EditBox ebPartDescription;
		protected EditBox ebPartNumber;
		protected EditBox ebLocationName;
		protected EditBox editBoxComments;
		protected GridColumn gcLocation;
		protected GridColumn gcPart;
		protected Welririx.UI.Web.Controls.Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Welririx.UI.Web.Controls.Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
		protected GroupBox groupCostMaterials2;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
        
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so both handlers are attached before base.OnInit
			// raises the Init event.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            ((System.Web.UI.WebControls.TextBox)this.ebLocationName).TextChanged += new EventHandler(ebLocationName_TextChanged);
			this.Load += new EventHandler(Page_Load);
		}
		#endregion
        /// <summary>
        /// ASP.NET raises this on a postback whose submitted location name differs from the
        /// previous value. The cast used to attach it only works if EditBox derives from TextBox.
        /// </summary>
        private void ebLocationName_TextChanged(object sender, EventArgs e)
        {
                  
        }
	}
}
