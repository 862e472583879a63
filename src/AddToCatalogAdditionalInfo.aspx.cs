/*
 * Code-behind for a web page that gathers further part details: classification, unit and quantity
 * boxes for weight and stock, hazard, object and ledger codes, shelf life, standard cost, a
 * comments control, and check boxes for critical, lot-tracked, serialized and kit parts. It
 * follows the same OnInit pattern and header title as the other catalog pages. InitializeComponent
 * also subscribes TextChanged on the object code and shelf life boxes, but those handlers, like
 * Page_Load, are empty.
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
    
    public class AddToCatalogAdditionalInfo : Welririx.UI.Web.Controls.Page {
        
        /// <summary>
        /// Protected fields whose names match control IDs in the page markup are filled in by
        /// ASP.NET when the page is built; renaming one without changing the markup leaves that
        /// field null.
        /// </summary>
        protected Welririx.UI.Web.Controls.Button button1;
        
        protected Welririx.UI.Web.Controls.Button button2;
        
        protected Welririx.UI.Web.Controls.EditBox ebPartClassification;
        
        protected Welririx.UI.Web.Controls.EditBox ebPartSubClass;
        
        protected Welririx.UI.Web.Controls.EditBox ebUnitofWeight;
        
        protected Welririx.UI.Web.Controls.EditBox ebQtyperUOW;
        
        protected Welririx.UI.Web.Controls.EditBox ebUnitofStock;
        
        protected Welririx.UI.Web.Controls.EditBox ebQtyperUOS;
        
        protected Welririx.UI.Web.Controls.EditBox ebHazardCode;
        
        protected Welririx.UI.Web.Controls.EditBox ebObjectCode;
        
        protected Welririx.UI.Web.Controls.EditBox ebLedgerCode;
        
        protected Welririx.UI.Web.Controls.CheckBox cbCriticalPart;
        
        protected Welririx.UI.Web.Controls.CheckBox cbLotTrackedPart;
        
        protected Welririx.UI.Web.Controls.EditBox ebShelfLife;
        
        protected Welririx.UI.Web.Controls.CheckBox cbSerializedPart;
        
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments;
        
        protected Welririx.UI.Web.Controls.CheckBox cbKit;
        
        protected Welririx.UI.Web.Controls.GroupBox gbAdditionalInfo;
        
        protected Welririx.UI.Web.Controls.GroupBox gbComments;
        
        protected Welririx.UI.Web.Controls.Button btnInfoPrevious;
        
        protected Welririx.UI.Web.Controls.Button btnInfoNext;
        
        protected Welririx.UI.Web.Controls.Button btnSaveCatalog;
        
        protected Welririx.UI.Web.Controls.Button button7;
        
        protected Welririx.UI.Web.Controls.Button btnClose;
        
        protected Welririx.UI.Web.Controls.NavigationBar nbAddToCatalog;
        
        protected Welririx.UI.Web.Controls.EditBox ebStandardCost;
        
        protected Welririx.UI.Web.Controls.Button button3;
        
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
        /// Sets the shared header title and subscribes the two TextChanged handlers and Page_Load;
        /// removing a subscription here stops that handler from running for this page.
        /// </summary>
        private void InitializeComponent() {
            this.ebObjectCode.TextChanged += new System.EventHandler(this.ebObjectCode_TextChanged);
            this.ebShelfLife.TextChanged += new System.EventHandler(this.ebShelfLife_TextChanged);
            base.HeaderTitle = "Create Part Catalog";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        
        private void ebObjectCode_TextChanged(object sender, System.EventArgs e) {
        }
        
        private void ebShelfLife_TextChanged(object sender, System.EventArgs e) {
        }
    }
}
