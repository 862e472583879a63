/*
 * Code-behind for a page that shows the gdAssets grid, whose gcKey, gcToType, gcUnitID2,
 * gcQuantity and gcUsageDescription columns are held as separate fields, under the common catalog
 * header title. Page_Load is empty, so this class puts no data into the grid.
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
    
    public class AddToCatalogAssetInfo : Welririx.UI.Web.Controls.Page {
        
        protected Welririx.UI.Web.Controls.GridColumn gcToType;
        
        protected Welririx.UI.Web.Controls.GridColumn gcUnitID2;
        
        protected Welririx.UI.Web.Controls.GridColumn gcQuantity;

        /// <summary>
        /// The grid's columns are declared as their own fields so code here can reach each column
        /// directly by name.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdAssets;

        protected Welririx.UI.Web.Controls.GridColumn gcKey;
        
        protected Welririx.UI.Web.Controls.NavigationBar nbAddToCatalog;
        
        protected Welririx.UI.Web.Controls.GridColumn gcUsageDescription;
        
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
