/*
 * Drives the catalog, kit part and asset, and area location lookups through the shared runner, and
 * checks the printed output and table rows against the seed. Each test chains commands so that
 * later ones act on the views that earlier ones left open. The part and stock area popups hand
 * their picks back into the lookups' search boxes.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Welririx.Inventory.PartCatalogApplet.Tests
{
	/// <summary>
	/// The part catalog, kit part and asset, and stock area and location lookups.
	/// </summary>
	public class LookupTests : RunnerTest
	{
		/// <summary>
		/// Ends in a space so that the mode, Kit or Assets, follows it.
		/// </summary>
		private const string KIT_LOOKUP = "open Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet ";

		[Fact]
		public void CatalogLookupFindsPartsAndDeletesThoseWithoutStock()
		{
			string found = Run("open Welririx.Inventory.PartCatalogApplet.CatalogLookupApplet", "show");
			// Six of the seven seeded parts; OLD-1 is marked deleted.
			Assert.Contains("gdPartCatalogLookup: 6 rows", found);
			Assert.DoesNotContain("OLD-1", found);
			Assert.Matches(@"gdPartCatalogLookup: 1 rows\s+1: PartKey=2 PartNumber=NUT-1", Run("set ebPartDescription NUT", "click PerformSearch", "show"));

			string none = Run("set ebPartDescription", "click PerformSearch", "click OnPartDelete");
			Assert.Contains("message: You must select an item to continue.", none);
			Assert.DoesNotContain("PartDeleteConfirm", none);

			// Rows 1 and 2 are BOLT-1 and NUT-1, and the delete waits on a confirmation page.
			Assert.EndsWith("modal PartDeleteConfirm.aspx" + System.Environment.NewLine, Run("select gdPartCatalogLookup 1 2", "click OnPartDelete"));
			Run("click OnDeleteConfirmCancel", "select gdPartCatalogLookup 1 2", "click OnPartDelete");
			Assert.Equal(0L, Value("SELECT ISDELETED FROM PRTCAT WHERE PRTKEY = 2"));
			// NUT-1 is deleted, while BOLT-1 stays: its seeded stock record holds 5 on hand.
			Assert.Contains("message: These parts have stock and were not deleted: 'BOLT-1'", Run("click OnDeleteConfirmOK"));
			Assert.Equal(1L, Value("SELECT ISDELETED FROM PRTCAT WHERE PRTKEY = 2"));
			Assert.Equal(0L, Value("SELECT ISDELETED FROM PRTCAT WHERE PRTKEY = 1"));
			Assert.DoesNotContain("NUT-1", Run("show"));
		}

		[Fact]
		public void PartAndAssetLookupsSearchAndHandTheirPicksBack()
		{
			string parts = Run(KIT_LOOKUP + "Kit", "show");
			Assert.Contains("1: PartKey=1 PartNumber=BOLT-1 PartClassification.Code=HW Description=Hex bolt QUANTITY=1", parts);
			Assert.DoesNotContain("OLD-1", parts);
			Assert.Contains("SearchEdit_ebPartNumber = WASH-1", Run("click OpenPartPopup", "set ebFind WASH", "click Search", "select gdPopup 1", "click Select", "show"));

			Assert.Contains("validation GroupBox1: Enter search criteria.", Run(KIT_LOOKUP + "Assets", "click PerformSearch"));
			Assert.Contains("message: Select a record from the grid.", Run("click OpenQtyDescription"));
			// T-0 is also of type 10 but carries a past expiry date, and is not expected.
			string vehicles = Run("set acAssocAsset_ddl 10", "click PerformSearch", "show");
			Assert.Matches(@"gAssetPopup: 1 rows\s+1: AssetKey=1 UnitID=T-1", vehicles);

			string file = Path.GetTempFileName();
			Run("click LoadAssetUnitType", "html " + file);
			Assert.Contains("<input id=\"SearchEdit_ebUnitType\" type=\"text\" data-method", File.ReadAllText(file));
			// With type 10 still chosen, the unit types come from SystemSearchGrid, and row 2 is
			// expected to be VAN.
			Assert.Contains("SearchEdit_ebUnitType = VAN", Run("click OnAssetTypeSelect", "select SystemSearchGrid 2", "click SelectRecord", "show"));
			// Type 200 opens the popup instead, which lists its one unit type, STOP.
			Assert.EndsWith("modal Popup.aspx" + System.Environment.NewLine, Run("set acAssocAsset_ddl 200", "click OnAssetTypeSelect"));
			Assert.Contains("SearchEdit_ebUnitType = STOP", Run("select gdPopup 1", "click Select", "show"));
			Assert.Equal("view: (none)" + System.Environment.NewLine, Run("click OnCancelClick"));
		}

		[Fact]
		public void AreaLocationLookupListsNamedLocationsInOrder()
		{
			Database("INSERT INTO STOCKLOCATION (STKAREAKEY, STKLOC, ISDELETED) VALUES (2, 'A-09', 1)");
			// Of the five seeded locations, the two with blank names are left out, as is A-09,
			// which this test inserts as deleted.
			string all = Run("open Welririx.Inventory.PartCatalogApplet.ShowAreaLocationsApplet \"\" \"\"", "show");
			Assert.Matches(@"gdAreaLocationsLookup: 3 rows\s+1: STKLOC/StockLocation=A-01 STKAREA/StockArea=MAIN PrimKey=1\s+2: STKLOC/StockLocation=A-02 STKAREA/StockArea=MAIN PrimKey=2\s+3: STKLOC/StockLocation=Y-01 STKAREA/StockArea=YARD PrimKey=3", all);
			Assert.Matches(@"gdAreaLocationsLookup: 1 rows\s+1: STKLOC/StockLocation=A-02", Run("open Welririx.Inventory.PartCatalogApplet.ShowAreaLocationsApplet MAIN \"02\"", "show"));

			// The stock area popup orders by name, so row 2 is YARD; LOT matches only LOT-1.
			string filled = Run("click OpenStockAreaPopup", "select gdPopup 2", "click Select", "click OpenPartPopup", "set ebFind LOT", "click Search", "select gdPopup 1", "click Select", "show");
			Assert.Contains("SearchEdit_ebStockArea = YARD", filled);
			Assert.Contains("SearchEdit_ebPartNumber = LOT-1", filled);
		}

		private static void Database(string sql)
		{
			// Qualified because, inside this class, the simple name Database means this method.
			Welririx.Core.Data.Database.Execute(sql);
		}
	}
}
