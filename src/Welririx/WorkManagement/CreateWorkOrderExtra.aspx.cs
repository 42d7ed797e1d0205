/*
 * Code-behind for a page with a search grid, a label and edit boxes inside group boxes. ASP.NET
 * fills each protected field from the markup control with the same ID. At Load the header title
 * becomes the localized "CreateWorkOrder" string, the same text the other creation pages show.
 */
using Welririx.Core;

namespace Welririx.WorkManagement {
   
   
   /// <summary>
   /// A creation step with a search grid; the markup's Inherits attribute must name this class.
   /// </summary>
   public class CreateWorkOrderExtra : Welririx.UI.Web.Controls.Page {
      
      protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
      
      protected Welririx.UI.Web.Controls.Grid gdWorkOrderSearchGrid;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
      
      protected Welririx.UI.Web.Controls.EditBox ebActivity;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
      
      protected Welririx.UI.Web.Controls.Label Label1;
      
      protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
      
      protected Welririx.UI.Web.Controls.EditBox ebServiceRequest;
      
      private void Page_Load(object sender, System.EventArgs e) {
         this.HeaderTitle = ServerApplication.Strings.LoadLocalString("CreateWorkOrder", typeof(CreateWorkOrderApplet));
      }
      
      protected override void OnInit(System.EventArgs e) {
         // This subscribes Page_Load before base init runs, so the header is set at the Load
         // stage.
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.Load += new System.EventHandler(this.Page_Load);
      }
   }
}
