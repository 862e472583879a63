/*
 * Code-behind for a storage page whose gdStorage grid has a gcStockInformationKey column, shown
 * under an nbPartStorage navigation bar. OnInit sets the shared header title and subscribes
 * Page_Load before calling the base class. Page_Load is empty, so the grid gets no data from this
 * class.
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
    
    public class AddToCatalogStorageInfo : Welririx.UI.Web.Controls.Page {
        
        protected Welririx.UI.Web.Controls.GridColumn gcStockInformationKey;
        
        protected Welririx.UI.Web.Controls.NavigationBar nbPartStorage;
        
        protected Welririx.UI.Web.Controls.Grid gdStorage;
        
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
