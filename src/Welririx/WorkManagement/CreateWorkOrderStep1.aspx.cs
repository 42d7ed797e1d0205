/*
 * Code-behind for a page holding a tree, a splitter, two group boxes, a user control container,
 * buttons including a search button, and menu commands. ASP.NET matches the protected fields to
 * markup controls by ID, and a field with no matching control stays null. Load sets the localized
 * "CreateWorkOrder" header shared with the other creation pages.
 */
using Welririx.Core;

namespace Welririx.WorkManagement {
   
   
   public class CreateWorkOrderStep1 : Welririx.UI.Web.Controls.Page {
      
      protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
      
      protected Welririx.UI.Web.Controls.Button button1;
      
      protected Welririx.UI.Web.Controls.Button button2;
      
      protected Welririx.UI.Web.Controls.Tree Tree1;
      
      protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
      
      protected Welririx.UI.Web.Controls.Button button3;
      
      protected Welririx.UI.Web.Controls.Button btnSearch;
      
      protected Welririx.UI.Web.Controls.Splitter Splitter1;
      
      protected Welririx.UI.Web.Controls.GroupBox gbTree;
      
      protected Welririx.UI.Web.Controls.GroupBox gbInfoPanel;
      
      protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
      
      private void Page_Load(object sender, System.EventArgs e) {
         this.HeaderTitle = ServerApplication.Strings.LoadLocalString("CreateWorkOrder", typeof(CreateWorkOrderApplet));
      }
      
      protected override void OnInit(System.EventArgs e) {
         // Page_Load is hooked here, ahead of base.OnInit, so it fires when the Load stage
         // arrives.
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.Load += new System.EventHandler(this.Page_Load);
      }
   }
}
