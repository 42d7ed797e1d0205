/*
 * Code-behind for a large form: many edit boxes, check boxes and buttons, two address controls, an
 * asset control and two bind-override controls. ASP.NET assigns each protected field from the
 * markup control with the same ID, so renaming a field means renaming that ID too. OnInit wires
 * Page_Load to Load. At Load the header title is set to a localized string looked up through
 * ServerApplication.Strings.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;

namespace Welririx.WorkManagement {
   
   
   public class CreateWorkOrder : Welririx.UI.Web.Controls.Page {
      
      
      protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
      
      protected Welririx.UI.Web.Controls.Button button1;
      
      protected Welririx.UI.Web.Controls.Button button2;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
      
      protected Welririx.UI.Web.Controls.GroupBox gbCreateActivityDefinition;
      
      protected Welririx.UI.Web.Controls.EditBox ebActivityCode;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
      
      protected Welririx.UI.Web.Controls.CheckBox cbOutofService;
      
      protected Welririx.UI.Web.Controls.EditBox ebInitiatedDateTime;
      
      protected Welririx.UI.Web.Controls.EditBox ebScheduledDateTime;
      
      protected Welririx.UI.Web.Controls.EditBox ebDueDateTime;
      
      protected Welririx.UI.Web.Controls.EditBox ebInitiatedBy;
      
      protected Welririx.UI.Web.Controls.EditBox ebProject;
      
      protected Welririx.UI.Web.Controls.EditBox ebSource;
      
      protected Welririx.UI.Web.Controls.EditBox ebMaintType;
      
      protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
      
      protected Welririx.UI.Web.Controls.CheckBox cbPotentialServiceRequest;
      
      /// <summary>
      /// AddressControl1 and uccWorkOrderAddressControl share one type. Each binds to its own
      /// markup ID, so they are separate instances on the page.
      /// </summary>
      protected Welririx.Property.AddressControl AddressControl1;
      
      protected Welririx.UI.Web.Controls.AssetControl acAsset;
      
      protected Welririx.UI.Web.Controls.UCCBindOverride uccBindOverride1;
      
      protected Welririx.Property.AddressControl uccWorkOrderAddressControl;
      
      protected Welririx.UI.Web.Controls.UCCBindOverride uccBindOverride2;
      
      protected Welririx.UI.Web.Controls.EditBox EditBox1;
      
      protected Welririx.UI.Web.Controls.EditBox ebProblem;
      
      protected Welririx.UI.Web.Controls.EditBox ebAuthorization;
      
      protected Welririx.UI.Web.Controls.EditBox EditBox2;
      
      protected Welririx.UI.Web.Controls.Button button3;
      
      protected Welririx.UI.Web.Controls.EditBox ebMilestoneDesc;
      
      protected Welririx.UI.Web.Controls.EditBox ebMilestone;
      
      protected Welririx.UI.Web.Controls.EditBox ebRequestNumber;
      
      protected Welririx.UI.Web.Controls.EditBox ebScheduledFinish;
      
      protected Welririx.UI.Web.Controls.EditBox ebResp;
      
      protected Welririx.UI.Web.Controls.EditBox ebProductionUOM;
      
      protected Welririx.UI.Web.Controls.EditBox ebPlannedQty;
      
      protected Welririx.UI.Web.Controls.Button button4;
      
      protected Welririx.UI.Web.Controls.EditBox ebRefNum;
      
      protected Welririx.UI.Web.Controls.EditBox ebPlanKey;
      
      protected Welririx.UI.Web.Controls.EditBox ebBudgetNumber;
      
      protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
      
      private void Page_Load(object sender, System.EventArgs e) {
         // This looks up the string keyed "CreateWorkOrder", passing CreateWorkOrderApplet's type
         // with it. The pages in this folder that make the same call all show this one header, so
         // a change to that string reaches each of them.
         this.HeaderTitle = ServerApplication.Strings.LoadLocalString("CreateWorkOrder", typeof(CreateWorkOrderApplet));
      }
      
      protected override void OnInit(System.EventArgs e) {
         // InitializeComponent runs first so that Page_Load is subscribed before the base page's
         // init work.
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.Load += new System.EventHandler(this.Page_Load);
      }
   }
}
