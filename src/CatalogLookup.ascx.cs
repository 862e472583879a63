using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Search;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	///		Summary description for PartCatalog.
	/// </summary>
	public abstract class CatalogLookup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Protected fields are matched by ID to the controls declared in CatalogLookup.ascx;
		/// renaming one without the markup leaves it null at runtime.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdPartCatalogLookup;
		protected EditBox ebPartNumber;
		protected EditBox ebPartDescription;
		protected EditBox ebPartClassification;
		protected EditBox ebPartSubClass;
		protected EditBox ebHazardCode;
		protected NavigationBar nbSearchPartCatalog;
		protected SearchGridLayout SearchGridLayout1;
		protected EditBox ebObjectCode;
		protected EditBox ebLedgerCode;
		protected GridColumn gcStocked;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// control's init events fire.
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Empty handlers; nothing in this file wires them to the edit boxes.
		/// </summary>
		private void ebPartNumber_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void ebPartDescription_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
