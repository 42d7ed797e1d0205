/*
 * Holds typed references to the server controls of a user control with a materials usage grid;
 * part, location, stock area, quantity, date and employee boxes; and budget containers. OnInit
 * wires two handlers: Page_Load to Load, and ebLocationName_TextChanged to the location box's
 * TextChanged event. Fields are bound by matching control ID.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.DB;
using Welririx.UI.Web.Utils;
using Welririx.UI.Exceptions;
using Welririx.UI.Data;
using Metaframe.Data;

namespace WorkManagementApplet
{
	public class CostNewMaterialsAutoRecord : System.Web.UI.UserControl
	{
		protected Grid gridMaterialsUsage;
		protected GroupBox groupCostMaterials1;
    protected GroupBox gbAdditionalInfo;
		protected Button buttonAddSelected;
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
		/// <summary>
		/// The TextChanged subscription goes through a cast to TextBox, so the control with this ID
		/// must be a TextBox at run time, or InitializeComponent throws InvalidCastException.
		/// </summary>
		protected EditBox ebLocationName;
		protected EditBox editBoxComments;
		protected GridColumn gcLocation;
		protected GridColumn gcPart;
		protected Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Label lblDestBudgetNum;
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
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			((System.Web.UI.WebControls.TextBox)ebLocationName).TextChanged += new System.EventHandler(this.ebLocationName_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Raised on a postback after Load, when the posted location text differs from the text the
		/// box held before.
		/// </summary>
		private void ebLocationName_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
