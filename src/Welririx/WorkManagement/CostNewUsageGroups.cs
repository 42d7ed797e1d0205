/*
 * Holds typed references to the server controls of a user control that pairs a usage-group
 * drop-down and grid with a resource-usage grid, add-selected and add-all buttons, and charge and
 * work range boxes. OnInit attaches Page_Load to Load. Fields are bound by matching control ID, so
 * each field name must stay equal to its control's ID.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utils;
using Welririx.UI.Data;

namespace Welririx.WorkManagement
{
  public class CostNewUsageGroups : System.Web.UI.UserControl
  {
    protected Grid gridResourceUsage;
    protected GroupBox GroupBox1;
    protected GroupBox GroupBox2;
    protected GridColumn gridColumn18;
    protected Button ButtonAddSelected;
    protected TextButton TextButtonAddAll;
    protected Button ButtonAddAll;
    protected TextButton TextButtonAddSelected;
    protected EditBox editboxPayType;
    protected GroupBox GroupBox3;
    protected EditBox editboxChargeTo;
    protected GridColumn gcType;
    protected EditBox editboxWorkFrom;
    protected EditBox editboxWorkTo;
    protected EditBox ebUsage;
    /// <summary>
    /// Unlike the edit boxes, this field is typed as DropDownBox, so the control with this ID must
    /// be of that type for ASP.NET to assign it.
    /// </summary>
    protected DropDownBox ddbUsageGroup;
    protected Grid gridUsageGroups;
    protected DropDownItem dropDownItem1;
    protected GridColumn gcJobClass;
    protected GridColumn gcTotalUsage;
    protected EditBox editboxChargeFrom;

    private void Page_Load(object sender, System.EventArgs e)
    {
    }

    #region Web Form Designer generated code
    override protected void OnInit(EventArgs e)
    {
      //
      //CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
      this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion
  }
}
