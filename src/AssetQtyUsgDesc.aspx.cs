/*
 * Code-behind for a page with quantity and usage description edit boxes, a gbQtyUsageInfo group
 * box, three buttons and a navigation bar. Unlike the AddToCatalog pages, its InitializeComponent
 * leaves HeaderTitle unset and only subscribes the empty Page_Load.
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
    
    public class AssetQtyUsgDesc : Welririx.UI.Web.Controls.Page {
        
        protected Welririx.UI.Web.Controls.EditBox ebUsageDescription;
        
        protected Welririx.UI.Web.Controls.GroupBox gbQtyUsageInfo;
        
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        
        protected Welririx.UI.Web.Controls.Button button1;
        
        protected Welririx.UI.Web.Controls.Button button2;
        
        protected Welririx.UI.Web.Controls.Button button3;
        
        protected Welririx.UI.Web.Controls.EditBox ebQuantity;
        
        private void Page_Load(object sender, System.EventArgs e) {
        }
        
        /// <summary>
        /// Subscribing in OnInit puts the Load handler in place before the page lifecycle raises
        /// Load.
        /// </summary>
        protected override void OnInit(System.EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
