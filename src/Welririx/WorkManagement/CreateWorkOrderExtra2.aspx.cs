/*
 * Code-behind for a page with an asset grid, a label and an edit box inside group boxes, each
 * filled from the markup by matching ID. A field whose ID is missing from the markup stays null.
 * Load sets the same localized header as the other creation pages.
 */
using Welririx.Core;

namespace Welririx.WorkManagement {
   
   
   /// <summary>
   /// A creation step listing assets; the markup refers to it by this name.
   /// </summary>
   public class CreateWorkOrderExtra2 : Welririx.UI.Web.Controls.Page {
      
      protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
      
      protected Welririx.UI.Web.Controls.Grid gdAsset;
      
      protected Welririx.UI.Web.Controls.Label Label1;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
      
      protected Welririx.UI.Web.Controls.EditBox ebServiceRequest;
      
      private void Page_Load(object sender, System.EventArgs e) {
         this.HeaderTitle = ServerApplication.Strings.LoadLocalString("CreateWorkOrder", typeof(CreateWorkOrderApplet));
      }
      
      protected override void OnInit(System.EventArgs e) {
         // The Load handler is hooked ahead of base.OnInit.
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.Load += new System.EventHandler(this.Page_Load);
      }
   }
}
