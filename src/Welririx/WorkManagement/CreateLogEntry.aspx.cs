/*
 * Code-behind for a page with a tab pane, tab pages, edit boxes, buttons and menu commands,
 * derived from InfoViewerPage rather than Page. Its only logic sets HeaderTitle to a fixed literal
 * and wires Page_Load to Load.
 */
using Welririx.Core;

namespace Welririx.WorkManagement {
   public class CreateLogEntry : Welririx.UI.Web.Controls.InfoViewerPage {
      
      
      protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
      
      protected Welririx.UI.Web.Controls.Button button1;
      
      protected Welririx.UI.Web.Controls.Button button2;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityGroup;
      
      protected Welririx.UI.Web.Controls.MenuCommand mcAddActivityType;
      
      protected Welririx.UI.Web.Controls.TabPage tpgCosts_Labor;
      
      protected Welririx.UI.Web.Controls.TabPage tpgCosts_Contractor;
      
      protected Welririx.UI.Web.Controls.TabPage tpgCosts_ExtraItem;
      
      protected Welririx.UI.Web.Controls.TabPage tpgCosts_Tool;
      
      protected Welririx.UI.Web.Controls.GroupBox gbCreateTaskDefinition;
      
      protected Welririx.UI.Web.Controls.TabPane tpnLogInfo;
      
      protected Welririx.UI.Web.Controls.EditBox ebToDate;
      
      protected Welririx.UI.Web.Controls.EditBox ebLogTypeCode;
      
      protected Welririx.UI.Web.Controls.EditBox ebFromDate;
      
      protected Welririx.UI.Web.Controls.EditBox ebLoggedBy;
      
      protected Welririx.UI.Web.Controls.MenuCommand menuCommand1;
      
      private void Page_Load(object sender, System.EventArgs e) {
         this.HeaderTitle = "Log Entry";
      }

      protected override void OnInit(System.EventArgs e) {
         this.InitializeComponent();
         base.OnInit(e);
      }
      
      private void InitializeComponent() {
         this.HeaderTitle = "Log Entry";
         this.Load += new System.EventHandler(this.Page_Load); }
   } }
