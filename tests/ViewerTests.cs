/*
 * Exercises the part viewer through the runner: loading a part and its tabs, saving fields, the
 * kit, substitute and asset grids, stock records and the lots pages. Each result is checked
 * against printed output and the seeded tables. Most tests open the viewer on a part key and chain
 * commands on the open views. The last test instead builds the viewer directly and calls its grid
 * loaders by reflection.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Inventory.PartCatalogApplet.Tests
{
	/// <summary>
	/// The part viewer (CatalogInfoViewerApplet) and the lots and serials applet.
	/// </summary>
	public class ViewerTests : RunnerTest
	{
		/// <summary>
		/// Fills tabPage7 with the stock information control; without it the viewer shows no
		/// gdStorage grid.
		/// </summary>
		private const string STOCK_TAB = "click FillTab tabPage7 \"0\" /CatalogViewer_StockInformation.ascx";

		[Fact]
		public void OpeningAPartLoadsItsComponentsAndOnlyItsOpenReserves()
		{
			// KIT-1, key 5, with its stock and reserves tabs filled.
			string shown = Run(VIEWER + "5", STOCK_TAB, "click FillTab tabReserves \"0\" /CatalogViewer_Reserves.ascx", "show");

			Assert.Contains("ebPartNumber = KIT-1", shown);
			// These rows come from the seed: KITPART (5, 2, 2), PRTSUB (5, 3) as a substitute,
			// PRTSUB (1, 5) as the part KIT-1 stands in for, and ASSOCPART to T-1.
			Assert.Contains("1: gcKitPartKey=2 gcKitPartNumber=NUT-1 gcKitDescription=Hex nut gcKitQuantity=2", shown);
			Assert.Contains("1: gcSubPartKey=3 gcSubPartNumber=WASH-1", shown);
			Assert.Contains("1: gcForPartKey=1 gcForPartNumber=BOLT-1", shown);
			Assert.Contains("1: gcKey=1 gcToType=Vehicle gcUnitID2=T-1 gcQuantity=1 gcUsageDescription=brakes", shown);
			Assert.Contains("gdStorage: 1 rows", shown);
			// Stock record 2 is KIT-1's only one, in YARD at location 5, Y-01.
			Assert.Contains("1: gcStockInformationKey=2 gcStockArea=YARD gcLocation=Y-01", shown);
			// Of KIT-1's reserves 10, 11 and 12, number 11 has all 3 of its quantity issued and is
			// not listed. \S* lets the quantities print with trailing digits such as decimals.
			Assert.Matches(@"gdReserves: 2 rows\s+1: HISTKEY=10 RESRVEMP=E2 TRNQTY=4\S* QTYISS=0\S* QTYRET=0\S*\s+2: HISTKEY=12 RESRVEMP=E2", shown);
			// The lot quantity (5) of BOLT-1's stock record keeps its kit flag as it is.
			Assert.Contains("message: The kit cannot be changed while the part has stock.", Run(VIEWER + "1", "set cbIsKit true", "click OnKitChange"));
			Assert.Contains("cbIsKit = False", Run("show"));
		}

		[Fact]
		public void TabsLoadTheirViewsAndNextShowsAnotherPart()
		{
			string shown = Run(VIEWER + "5", "show");
			Assert.Contains("ebPartClassification = KT", shown);
			Assert.Contains("HTMLComments = Keep dry", shown);
			Assert.DoesNotContain("gdStorage", shown);
			Assert.DoesNotContain("gdReserves", shown);

			// Moves on to part 1, BOLT-1, whose kit part is WASH-1 and whose substitute is KIT-1.
			shown = Run("click InfoNextButtonClicked 1 false", "show");
			Assert.Contains("ebPartNumber = BOLT-1", shown);
			Assert.Contains("1: gcKitPartKey=3 gcKitPartNumber=WASH-1", shown);
			Assert.Contains("1: gcSubPartKey=5 gcSubPartNumber=KIT-1", shown);

			string file = Path.GetTempFileName();
			// An argument of "1" puts the attachments group box on the page.
			Run("click SwapAttachmentsRule \"1\"", "html " + file);
			Assert.Contains("id=\"gbAttachments\"", File.ReadAllText(file));
		}

		[Fact]
		public void UpdateSavesFieldsButNotANumberAnotherPartHas()
		{
			Assert.Contains("command: UpdateRecordSuccess", Run(VIEWER + "2", "set ebPartDescription Nut, hex", "click UpdateCatalog"));
			Assert.Equal("Nut, hex", Value("SELECT DESCR FROM PRTCAT WHERE PRTKEY = 2"));

			// Differs from BOLT-1 only in case, yet it is refused; the screen and the row keep
			// NUT-1.
			Assert.Contains("warning: A part with this part number already exists.", Run("set ebPartNumber bolt-1", "click UpdateCatalog"));
			Assert.Contains("ebPartNumber = NUT-1", Run("show"));
			Assert.Equal("NUT-1", Value("SELECT PRTNUM FROM PRTCAT WHERE PRTKEY = 2"));

			// The part's own number in another case is accepted and stored as typed.
			Assert.Contains("command: UpdateRecordSuccess", Run("set ebPartNumber nut-1", "click UpdateCatalog"));
			Assert.Equal("nut-1", Value("SELECT PRTNUM FROM PRTCAT WHERE PRTKEY = 2"));
		}

		[Fact]
		public void KitRulesGuardTheKitAndKitPartsAreSavedAtOnce()
		{
			// BOLT-1 has 5 on hand, and its kit grid refuses both edits and deletes.
			Assert.Contains("The kit cannot be changed while the part has stock.", Run(VIEWER + "1", "edit gdKitPart 1 gcKitQuantity 9"));
			Assert.Contains("The kit cannot be changed while the part has stock.", Run("delete gdKitPart 1"));
			Assert.Equal(1.0, Number("SELECT QUANTITY FROM KITPART WHERE PRTKEY = 1"));

			// KIT-1 still has kit part NUT-1, so it must stay a kit.
			Assert.Contains("message: Remove all kit parts before the part is no longer a kit.", Run(VIEWER + "5", "set cbIsKit false", "click OnKitChange"));
			Assert.Contains("cbIsKit = True", Run("show"));
			Assert.Contains("message: Check Kit before adding kit parts.", Run("set cbIsKit false", "click OpenKitPartLookupWin"));

			// The picks are written when selected, with no separate save; KIT-1 goes from one kit
			// part to two.
			Run("set cbIsKit true", "click OpenKitPartLookupWin", "select gdKitPartResults 2 3", "click SelectRecord");
			Assert.Equal(2L, Value("SELECT COUNT(*) FROM KITPART WHERE PRTKEY = 5"));
			// Edit and delete also reach the table at once: quantity 6 on NUT-1, then one row
			// left.
			Run("edit gdKitPart 1 gcKitQuantity 6", "delete gdKitPart 2");
			Assert.Equal(6.0, Number("SELECT QUANTITY FROM KITPART WHERE PRTKEY = 5 AND KITPRTKEY = 2"));
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM KITPART WHERE PRTKEY = 5"));

			// One failed row update rolls back the others edited with it.
			Run("click OpenKitPartLookupWin", "select gdKitPartResults 1", "click SelectRecord");
			// Removes the row behind grid row 2 so that its update fails.
			Database.Execute("DELETE FROM KITPART WHERE PRTKEY = 5 AND KITPRTKEY = 2");
			Assert.Contains("result: Error 2018", Run("edit gdKitPart 1 gcKitQuantity 4", "edit gdKitPart 2 gcKitQuantity 5"));
			// Row 1, BOLT-1, was edited to 4 but keeps its quantity of 1.
			Assert.Equal(1.0, Number("SELECT QUANTITY FROM KITPART WHERE PRTKEY = 5 AND KITPRTKEY = 1"));
		}

		[Fact]
		public void SubstitutesAndAssetsAreSavedAtOnceAndDeleted()
		{
			// Row 3 of the substitute lookup becomes PRTSUB (2, 3); row 1 of the substituted-for
			// lookup becomes PRTSUB (1, 2).
			Run(VIEWER + "2", "click OpenSubstitutePartLookupWin", "select gdPartResults 3", "click SelectRecord",
				"click OpenSubstitutedForPartLookupWin", "select gdPartResults 1", "click SelectRecord");
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM PRTSUB WHERE PRTKEY = 2 AND SUBPRTKEY = 3"));
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM PRTSUB WHERE PRTKEY = 1 AND SUBPRTKEY = 2"));

			// Bench, type 300, has no ASSETTYPEATTR row and an empty unit type moniker; linking
			// B-1 is refused.
			string picked = Run("click OnAssetsAdd", "set acAssocAsset_ddl 300", "click PerformSearch", "select gAssetPopup 1",
				"click OpenQtyDescription", "set ebQuantity 1", "click SaveQtyDescription");
			Assert.Contains("message: One or more of the selected assets were not linked", picked);
			Run("click OnAssetsAdd", "set acAssocAsset_ddl 200", "click PerformSearch", "select gAssetPopup 1",
				"click OpenQtyDescription", "set ebQuantity 2", "set ebUsageDescription posts", "click SaveQtyDescription");
			// The Sign type's S-1, asset key 2, is linked with its quantity and usage text.
			Assert.Equal("posts", Value("SELECT DESCR FROM ASSOCPART WHERE PRTKEY = 2 AND ASSETKEY = 2"));
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM ASSOCPART WHERE PRTKEY = 2"));

			Run("delete gdSubstitutePart 1", "delete gdSubstitutedForPart 1", "delete gdAssets 1");
			// Every row where NUT-1 is either the part or the substitute is gone.
			Assert.Equal(0L, Value("SELECT COUNT(*) FROM PRTSUB WHERE 2 IN (PRTKEY, SUBPRTKEY)"));
			Assert.Equal(0L, Value("SELECT COUNT(*) FROM ASSOCPART WHERE PRTKEY = 2"));
		}

		[Fact]
		public void SavingAStockRecordChecksItThenAddsIt()
		{
			// A new stock record starts on AVG.
			Assert.Contains("DDBCostingMethod = AVG", Run(VIEWER + "5", STOCK_TAB, "click OpenStockInformationWin", "show"));
			Assert.Contains("validation ebLocationName: This stock area requires a stock location.", Run("set ebStockArea MAIN", "click SavePartStockInformation"));
			Assert.Contains("message: Automatic requisition needs a stock area with an administrator.",
				Run("set ebStockArea YARD", "set cbAutomaticRequisition true", "click SavePartStockInformation"));
			// KIT-1's stock record 2 already sits at YARD, Y-01.
			Assert.Contains("validation ebStockArea: The part already has stock information for this stock area and location.",
				Run("set cbAutomaticRequisition false", "set ebLocationName Y-01", "click SavePartStockInformation"));

			// Choosing MAIN for BOLT-1 fills reorder level 4 and ordering on, the values of its
			// MAIN record 1.
			string copied = Run(VIEWER + "1", STOCK_TAB, "click OpenStockInformationWin", "set ebStockArea MAIN", "click OnAreaChanged", "show");
			Assert.Contains("ebReorderLevel = 4", copied);
			Assert.Contains("cbAllowOrdering = True", copied);
			string saved = Run("set ebLocationName A-02", "click SavePartStockInformation", "show");
			// Saving closes the stock page back to the viewer, and the new record gets key 4.
			Assert.StartsWith("view: window CatalogViewer.aspx" + System.Environment.NewLine, saved);
			Assert.Contains("2: gcStockInformationKey=4 gcStockArea=MAIN gcLocation=A-02", saved);
			Assert.Equal(4.0, Number("SELECT REORDLVL FROM STOCKINFO WHERE STKINFOKEY = 4"));
		}

		[Fact]
		public void EditingAStockRecordLocksItsAreaAndDeletingNeedsNoStock()
		{
			string file = Path.GetTempFileName();
			// Record 3 belongs to LOT-1, which the seed flags serial; in edit mode the area box is
			// disabled.
			Run(VIEWER + "6", STOCK_TAB, "click UpdatePartStockInformation 3", "html " + file);
			string html = File.ReadAllText(file);
			Assert.Contains("<input id=\"ebStockArea\" type=\"text\" disabled=\"disabled\"", html);
			Assert.Contains("<span id=\"lblSerialPart\">", html);

			Run(VIEWER + "1", STOCK_TAB, "click UpdatePartStockInformation 1", "set ebReorderLevel 8", "click ClosePartStockInformation");
			// Closing without saving drops the reorder level of 8.
			Assert.Contains("ebReorderLevel = 4", Run("click UpdatePartStockInformation 1", "show"));
			// Record 1 holds 5 on hand, and the row stays undeleted.
			Assert.Contains("message: The stock information cannot be deleted while there is stock at this location.", Run("click ClosePartStockInformation", "delete gdStorage 1"));
			Assert.Equal(0L, Value("SELECT ISDELETED FROM STOCKINFO WHERE STKINFOKEY = 1"));

			// Record 2 holds 0 on hand and is marked deleted rather than removed.
			Assert.Contains("gdStorage: 0 rows", Run(VIEWER + "5", STOCK_TAB, "delete gdStorage 1", "show"));
			Assert.Equal(1L, Value("SELECT ISDELETED FROM STOCKINFO WHERE STKINFOKEY = 2"));
		}

		[Fact]
		public void LotsAndSerialsOpenThePageThePartsFlagsChoose()
		{
			// LOT-1 is flagged lot and serial, and opens PartLotSerial.aspx with lots L7 and L8.
			string shown = Run(VIEWER + "6", STOCK_TAB, "click UpdatePartStockInformation 3", "click OnOpenSerialAndLot", "show");
			Assert.Contains("> modal PartLotSerial.aspx", shown);
			Assert.Matches(@"gdLots: 2 rows\s+1: PRTLOTKEY=2 LOTNUM=L7 SERIALNUM=S100\s+2: PRTLOTKEY=3 LOTNUM=L8", shown);

			// BOLT-1 has neither flag set, and opens PartLot.aspx with its lot L1.
			shown = Run(VIEWER + "1", STOCK_TAB, "click UpdatePartStockInformation 1", "click OnOpenSerialAndLot", "show");
			Assert.Contains("> modal PartLot.aspx", shown);
			Assert.Contains("1: PRTLOTKEY=1 LOTNUM=L1", shown);

			// An unsaved record opens nothing; the stock page stays on top.
			string unsaved = Run(VIEWER + "6", STOCK_TAB, "click OpenStockInformationWin", "set ebStockArea YARD", "click OnOpenSerialAndLot");
			Assert.Equal("view: window CatalogViewer.aspx > modal PartStockInformation.aspx" + Environment.NewLine, unsaved);
			Assert.Equal("view: window CatalogViewer.aspx" + Environment.NewLine, Run("click ClosePartStockInformation"));
		}

		/// <summary>
		/// Begins behind the licence checks: the grid loaders run on the components that a licensed
		/// user's viewer has.
		/// </summary>
		[Fact]
		public void LicensedGridsHoldOnlyThePartsOpenRequisitionsOrdersAndWorkOrders()
		{
			// Seeds the materials and work management tables whose rows the three loaders are
			// expected to list.
			Database.Execute(@"
INSERT INTO INVENTORY_MATERIALSMANAGEMENT.PURCHASEORDER (REFNUM) VALUES ('PO-1'), ('PO-2');
INSERT INTO INVENTORY_MATERIALSMANAGEMENT.POLINEITEM (POKEY, PARTCAT, QTYORDERED, QTYRECEIVED) VALUES (1, 5, 10, 2), (2, 5, 10, 10), (2, 5, 5, NULL), (1, 1, 5, 0), (2, 5, 4, NULL);
INSERT INTO INVENTORY_MATERIALSMANAGEMENT.PODELIVERY (POLINEITEMKEY, DELIVERYSTATUS) VALUES (3, 'C'), (1, 'O'), (NULL, 'O'), (NULL, 'O'), (NULL, 'O');
INSERT INTO INVENTORY_MATERIALSMANAGEMENT.REQUISITION (REQNUM, REQSTATUS) VALUES ('R1', 'O'), ('R2', 'C');
INSERT INTO INVENTORY_MATERIALSMANAGEMENT.LINEITEMSINGLE (REQKEY, PRTKEY) VALUES (1, 5), (2, 5), (1, 1), (1, 5);
INSERT INTO INVENTORY_MATERIALSMANAGEMENT.POREQUEST (LINEITEMSINGLEKEY, PODELIVERYKEY) VALUES (1, 1), (1, 2), (2, 3), (3, 4), (4, 5);
INSERT INTO WORKMANAGEMENT.HISTORY (WONUM) VALUES ('WO-1'), ('WO-2'), ('WO-3');
INSERT INTO WORKMANAGEMENT.COSTPART (HISTKEY, PRTKEY) VALUES (3, 5), (1, 5), (1, 5), (2, 1);");
			// Built directly, not through the runner; CompList holds the part with key 5 and the
			// three collections under the ids that Keys reads.
			CatalogInfoViewerApplet applet = new CatalogInfoViewerApplet();
			applet.CompList.Add(new PartCatalog { PartKey = 5 }, "PartCatalog");
			applet.CompList.Add("Welririx.Inventory.MaterialsManagement.PurchaseOrderLineItemCollection", "PurchaseOrders");
			applet.CompList.Add("Welririx.Inventory.MaterialsManagement.PurchaseOrderRequestCollection", "Requisitions");
			applet.CompList.Add("Welririx.WorkManagement.WorkOrderCollection", "WorkOrders");
			foreach (string loader in new[] { "LoadPurchaseOrdersGrid", "LoadRequisitionsGrid", "LoadWorkOrdersGrid" })
			{
				// The loaders are non-public instance methods, so reflection calls them; each must
				// succeed.
				Assert.True(((Welririx.Core.Result)typeof(CatalogInfoViewerApplet).GetMethod(loader, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(applet, null)).IsSuccess);
			}

			Assert.Equal(new object[] { 5L, 1L }, Keys(applet, "PurchaseOrders", "POLINEITEMKEY"));
			// Request 3 sits on closed R2 and request 4 is for part 1; neither is listed.
			Assert.Equal(new object[] { 5L, 1L }, Keys(applet, "Requisitions", "POREQUESTKEY"));
			Assert.Equal(new object[] { 5L, 5L }, Keys(applet, "Requisitions", "PRTKEY"));
			// One row per work order: WO-1's two cost rows give one key, and WO-2 holds only part
			// 1.
			Assert.Equal(new object[] { 1L, 3L }, Keys(applet, "WorkOrders", "HISTKEY"));
		}

		private static object[] Keys(CatalogInfoViewerApplet applet, string id, string column)
		{
			// Reads the column from each component of the collection, keeping its order.
			return ((IEnumerable)applet.CompList.GetByID(id)).Cast<Component>().Select(c => c[column]).ToArray();
		}
	}
}
