using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	///		Summary description for Comments.
	/// </summary>
	public abstract class CatalogViewer_Comments : System.Web.UI.UserControl
	{
		/// <summary>
		/// Bound by ID to the HTMLComments control in the markup; its TextChanged event is wired
		/// below.
		/// </summary>
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments;
	 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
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
			this.HTMLComments.TextChanged += new System.EventHandler(this.HTMLComments_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Not wired to any event; only HTMLComments_TextChanged is subscribed.
		/// </summary>
		private void HTMLComments1_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void HTMLComments_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
