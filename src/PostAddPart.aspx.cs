using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	/// Summary description for PostAddPart.
	/// </summary>
	public class PostAddPart : Welririx.UI.Web.Controls.Page
	{
		#region Private Controls

		protected Welririx.UI.Web.Controls.GroupBox gbPartSummary;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.Label lbPartNumber;
		protected Welririx.UI.Web.Controls.Label lbMessage;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate2;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate3;
		protected Welririx.UI.Web.Controls.GroupBox gbPostAddMessage;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			// retrieve query string value

			lbMessage.Text = HttpUtility.HtmlEncode(Request.QueryString["Msg"]);
		}


		#region Web Form Designer generated code
		/// <summary>
		/// Hooks Page_Load before the base init runs, so the message is set on every request.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

	} // End Class: PostAddPart 
} // End Namespace: Welririx.Inventory.PartCatalogApplet
