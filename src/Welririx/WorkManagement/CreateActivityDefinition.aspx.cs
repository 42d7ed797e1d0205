/*
 * Code-behind for a data-entry page whose markup holds edit boxes, check boxes, group boxes, menu
 * commands, buttons, a comments control and a grid. ASP.NET assigns each protected field from the
 * markup control whose ID matches the field name. Renaming a field therefore means renaming that
 * ID, and a field with no matching control stays null. The only logic is OnInit calling
 * InitializeComponent, which hooks Page_Load to the Load event.
 */
using Welririx.Core;

namespace Welririx.WorkManagement {
   
   
   public class CreateActivityDefinition : Welririx.UI.Web.Controls.Page {
      
      protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
      
      protected Welririx.UI.Web.Controls.Button button1;
      
      protected Welririx.UI.Web.Controls.Button button2;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
      
      protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
      
      protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
      
      protected Welririx.UI.Web.Controls.EditBox ebADPUOM;
      
      protected Welririx.UI.Web.Controls.EditBox ebADPValue;
      
      protected Welririx.UI.Web.Controls.GroupBox gbCreateActivityDefinition;
      
      protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
      
      protected Welririx.UI.Web.Controls.EditBox ebDescription;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
      
      protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
      
      protected Welririx.UI.Web.Controls.EditBox ebDueDays;
      
      protected Welririx.UI.Web.Controls.EditBox ebDueHours;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
      
      protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
      
      protected Welririx.UI.Web.Controls.Label Label1;
      
      protected Welririx.UI.Web.Controls.EditBox ebDetailPage;
      
      protected Welririx.UI.Web.Controls.EditBox EditBox2;
      
      protected Welririx.UI.Web.Controls.EditBox EditBox4;
      
      protected Welririx.UI.Web.Controls.EditBox ebSWU;
      
      protected Welririx.UI.Web.Controls.EditBox ebAPPWO;
      
      protected Welririx.UI.Web.Controls.Grid gdSafetyMessage;
      
      protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
      
      private void Page_Load(object sender, System.EventArgs e) {
      }
      
      protected override void OnInit(System.EventArgs e) {
         // The Load handler is attached before base.OnInit, so the subscription is in place
         // whatever the base page does during its own init. Page_Load then runs at the Load stage.
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.Load += new System.EventHandler(this.Page_Load);
      }
   }
}
