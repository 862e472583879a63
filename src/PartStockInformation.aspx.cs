/*
 * Code-behind for a page that only declares server controls for stock location settings: reorder
 * levels and quantities, lead times, costs, units of issue, seasonal demand and audit fields.
 * Page_Load is empty, so this class runs no code of its own when the page loads. The only wiring
 * is in OnInit, which attaches Page_Load to the Load event before handing on to the base page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Inventory.BusinessRules;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Data;
using Welririx.Core.UserActions;
using Welririx.Models;
using INVMODELS = Welririx.Inventory.Models;
using Welririx.Asset.Models;
namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	/// Summary description for PartStockInformation.
	/// </summary>
	public class PartStockInformation : Welririx.UI.Web.Controls.Page
    {
		#region Private Controls
		/// <summary>
		/// ASP.NET binds these protected fields to markup controls by matching ID, so renaming a
		/// field without renaming the control's ID leaves the field null.
		/// </summary>
		protected EditBox ebExtraQty;
		protected EditBox ebExtraLevel;
		protected EditBox ebTo;
		protected EditBox ebFrom;
		protected GroupBox gbSeasonalDemand;		
		protected EditBox ebEstYearlyUsage;
		protected EditBox ebCarryingCost;
		protected EditBox ebMaxOnHandQty;
		protected EditBox ebReorderQuantity;
		protected EditBox ebReorderLevel;
		protected EditBox ebReorderLevelConfidenceFactor;
		protected EditBox ebNormalPOLeadTime;
		protected EditBox ebNormalBidPeriod;
		protected Welririx.UI.Web.Controls.CheckBox  cbAutomaticRequisition;
		protected Welririx.UI.Web.Controls.CheckBox  cbAllowOrdering;
		protected GroupBox	gbAssociated;
		protected EditBox ebLastCount;
		protected EditBox ebCode;
		protected GroupBox gbAudits;
		protected EditBox ebQtyperHeight;
		protected EditBox ebHeightMeasurement;
		protected EditBox	ebQtyperUnitofIssue;
		protected EditBox ebUnitOfIssue;
		protected EditBox ebLedgerCode;
		protected DropDownBox DDBCostingMethod;
		protected EditBox ebAreaAverageCost;
		protected EditBox ebAveragePartCost;
		protected Welririx.UI.Web.Controls.CheckBox cbPrimaryLocation;
		protected GroupBox gbOrderInformation;
		protected NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.Button button4;
		protected EditBox ebStockArea;
		protected EditBox ebLocationName;
		#endregion

		/// <summary>
		/// Does nothing, so any values these controls show are not set by this class.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// The Load handler is attached before base.OnInit runs, so it is already in place when
			// the page's Load event fires later in the lifecycle.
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

	} // End Class: PartStockInformation
} // End Namespace: Welririx.Inventory.PartCatalogApplet
