/*
 * User control code-behind declaring one asset control field; Page_Load does nothing.
 */
namespace WorkManagementApplet {
    using System;

    public class WOAssetControl : System.Web.UI.UserControl {
        protected Welririx.UI.Web.Controls.AssetControl acAsset;

        protected void Page_Load(object sender, System.EventArgs e) {
        }
    }
}
