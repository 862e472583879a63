using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	///		Summary description for PartInfo.
	/// </summary>
	public class CatalogViewer : Welririx.UI.Web.Controls.InfoViewerPage
	{
		/// <summary>
		/// Fields bind by control ID to the viewer markup, so names must match the .ascx
		/// declarations.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPartDescription;

		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.TabPane tpPCInfoViewer;
		protected NavigationBar nbCatalogViewer;
		protected Welririx.UI.Web.Controls.EditBox ebPartNumber;
		/// <summary>
		/// Tab pages are referenced only as declared fields; their content comes from the markup.
		/// </summary>
		protected TabPage tabPage3;
		protected TabPage tabPage4;
		protected TabPage tabPage5;
		protected TabPage tabPage6;
		protected TabPage tabPage7;
		protected TabPage tabPage8;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Handlers are attached in InitializeComponent before base.OnInit runs.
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

		private void ebPartDescription_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
