/*
 * Backs a user control whose markup declares grid columns and a container. ASP.NET fills each
 * protected field from the markup control with the same ID. A field whose ID has no matching
 * control stays null. The only run-time logic is OnInit attaching Page_Load to the Load event.
 */
namespace Welririx.WorkManagement {
   
   
   /// <summary>
   /// Abstract works because ASP.NET compiles a concrete subclass from the markup. The markup's
   /// Inherits attribute must therefore name Costs, not the file name.
   /// </summary>
   public abstract class Costs : System.Web.UI.UserControl {
      
      protected Welririx.UI.Web.Controls.GridColumn gcCostType;
      
      protected Welririx.UI.Web.Controls.GridColumn gcActivity;
      
      protected Welririx.UI.Web.Controls.GridColumn gcTask;
      
      protected Welririx.UI.Web.Controls.GridColumn gcChargeTS;
      
      protected Welririx.UI.Web.Controls.GridColumn gcType;
      
      protected Welririx.UI.Web.Controls.GridColumn gcItem;
      
      protected Welririx.UI.Web.Controls.GridColumn gcDescription;
      
      protected Welririx.UI.Web.Controls.GridColumn gcQuantity;
      
      protected Welririx.UI.Web.Controls.GridColumn gcCost;
      
      protected Welririx.UI.Web.Controls.UserControlContainer uccCostsGrid;
      
      protected Welririx.UI.Web.Controls.GridColumn gcComments;
      
      private void Page_Load(object sender, System.EventArgs e) {
      }
      
      protected override void OnInit(System.EventArgs e) {
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.Load += new System.EventHandler(this.Page_Load);
      }
   }
}
