/*
 * Code-behind for the part information tab, holding references to its edit boxes and check boxes
 * for classification, units, codes, flags, lead time, shelf life and cost. OnInit wires a Load
 * handler and TextChanged handlers for three edit boxes, and all of these handlers have empty
 * bodies, so the control adds no behavior beyond what its markup and base class supply.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	///		Summary description for UserControl.
	/// </summary>
	public abstract class CatalogViewer_Information : System.Web.UI.UserControl
	{
		
		/// <summary>
		/// ASP.NET binds each protected field to the markup control whose ID matches its name, so
		/// renaming a field requires the same change in the .ascx markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPartClassification;
		protected Welririx.UI.Web.Controls.EditBox ebUnitofWeight;
		protected Welririx.UI.Web.Controls.EditBox ebQtyperUOW;
		protected Welririx.UI.Web.Controls.EditBox ebUnitofStock;
		protected Welririx.UI.Web.Controls.EditBox ebQtyperUOS;
		protected Welririx.UI.Web.Controls.EditBox ebHazardCode;
		protected Welririx.UI.Web.Controls.EditBox ebLedgerCode;
		protected Welririx.UI.Web.Controls.EditBox ebObjectCode;
		protected Welririx.UI.Web.Controls.CheckBox cbLotTrackedPart;
		protected Welririx.UI.Web.Controls.CheckBox cbCriticalPart;
		protected Welririx.UI.Web.Controls.CheckBox cbSerializedPart;
		protected Welririx.UI.Web.Controls.EditBox ebLeadTime;
		protected Welririx.UI.Web.Controls.EditBox ebShelfLife;
		protected Welririx.UI.Web.Controls.EditBox ebLastPurchased;
		protected Welririx.UI.Web.Controls.CheckBox cbIsStocked;
		protected Welririx.UI.Web.Controls.CheckBox cbIsKit;
		protected Welririx.UI.Web.Controls.EditBox ebStandardCost;
		protected Welririx.UI.Web.Controls.EditBox ebPartSubClass;
	 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and TextChanged handlers are
		/// attached before the base initialization proceeds.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ebPartClassification.TextChanged += new System.EventHandler(this.ebPartClassification_TextChanged);
			this.ebQtyperUOW.TextChanged += new System.EventHandler(this.ebQtyperUOW_TextChanged);
			this.ebShelfLife.TextChanged += new System.EventHandler(this.ebShelfLife_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// The handler bodies are empty, so edits to these boxes trigger no server-side work here.
		/// </summary>
		private void ebPartClassification_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void ebQtyperUOW_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void ebShelfLife_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
