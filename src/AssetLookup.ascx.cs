/*
 * Code-behind for a user control, not a page, that combines a gAssetPopup grid, an AssetPopup
 * search layout, an asset control, description and unit type edit boxes, an address container and
 * a navigation bar. Because it derives from UserControl, it has no header title to set; OnInit
 * only subscribes the empty Page_Load.
 */
namespace Welririx.Inventory.PartCatalogApplet {
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    public class AssetLookup : System.Web.UI.UserControl {
        
        protected Welririx.UI.Web.Controls.Grid gAssetPopup;
        
        protected Welririx.UI.Web.Controls.UserControlContainer AddressUCC1;
        
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        
        protected Welririx.UI.Web.Controls.AssetControl acAssocAsset;
        
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        
        protected Welririx.UI.Web.Controls.EditBox ebUnitType;
        
        protected Welririx.UI.Web.Controls.SearchGridLayout AssetPopup;
        
        private void Page_Load(object sender, System.EventArgs e) {
        }
        
        protected override void OnInit(System.EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Only Load is wired here; none of the contained controls have handlers in this class.
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
