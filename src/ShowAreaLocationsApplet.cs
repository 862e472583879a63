/*
 * Search applet that lists stock locations with their stock areas, leaving out deleted areas and
 * locations, filtered by area and location text and sorted by area then location name.
 * InitView(area, location) saves both criteria to state and then sets up the search with the
 * lookup control. InitialLoad copies the saved area into the search box. PerformSearch merges the
 * state values with what the user has typed, runs the query, numbers the rows for the PrimKey
 * column and loads the grid. The popup methods open child applets and write the chosen values back
 * into the search fields. CleanUpStateSettings removes the saved criteria.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory.BusinessRules;
using Welririx.Asset.Business;
using Welririx.Core.Exceptions;
using Welririx.Core.Security;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	/// Summary description for ShowAreaLocationsApplet.
	/// </summary>
	public class ShowAreaLocationsApplet : SearchApplet
    {
		#region Constructors

		#region Custom Constructor(s)
		
		public ShowAreaLocationsApplet(): base() // Nunit Test-Applets constructor
		{
		}
		#endregion

		#endregion

		#region Events

		#region Override
        
		/// <summary>
		/// Initializes the applet
		/// Called from the page load
		/// </summary>
		/// <returns></returns>
		public override Result InitView()
		{
			Result result = Result.Success;

			#region Initialize the search applet
			// Hands setup to the SearchApplet base with the lookup control under PagePath and both
			// flags set to true.
			result = base.InitView(true, true, PagePath + "/ShowAreaLocationsLookup.ascx");
			#endregion
			return result;
		}

		#endregion

        #region Specific
        public Result InitView(String stockarea, String stocklocation)
		{
			Result result = Result.Success;

			// for some reason this->InitialLoad was being called twice,
			// the first of which was before we had a chance to call InitView,
			// so we are reading the stockArea and stockLocation values from an already saved state.
			// save the stockArea and stockLocation values
			SaveStateValue("StockArea", stockarea);
			SaveStateValue("StockLocation", stocklocation);

			// calls the overridden InitView.
			result = InitView();
	
			return result;
		}

		
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			// Only the area is copied into the search box; the saved location reaches the query
			// only through PerformSearch.
			String stockareastr = GetStateValue("StockArea") as String;
			result = SetControlValue("SearchEdit_ebStockArea", stockareastr);

			result = base.InitialLoad();

			return result;
		}

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result result = Result.Success;


			String stockareastr = null;
			String stocklocationstr = null;
			#region Search Criteria

			stockareastr = GetStateValue("StockArea") as String;
			stocklocationstr = GetStateValue("StockLocation") as String;

			String searchCriteria = GetDecoratedName("ebStockArea");
			if (searchCriteria != null)
			{
				// A string in the control takes priority, and null or a non-string falls back to
				// state; e.g. state "A1" with an empty box gives "", which then adds no area
				// filter.
				stockareastr = GetControlValue (searchCriteria) as String ?? stockareastr;
			}

			String searchCriteriaLoc = GetDecoratedName("ebStockLocation");
			if (searchCriteriaLoc != null)
			{
				stocklocationstr = GetControlValue (searchCriteriaLoc) as String ?? stocklocationstr;
			}


			#region Query Construction

			DataSetPager ds = null;

						// get our schema
			CDBSchema schema = null;
			
			DataSource source = new DataSource();
			SchemaLoader loader = ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());
 

			DBOperativeCollection operatives = new DBOperativeCollection();
			DBOperativeCollection filters = new DBOperativeCollection();
			DBOperativeCollection orders = new DBOperativeCollection();


			// add the columns to select
			operatives.Add(new IDOperativeByCommonID("Inventory", "StockLocation.LocationName"));
			operatives.Add(new IDOperativeByCommonID("Inventory", "StockLocation.StockArea.StockArea"));			

			filters.Add(new IDOperativeByCommonID("Inventory", "StockLocation.StockArea.IsDeleted", ComparisonOperator.Equal, 0));
			filters.Add(new IDOperativeByCommonID("Inventory", "StockLocation.IsDeleted", ComparisonOperator.Equal, 0));

			// hide default locations
			// exclusion criteria are separated by "AND"
			filters.Add(new IDOperativeByCommonID("Inventory", "StockLocation.LocationName", ComparisonOperator.StartsWith, true));
			
			// A null or empty value adds no filter, so every location that is not deleted is
			// returned.
			if (stockareastr != null && stockareastr.Length > 0)
			{
				// Contains matching means a partial entry such as "MAIN" also matches a longer
				// area name that includes it.
				filters.Add(new IDOperativeByCommonID("Inventory", "StockLocation.StockArea.StockArea", ComparisonOperator.Contains, stockareastr));
			}

			if (stocklocationstr != null && stocklocationstr.Length > 0)
			{
				filters.Add(new IDOperativeByCommonID("Inventory", "StockLocation.LocationName", ComparisonOperator.Contains, stocklocationstr));
			}

			// order by
			orders.Add(new IDOperativeByCommonID("Inventory", "StockLocation.StockArea.StockArea", OrderByDirection.Ascending));
			orders.Add(new IDOperativeByCommonID("Inventory", "StockLocation.LocationName", OrderByDirection.Ascending));



			// The schema is built from the stock area path, and the data source is set up only if
			// that succeeds; if it fails, ds stays null.
			result = loader.GenerateSchemaByCommonID("Inventory", "StockLocation.StockArea", out schema);

		
			if (result.IsSuccess) result = source.Init(schema, CurrentUser.GetProvider());

			if (result.IsSuccess)
			{
				// A failed select returns at once, so the grid is not loaded.
				result = source.Select_AsSingleTable(operatives, filters, orders, out ds);
				if (result.HasFailed) return result;
				// After each page change the handler runs UpdatePager again, so the newly shown
				// rows get their numbers and captions.
				ds.Tables[0].AfterPage += new EventHandler<PagerEventArgs>(StockLocation_AfterPage);
				// The query does not return this column; it is added here and filled by
				// InsertRowNumbers.
				ds.Tables[0].Columns.Add("PrimKey", typeof(Int32));			// used by the "hidden" update link
				UpdatePager (ds.Tables[0]);
			}

			// On the first load the grid control is taken from the page, and on later loads its
			// posted state is used; if the control found is not a Grid, null is passed.
			if (m_InitialLoad)
			{
				Grid grid = null;
				Control c = VisualApplet.FindControlChild(VContext.Page, "gdAreaLocationsLookup") as Control;
				if (c is Grid)
				{
					grid = c as Grid;
				}

				result = LoadGridData(ds, grid);
			}
			else
			{
				string gdName = GetDecoratedName("gdAreaLocationsLookup");
				GridState state = GetControlValue(gdName) as GridState;

				result = LoadGridData(ds, state);
			}
			#endregion

			#endregion 

			return result;
		}

	   
	    // after paging, call UpdatePager(pager)
		private void	 StockLocation_AfterPage(object sender, PagerEventArgs e)
		{
			UpdatePager(e.Pager as DataTablePager);
		}

		private void UpdatePager (DataTablePager pager)
		{
			// The finally block turns AutoPage back on even if numbering or renaming throws.
			try 
			{			
				// disable autopaging, or else this will be repeatedly called
				pager.AutoPage = false;

				// insert row numbers
				pager = InsertRowNumbers(pager);

				#region Rename Columns

				if (pager != null && pager.Rows.Count > 0)
				{
					foreach (DataColumn col in pager.Columns)
					{
						// Column names are upper-cased before matching, so "stkarea" also gets its
						// caption, and all other columns keep theirs.
						switch (col.ColumnName.ToUpper())
						{
							case "STKAREA":
								col.Caption = "StockArea";
								break;
							case "STKLOC":
								col.Caption = "StockLocation";
								break;
							default:
								break;
						}
					}
				}
				#endregion Rename Columns

				pager.SetClean();
			} finally {
				pager.AutoPage = true;
			}
		}

		// insert consecutive numbers into "PrimKey" column
		public DataTablePager InsertRowNumbers (DataTablePager DataTable)
		{
			// Numbers start at 1 in the current row order, e.g. three rows get 1, 2 and 3; a null
			// or empty table is returned unchanged.
			int count = 1;
			if (DataTable != null && DataTable.Rows.Count > 0)
			{
				foreach(DataRow row in DataTable.Rows)
				{
					row["PrimKey"] = count;
					count++;
				}
			}
			return DataTable;
		}

		#endregion


		#region Cleanup

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			// Clearing both keys means a later InitialLoad or PerformSearch reads null instead of
			// earlier criteria.
			ClearStateValue("StockArea");
			ClearStateValue("StockLocation");
		}
		#endregion
        #region PartPopup
        public Result OpenPartPopup()
        {
            // Reads the value of the control whose name contains the event's source ID and passes
            // it to the popup as its only argument.
            string searchCriteria = GetControlValueContaining(VContext.SourceID).ToString();

            return CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet",
                new EventDelegate(ReturnFromPartPopup),
                new object[] { searchCriteria });
        }

        public Result ReturnFromPartPopup(params object[] parameters)
        {
            Result res = Result.Success;


            // A null, empty or bool first parameter leaves the field unchanged; any other value is
            // written as text into the part number box.
            if (parameters != null && parameters.Length > 0 && (!(parameters[0] is bool)))
            {
                string partnum = parameters[0].ToString();
                string control = GetDecoratedName("ebPartNumber");

                res += SetControlValue(control, partnum);
            }

            return res;
        }
        #endregion
		#region StockAreaPopup

		public Result OpenStockAreaPopup()
		{
			// The popup gets no arguments, and its selection comes back through
			// ReturnFromStockAreaPopup.
			return CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet",
				new EventDelegate(ReturnFromStockAreaPopup),
				new object[] { });
		}

		public Result ReturnFromStockAreaPopup (params object [] parameters)
		{
			Result res = Result.Success;

			// Follows the same rule as the part popup; the area written here is what PerformSearch
			// then prefers over the saved state.
			if (parameters != null && parameters.Length > 0 && (!(parameters[0] is bool)))
			{
				string area = parameters[0].ToString();
				string control = GetDecoratedName("ebStockArea"); 
				
				res += SetControlValue(control, area);
			}

			return res;
		}
		#endregion

		#endregion
	} //EOF
} // eof namespace;
