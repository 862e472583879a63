using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	///		Summary description for KitPartLookup.
	/// </summary>
	public class KitPartLookup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Fields bind by ID to KitPartLookup.ascx controls; gcKitPartKey and button1 must exist in
		/// that markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.EditBox ebPartNumber;
		protected Welririx.UI.Web.Controls.EditBox ebPartDescription;
		protected Welririx.UI.Web.Controls.EditBox ebPartClassification;
		protected Welririx.UI.Web.Controls.GridColumn gcKitPartKey;
		protected Welririx.UI.Web.Controls.NavigationBar nbKitPartLookup;
		protected Welririx.UI.Web.Controls.Button button1;
    protected Welririx.UI.Web.Controls.Grid gdKitPartResults;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Hooks Page_Load before base.OnInit.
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
	}
}
