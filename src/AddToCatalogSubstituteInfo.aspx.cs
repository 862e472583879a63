/*
 * Code-behind for a page holding a gdSubstitutePart grid and a navigation bar. Its only work
 * happens in OnInit, which sets the shared catalog header title and subscribes the empty Page_Load
 * before base.OnInit runs, so this class does not populate the grid.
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
    
    public class AddToCatalogSubstituteInfo : Welririx.UI.Web.Controls.Page {
        
        protected Welririx.UI.Web.Controls.NavigationBar nbAddToCatalog;
        
        protected Welririx.UI.Web.Controls.Grid gdSubstitutePart;
        
        private void Page_Load(object sender, System.EventArgs e) {
        }
        
        protected override void OnInit(System.EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent() {
            base.HeaderTitle = "Create Part Catalog";
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
