/*
 * Code-behind for a page of completion fields: date, person, hours, downtime, result, condition
 * and quantity edit boxes, plus a check box, comments, attachments and three grids. ASP.NET binds
 * each control to its protected field by ID match. The header title is set twice: a literal during
 * OnInit, then the localized string at Load.
 */
using Welririx.Core;

namespace Welririx.WorkManagement {
   
   
   public class CreateWorkOrderPage2 : Welririx.UI.Web.Controls.Page {
      
      protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
      
      protected Welririx.UI.Web.Controls.Button button1;
      
      protected Welririx.UI.Web.Controls.Button button2;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
      
      protected Welririx.UI.Web.Controls.EditBox ebStartedDateTime;
      
      protected Welririx.UI.Web.Controls.EditBox ebCompletedDateTime;
      
      protected Welririx.UI.Web.Controls.EditBox ebCompletedBy;
      
      protected Welririx.UI.Web.Controls.EditBox ebHours;
      
      protected Welririx.UI.Web.Controls.EditBox ebDownTime;
      
      protected Welririx.UI.Web.Controls.EditBox ebResult;
      
      protected Welririx.UI.Web.Controls.EditBox ebCondition;
      
      protected Welririx.UI.Web.Controls.EditBox ebQuantity;
      
      protected Welririx.UI.Web.Controls.CheckBox cbMajorFailure;
      
      protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
      
      protected Welririx.UI.Web.Controls.EditBox EditBox1;
      
      protected Welririx.UI.Web.Controls.Button button3;
      
      protected Welririx.UI.Web.Controls.Grid gPerfInds;
      
      protected Welririx.UI.Web.Controls.Grid gFailures;
      
      protected Welririx.UI.Web.Controls.Grid gWarranty;
      
      protected Welririx.UI.Web.Controls.EditBox EditBox2;
      
      protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;
      
      protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
      
      private void Page_Load(object sender, System.EventArgs e) {
         // This replaces the literal set during init. The header finally shows whatever the lookup
         // returns.
         this.HeaderTitle = ServerApplication.Strings.LoadLocalString("CreateWorkOrder", typeof(CreateWorkOrderApplet));
      }
      
      protected override void OnInit(System.EventArgs e) {
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.HeaderTitle = "Work Order";
         this.Load += new System.EventHandler(this.Page_Load);
      }
   }
}
