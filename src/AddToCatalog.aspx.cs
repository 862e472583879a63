/*
 * Code-behind for a web page that holds edit boxes for a part number and description, four view
 * check boxes, a navigation bar and four buttons. OnInit runs InitializeComponent, which sets the
 * header title and subscribes the Load and description TextChanged handlers, then hands over to
 * the base class. Both handlers have empty bodies, so the page runs no logic of its own here.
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
    
    public class AddToCatalog : Welririx.UI.Web.Controls.Page {
        
        protected Welririx.UI.Web.Controls.EditBox ebPartDescription;
        
        protected Welririx.UI.Web.Controls.GroupBox gbSelectViews;
        
        protected Welririx.UI.Web.Controls.CheckBox cbSubstituteView;
        
        protected Welririx.UI.Web.Controls.CheckBox cbSubstitutedForView;
        
        protected Welririx.UI.Web.Controls.CheckBox cbAssetsView;
        
        protected Welririx.UI.Web.Controls.CheckBox cbStorageView;
        
        protected Welririx.UI.Web.Controls.NavigationBar nbAddToCatalog;
        
        protected Welririx.UI.Web.Controls.Button button1;
        
        protected Welririx.UI.Web.Controls.Button button2;
        
        protected Welririx.UI.Web.Controls.Button button3;
        
        protected Welririx.UI.Web.Controls.Button button4;
        
        protected Welririx.UI.Web.Controls.EditBox ebPartNumber;
        
        private void Page_Load(object sender, System.EventArgs e) {
        }
        
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the title and handlers are already in
        /// place when the base class initialises and raises Init.
        /// </summary>
        protected override void OnInit(System.EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent() {
            this.ebPartDescription.TextChanged += new System.EventHandler(this.ebPartDescription_TextChanged);
            base.HeaderTitle = "Create Part Catalog";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        
        private void ebPartDescription_TextChanged(object sender, System.EventArgs e) {
        }
    }
}
