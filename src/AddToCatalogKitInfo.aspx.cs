/*
 * Code-behind for a kit-parts page with a gdKitPart grid and its gcKitPartKey and gridColumn1
 * columns, five buttons and a navigation bar. Like the other catalog pages, it only sets the
 * header title and subscribes an empty Page_Load during OnInit. The applet's DeleteAfterIndexTwo
 * keeps the name AddToCatalogKitInfo.aspx in its rebuilt page list only if that name stood after
 * the first entry before the list was cleared.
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
    
    public class AddToCatalogKitInfo : Welririx.UI.Web.Controls.Page {
        
        protected Welririx.UI.Web.Controls.Button button1;
        
        protected Welririx.UI.Web.Controls.Button button2;
        
        protected Welririx.UI.Web.Controls.Button button3;
        
        protected Welririx.UI.Web.Controls.Button button4;
        
        protected Welririx.UI.Web.Controls.Button button5;
        
        protected Welririx.UI.Web.Controls.GridColumn gcKitPartKey;
        
        protected Welririx.UI.Web.Controls.Grid gdKitPart;
        
        protected Welririx.UI.Web.Controls.NavigationBar nbAddToCatalog;

        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        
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
