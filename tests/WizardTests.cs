/*
 * Tests drive the Create Part Catalog wizard by passing text commands to Run and checking the text
 * report it returns, such as "view:", "validation", "message:" and "result:" lines and the grid
 * dumps from "show", as well as the rows left in the database. Html renders the current screen to
 * a temporary file and returns its markup, and StartWith opens the wizard with a new part and
 * chosen views ticked. The steps in a test only hold if each Run call continues the session left
 * by the one before it, so the order of commands within a test matters.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Inventory.PartCatalogApplet.Tests
{
	/// <summary>
	/// The views, and the Create Part Catalog wizard (CatalogApplet).
	/// </summary>
	public class WizardTests : RunnerTest
	{
		/// <summary>
		/// Appends an "html &lt;path&gt;" command after the given commands, so the markup is
		/// written for whatever screen those commands leave, and then returns the file's text.
		/// </summary>
		private static string Html(params string[] commands)
		{
			string file = Path.GetTempFileName();
			Run(commands.Concat(new[] { "html " + file }).ToArray());
			return File.ReadAllText(file);
		}

		/// <summary>
		/// Sets part number NEW-1, turns each space-separated name into a "set name true" command
		/// and then clicks OpenAdditionalInfo; for example "cbSubstituteView cbAssetsView" ticks
		/// both boxes before moving past the first page.
		/// </summary>
		private static string StartWith(string views)
		{
			return Run(new[] { WIZARD, "set ebPartNumber NEW-1" }.Concat(views.Split(' ').Select(v => "set " + v + " true")).Concat(new[] { "click OpenAdditionalInfo" }).ToArray());
		}

		[Fact]
		public void EveryViewRendersTheControlsItsCodeDeclares()
		{
			// The viewer is opened once, and each markup file in the base directory is then shown
			// through it in turn.
			Run(VIEWER.Trim());
			string site = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string view in Directory.GetFiles(site, "*.aspx").Concat(Directory.GetFiles(site, "*.ascx")).Select(Path.GetFileName))
			{
				// A page (.aspx) is opened with SetViewPage, while a control (.ascx) is loaded
				// into tabPage3 with FillTab.
				bool page = view.EndsWith(".aspx");
				string html = Html(page ? "click SetViewPage /" + view : "click FillTab tabPage3 \"0\" /" + view);
				// The same command is run a second time, so the text report can be checked for the
				// "could not be shown" failure in addition to the markup captured above.
				Assert.DoesNotContain("could not be shown", Run(page ? "click SetViewPage /" + view : "click FillTab tabPage3 \"0\" /" + view));
				// The Inherits attribute names the code-behind class; with no match Value is "",
				// code stays null and the view gets no field checks.
				string inherits = Regex.Match(File.ReadAllText(Path.Combine(site, view)), "Inherits=\"([\\w.]+)\"").Groups[1].Value;
				Type code = inherits == "" ? null : typeof(CatalogApplet).Assembly.GetType(inherits);
				// Only instance non-public fields declared on that class itself are checked, and
				// only if their type is in the Welririx.UI.Web.Controls namespace and is not
				// GridColumn.
				foreach (FieldInfo field in code == null ? new FieldInfo[0] : code.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => f.FieldType.Namespace == "Welririx.UI.Web.Controls" && f.FieldType.Name != "GridColumn"))
				{
					// Each such field name must appear as an exact id attribute in the rendered
					// markup.
					Assert.True(html.Contains("id=\"" + field.Name + "\""), view + " lacks " + field.Name);
				}
			}
		}

		[Fact]
		public void WizardPagesGoForwardAndBackAndTheViewsComeBackFromThePreferences()
		{
			Assert.StartsWith("view: CatalogApplet AddToCatalog.aspx", Run(WIZARD));
			Assert.StartsWith("view: CatalogApplet AddToCatalogAdditionalInfo.aspx", StartWith("cbSubstituteView cbAssetsView"));
			// With Kit, Substitute and Assets ticked, the pages follow as Kit, Substitute, Asset,
			// and two steps back from Asset return to Kit.
			Assert.StartsWith("view: CatalogApplet AddToCatalogKitInfo.aspx", Run("set cbKit true", "click OpenNextPage"));
			Assert.StartsWith("view: CatalogApplet AddToCatalogSubstituteInfo.aspx", Run("click GetNextPage"));
			Assert.StartsWith("view: CatalogApplet AddToCatalogAssetInfo.aspx", Run("click GetNextPage"));
			Assert.StartsWith("view: CatalogApplet AddToCatalogKitInfo.aspx", Run("click GetPreviousPage", "click GetPreviousPage"));

			// A fresh wizard shows the boxes ticked in the earlier run as checked, while
			// cbStorageView is absent from the markup.
			string html = Html(WIZARD);
			Assert.Contains("id=\"cbSubstituteView\" type=\"checkbox\" data-method=\"OnSubstituteChange\" checked=\"checked\"", html);
			Assert.Contains("id=\"cbAssetsView\" type=\"checkbox\" checked=\"checked\"", html);
			Assert.DoesNotContain("cbStorageView", html);
		}

		[Fact]
		public void EmptyPartNumberStaysOnTheFirstPage()
		{
			// No part number is set, so clicking OpenAdditionalInfo raises the required-value
			// error and the wizard stays on the first page.
			string shown = Run(WIZARD, "click OpenAdditionalInfo");
			Assert.StartsWith("view: CatalogApplet AddToCatalog.aspx", shown);
			Assert.Contains("validation ebPartNumber: A value is required.", shown);
		}

		[Fact]
		public void PostAddPageShowsItsMessageEncoded()
		{
			// The Msg query value decodes to R&D "wheels", and the label must show it
			// HTML-encoded.
			Assert.Contains("<span id=\"lbMessage\">R&amp;D &quot;wheels&quot;</span>", Html(WIZARD, "click SetViewPage /PostAddPart.aspx?Msg=R%26D%20%22wheels%22"));
		}

		[Fact]
		public void TakenNumberIsRefusedAndTheTickedViewsFollowInOrder()
		{
			Assert.Contains("validation ebPartNumber: A part with this part number already exists.", Run(WIZARD, "set ebPartNumber bolt-1", "click OpenAdditionalInfo"));
			// The boxes are ticked in the order Assets, SubstitutedFor, Substitute, but the pages
			// below come as Substitute, SubstitutedFor, Asset, so the page order does not follow
			// the tick order.
			Assert.StartsWith("view: CatalogApplet AddToCatalogAdditionalInfo.aspx", Run("set ebPartNumber OLD-1", "set cbAssetsView true", "set cbSubstitutedForView true", "set cbSubstituteView true", "click OpenAdditionalInfo"));
			Assert.StartsWith("view: CatalogApplet AddToCatalogSubstituteInfo.aspx", Run("click GetNextPage"));
			Assert.StartsWith("view: CatalogApplet AddToCatalogSubstitutedForInfo.aspx", Run("click GetNextPage"));
			Assert.StartsWith("view: CatalogApplet AddToCatalogAssetInfo.aspx", Run("click GetNextPage"));

			// Four steps back go Asset, SubstitutedFor, Substitute, AdditionalInfo, then the first
			// page; with Substitute unticked, SubstitutedFor becomes the first extra page.
			Run("click GetPreviousPage", "click GetPreviousPage", "click GetPreviousPage", "click GetPreviousPage", "set cbSubstituteView false", "click OpenAdditionalInfo");
			Assert.StartsWith("view: CatalogApplet AddToCatalogSubstitutedForInfo.aspx", Run("click GetNextPage"));
		}

		[Fact]
		public void KitPartsArePickedEditedDeletedAndClearedWithTheKitPage()
		{
			StartWith("cbAssetsView");
			// Ticking Kit enables the Next button on the additional info page.
			Assert.Contains("command: SetInternalButtonDisabled btnInfoNext False", Run("set cbKit true", "click OnKitChange"));
			Assert.Contains("[KitPartLookup.ascx]", Run("click OpenNextPage", "click OpenKitPartLookupWin"));
			// Rows 1 and 2 of the results are picked, row 2 gets quantity 3 and row 1 is deleted,
			// so NUT-1 is left alone and is renumbered as row 1.
			string shown = Run("select gdKitPartResults 1 2", "click SelectRecord", "edit gdKitPart 2 gcQuantity 3", "delete gdKitPart 1", "show");
			Assert.Matches(@"gdKitPart: 1 rows\s+1: gcKitPartKey=2 gridColumn1=NUT-1 gcDescription=Hex nut gcQuantity=3", shown);

			// Unticking Kit while kit parts exist opens a confirmation modal over the additional
			// info page instead of unticking at once.
			Assert.StartsWith("view: CatalogApplet AddToCatalogAdditionalInfo.aspx > modal KitDeleteConfirm.aspx", Run("click GetPreviousPage", "set cbKit false", "click OnKitChange"));
			// Cancelling restores the Kit tick.
			Assert.Contains("cbKit = True", Run("click OnKitDeleteConfirmCancel", "show"));
			Run("set cbKit false", "click OnKitChange", "click OnKitDeleteConfirmOK");
			// After OK, Next skips the kit page and goes straight to the asset page.
			Assert.StartsWith("view: CatalogApplet AddToCatalogAssetInfo.aspx", Run("click OpenNextPage"));
			// Ticking Kit again shows an empty kit grid, so OK cleared the picked parts.
			Assert.Contains("gdKitPart: 0 rows", Run("click GetPreviousPage", "set cbKit true", "click OpenNextPage", "show"));
			// With no other view ticked, unticking Kit leaves no later page, so Next is disabled.
			Assert.Contains("command: SetInternalButtonDisabled btnInfoNext True", Run(WIZARD, "set ebPartNumber NEW-2", "set cbAssetsView false", "click OpenAdditionalInfo", "set cbKit true", "click OpenNextPage", "click GetPreviousPage", "set cbKit false", "click OnKitChange"));
		}

		[Fact]
		public void SubstitutesArePickedOnceDeletedAndClearedOnConfirm()
		{
			StartWith("cbSubstituteView cbSubstitutedForView");
			Run("click GetNextPage", "click OpenSubstitutePartLookupWin", "select gdPartResults 3", "click SelectRecord");
			// Picking WASH-1 a second time is refused with error 6023, and the grid keeps a single
			// row.
			string again = Run("click OpenSubstitutePartLookupWin", "select gdPartResults 3", "click SelectRecord");
			Assert.Contains("result: Error 6023: Part WASH-1 is already in the list.", again);
			Assert.Matches(@"gdSubstitutePart: 1 rows\s+1: gcPartKey=3 gcPartNumber=WASH-1", Run("show"));

			Run("click GetNextPage", "click OpenSubstitutedForPartLookupWin", "select gdPartResults 1 2", "click SelectRecord");
			// Rows 1 and 2 are picked, then row 1 is deleted, leaving key 2, NUT-1.
			Assert.Matches(@"gdSubstitutedForPart: 1 rows\s+1: gcPartKey=2 gcPartNumber=NUT-1", Run("delete gdSubstitutedForPart 1", "show"));

			// Three steps back go SubstitutedFor, Substitute, AdditionalInfo, then the first page,
			// where cbSubstituteView is shown.
			Run("click GetPreviousPage", "click GetPreviousPage", "click GetPreviousPage");
			Assert.EndsWith("modal SubstituteDeleteConfirm.aspx" + Environment.NewLine, Run("set cbSubstituteView false", "click OnSubstituteChange"));
			Assert.Contains("cbSubstituteView = True", Run("click OnSubDeleteConfirmCancel", "show"));
			// Confirming the untick and then ticking the box again leads to an empty substitute
			// grid.
			Run("set cbSubstituteView false", "click OnSubstituteChange", "click OnSubDeleteConfirmOK", "set cbSubstituteView true", "click OpenAdditionalInfo");
			Assert.Contains("gdSubstitutePart: 0 rows", Run("click GetNextPage", "show"));
		}

		[Fact]
		public void AssetsAreLinkedOnlyWhereTheirTypeSupportsParts()
		{
			StartWith("cbAssetsView");
			Run("click GetNextPage", "click OnAssetsAdd", "set acAssocAsset_ddl 10", "click PerformSearch", "select gAssetPopup 1",
				"click OpenQtyDescription", "set ebQuantity 2", "set ebUsageDescription brakes", "click SaveQtyDescription");
			string refused = Run("click OnAssetsAdd", "set acAssocAsset_ddl 300", "click PerformSearch", "select gAssetPopup 1",
				"click OpenQtyDescription", "set ebQuantity 1", "click SaveQtyDescription");
			// Exactly one refusal message is expected for the asset searched under type 300, while
			// the asset found under type 10 with quantity 2 and description "brakes" stays linked.
			Assert.Single(Regex.Matches(refused, "message: One or more of the selected assets were not linked").Cast<Match>());
			Assert.Matches(@"gdAssets: 1 rows\s+1: gcKey=1 gcToType=Vehicle gcUnitID2=T-1 gcQuantity=2 gcUsageDescription=brakes", Run("show"));
		}

		[Fact]
		public void StockRecordsAreCheckedAddedEditedAndDeleted()
		{
			// A new stock record opens with costing method AVG and zero on hand.
			string opened = Run(WIZARD, "set ebPartNumber NEW-1", "click OpenAdditionalInfo", "click SetViewPage /AddToCatalogStorageInfo.aspx", "click OpenStockInformationWin", "show");
			Assert.Contains("DDBCostingMethod = AVG", opened);
			Assert.Contains("ebOnHand = 0", opened);
			// MAIN needs a location; A-01 is already occupied in a one-part-per-location area;
			// YARD cannot take automatic requisition.
			Assert.Contains("validation ebLocationName: This stock area requires a stock location.", Run("set ebStockArea MAIN", "click SavePartStockInformation"));
			Assert.Contains("message: This stock area allows only one part per location, and the location already holds a part.", Run("set ebLocationName A-01", "click SavePartStockInformation"));
			Assert.Contains("message: Automatic requisition needs a stock area with an administrator.", Run("set ebStockArea YARD", "set ebLocationName Y-01", "set cbAutomaticRequisition true", "click SavePartStockInformation"));

			// Area and location are first blanked by "set" commands with no value and then filled
			// from the area popup and its location lookup.
			Run("set cbAutomaticRequisition false", "set ebStockArea", "set ebLocationName", "click OpenStockAreaPopup", "select gdPopup 1", "click Select", "click ShowAreaLocations", "select gdAreaLocationsLookup 2", "click SelectRecord");
			string picked = Run("show");
			Assert.Contains("ebStockArea = MAIN", picked);
			Assert.Contains("ebLocationName = A-02", picked);
			string added = Run("click SavePartStockInformation", "show");
			// A record that has not yet been saved gets a negative key, and the key is captured
			// for the edit below.
			string key = Regex.Match(added, @"1: gcStockInformationKey=(-\d+) gcStockArea=MAIN gcLocation=A-02").Groups[1].Value;
			Assert.NotEqual("", key);

			// An edited reorder level is saved and shows again when the record is reopened.
			Assert.Contains("ebReorderLevel = 5", Run("click UpdatePartStockInformation " + key, "set ebReorderLevel 5", "click SavePartStockInformation", "click UpdatePartStockInformation " + key, "show"));
			Run("click SavePartStockInformation");
			// Unticking storage while a stock record exists opens a delete confirmation.
			Assert.EndsWith("modal StorageDeleteConfirm.aspx" + Environment.NewLine, Run("click SetViewPage /AddToCatalog.aspx", "set cbStorageView false", "click OnStorageChange"));
			// Cancelling keeps the record, so the grid only becomes empty after row 1 is deleted
			// explicitly.
			Assert.Contains("gdStorage: 0 rows", Run("click OnStorageDeleteConfirmCancel", "click SetViewPage /AddToCatalogStorageInfo.aspx", "delete gdStorage 1", "show"));

			// An edit that is refused keeps the record as it was.
			string two = Run("click OpenStockInformationWin", "set ebStockArea YARD", "set ebLocationName Y-01", "click SavePartStockInformation",
				"click OpenStockInformationWin", "set ebStockArea YARD", "click SavePartStockInformation", "show");
			// Two YARD records are added, Y-01 and one with no location, and the key of the second
			// is captured.
			key = Regex.Match(two, @"2: gcStockInformationKey=(-\d+) gcStockArea=YARD gcLocation= ").Groups[1].Value;
			// Changing the second record's location to Y-01 is refused with error 6032.
			Assert.Contains("result: Error 6032", Run("click UpdatePartStockInformation " + key, "set ebLocationName Y-01", "click SavePartStockInformation"));
			Assert.Contains("gdStorage: 2 rows", Run("show"));
		}

		[Fact]
		public void SaveAddsThePartWithItsCollectionsInOneTransaction()
		{
			StartWith("cbSubstituteView cbSubstitutedForView cbAssetsView");
			// Quantity 4 is entered on results row 6 before rows 2 and 6 are picked; the check
			// below finds it saved under KITPRTKEY 7.
			Run("set cbKit true", "click OpenNextPage", "click OpenKitPartLookupWin", "edit gdKitPartResults 6 QUANTITY 4", "select gdKitPartResults 2 6", "click SelectRecord",
				"click GetNextPage", "click OpenSubstitutePartLookupWin", "select gdPartResults 3", "click SelectRecord",
				"click GetNextPage", "click OpenSubstitutedForPartLookupWin", "select gdPartResults 1", "click SelectRecord",
				"click GetNextPage", "click OnAssetsAdd", "set acAssocAsset_ddl 10", "click PerformSearch", "select gAssetPopup 1", "click OpenQtyDescription", "set ebQuantity 1", "click SaveQtyDescription",
				"click SetViewPage /AddToCatalogStorageInfo.aspx", "click OpenStockInformationWin", "set ebStockArea YARD", "set ebLocationName Y-01", "click SavePartStockInformation");

			// Inserting NEW-1 directly makes the wizard's save fail the taken-number check.
			Database.Execute("INSERT INTO PRTCAT (PRTNUM) VALUES ('NEW-1')");
			Assert.Contains("validation ebPartNumber: A part with this part number already exists.", Run("click SaveCatalog"));
			Database.Execute("DELETE FROM PRTCAT WHERE PRTNUM = 'NEW-1'");
			// The failed save left no kit rows behind for kit part 2, apart from the part with key
			// 5.
			Assert.Equal(0L, Value("SELECT COUNT(*) FROM KITPART WHERE KITPRTKEY = 2 AND PRTKEY <> 5"));

			string saved = Run("click SaveCatalog", "show");
			Assert.StartsWith("view: CatalogApplet PostAddPart.aspx", saved);
			Assert.Contains("lbPartNumber = NEW-1", saved);
			// The saved part is flagged as a kit and as stocked, from the Kit tick and the stock
			// record.
			long part = (long)Value("SELECT PRTKEY FROM PRTCAT WHERE PRTNUM = 'NEW-1' AND ISKIT = 1 AND ISSTOCKED = 1");
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM KITPART WHERE PRTKEY = " + part + " AND KITPRTKEY = 2"));
			Assert.Equal(4.0, Number("SELECT QUANTITY FROM KITPART WHERE PRTKEY = " + part + " AND KITPRTKEY = 7"));
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM PRTSUB WHERE PRTKEY = " + part + " AND SUBPRTKEY = 3"));
			// The substituted-for pick is stored the other way round: part 1 gets the new part as
			// its substitute.
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM PRTSUB WHERE PRTKEY = 1 AND SUBPRTKEY = " + part));
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM ASSOCPART WHERE PRTKEY = " + part + " AND ASSETKEY = 1"));
			Assert.Equal(1L, Value("SELECT COUNT(*) FROM STOCKINFO WHERE PRTKEY = " + part + " AND STKAREAKEY = 3 AND STKLOCKEY = 5"));

			// The viewer opens on the saved part's number.
			Assert.Contains("ebPartNumber = NEW-1", Run("click OpenInfoviewer", "show"));
			// ClearForm empties the description that was typed.
			Assert.Contains("ebPartDescription = " + Environment.NewLine, Run(WIZARD, "set ebPartNumber X", "set ebPartDescription Y", "click ClearForm", "show"));
		}

		[Fact]
		public void NewPartAfterASaveStartsABlankPart()
		{
			StartWith("cbSubstituteView");
			Run("set cbKit true", "click OpenNextPage", "click OpenKitPartLookupWin", "select gdKitPartResults 2", "click SelectRecord",
				"click GetNextPage", "click OpenSubstitutePartLookupWin", "select gdPartResults 3", "click SelectRecord", "click SaveCatalog");
			// Restart returns to the first page with no trace of NEW-1.
			string blank = Run("click RestartProcess", "show");
			Assert.StartsWith("view: CatalogApplet AddToCatalog.aspx" + Environment.NewLine, blank);
			Assert.DoesNotContain("NEW-1", blank);

			Assert.StartsWith("view: CatalogApplet PostAddPart.aspx", Run("set ebPartNumber STOOL-2", "click OpenAdditionalInfo", "click SaveCatalog"));
			// The query adds up a part's kit, substitute, asset and stock rows, and the string is
			// completed with an ISKIT value and a part filter.
			string collections = "SELECT (SELECT COUNT(*) FROM KITPART k WHERE k.PRTKEY = p.PRTKEY) + (SELECT COUNT(*) FROM PRTSUB s WHERE s.PRTKEY = p.PRTKEY)"
				+ " + (SELECT COUNT(*) FROM ASSOCPART a WHERE a.PRTKEY = p.PRTKEY) + (SELECT COUNT(*) FROM STOCKINFO i WHERE i.PRTKEY = p.PRTKEY) FROM PRTCAT p WHERE ISKIT = ";
			// STOOL-2 was saved without any views ticked, so it has no collection rows and no
			// description.
			Assert.Equal(0L, Value(collections + "0 AND PRTNUM = 'STOOL-2' AND IFNULL(DESCR, '') = ''"));
			// NEW-1 holds one kit row and one substitute row, so the total is 2.
			Assert.Equal(2L, Value(collections + "1 AND PRTNUM = 'NEW-1'"));
		}
	}
}
