// Stand-in for the framework's search module (Welririx.Search): the applet that shows a lookup
// control inside the framework's search page (SearchPage.aspx), runs its query from the result
// grid's columns and the search boxes, and hands the picked rows back; and the system popup
// search (SystemSearch.aspx) that lists the values of a column for an edit box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Search
{
	public class SearchApplet : VisualApplet
	{
		/// <summary>
		/// The place in the framework's search page that holds the lookup control.
		/// </summary>
		internal const string LOOKUP = "phLookup";

		protected bool m_InitialLoad;
		private bool m_SearchOnOpen;
		private string[] m_SystemSearch;

		public static string ReturnEditBoxColumnId
		{
			get { return "ReturnEditBoxColumnId"; }
		}

		/// <summary>
		/// The session key that says whether the search was opened as a popup.
		/// </summary>
		public string SessionModal
		{
			get { return VContext.InstanceId + "_MODAL"; }
		}

		/// <summary>
		/// The method that takes the results when the search has no callback of its own.
		/// </summary>
		public VisualDelegate ParentDelegate { get; set; }

		/// <summary>
		/// The result grid of a system popup search.
		/// </summary>
		public string SystemSearchGridName
		{
			get { return "SystemSearchGrid"; }
		}

		/// <summary>
		/// The key part of a control value that names an edit box's result grid.
		/// </summary>
		public string EditBoxGridName
		{
			get { return "_EditBoxGrid"; }
		}

		public virtual Result InitView(object key)
		{
			return InitView();
		}

		public Result InitView(bool popup, string ascxPath)
		{
			return InitView(popup, true, ascxPath);
		}

		/// <summary>
		/// Shows the search page with the lookup control: as a popup over the caller, or as the
		/// applet's page; searching at once on opening, or not.
		/// </summary>
		public Result InitView(bool popup, bool searchOnOpen, string ascxPath)
		{
			VContext.Session[SessionModal] = popup;
			m_SearchOnOpen = searchOnOpen;
			Frame frame = popup ? Host.Push(this, PagePath + "/SearchPage.aspx", "modal", null) : Host.Replace(this, PagePath + "/SearchPage.aspx");
			frame.Contents[LOOKUP] = ascxPath;
			return Result.Success;
		}

		protected internal override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			if (m_SystemSearch != null)
			{
				return result + LoadSystemSearch();
			}
			if (m_SearchOnOpen)
			{
				m_InitialLoad = true;
				try
				{
					result += PerformSearch();
				}
				finally
				{
					m_InitialLoad = false;
				}
			}
			return result;
		}

		public Result PerformSearch()
		{
			return PerformSearch(null, false);
		}

		/// <summary>
		/// Searches with the result grid's columns and the search boxes' criteria; the wheres are
		/// fixed restrictions kept apart from the criteria.
		/// </summary>
		protected internal virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Grid grid = ResultGrid();
			if (grid == null)
			{
				return Result.NoDataFound;
			}
			SqlBuilder builder = new SqlBuilder(grid.Component);
			ArrayList componentCollection = new ArrayList { grid.Component };
			Result result = Result.Success;
			foreach (GridColumn column in grid.Columns)
			{
				if (!builder.AddColumn(column.Bind))
				{
					result += ValidateUnknownGridColumn(column, componentCollection, builder);
				}
			}
			result += AddWhereCriteria(builder, ref componentCollection);
			return result.HasFailed ? result : result + LoadGridData(builder.Run(wheres), grid);
		}

		protected internal virtual Result ValidateUnknownGridColumn(GridColumn column, ArrayList componentCollection, SqlBuilder builder)
		{
			return new Result(1020, ResultSeverity.Error, "The search does not know the column " + column.Bind);
		}

		/// <summary>
		/// Each search box that holds a value becomes a criterion: text is looked for anywhere in
		/// the column, a drop-down's choice must match.
		/// </summary>
		protected internal virtual Result AddWhereCriteria(SqlBuilder builder, ref ArrayList componentCollection)
		{
			foreach (KeyValuePair<string, System.Web.UI.Control> control in LookupControls())
			{
				IFrameworkControl framework = (IFrameworkControl)control.Value;
				string value = Convert.ToString(VContext.ControlValues[control.Key]);
				if (framework.Bind == null || value.Trim().Length == 0 || value == AssetControl.NONE) continue;
				builder.WhereOperatives.Add(builder.Criterion(framework.Bind, control.Value is DropDownBox ? ComparisonOperator.Equal : ComparisonOperator.Contains, value.Trim()));
			}
			return Result.Success;
		}

		private IEnumerable<KeyValuePair<string, System.Web.UI.Control>> LookupControls()
		{
			Frame frame = Host.TopOf(this);
			return frame == null ? Enumerable.Empty<KeyValuePair<string, System.Web.UI.Control>>()
				: frame.Controls.Where(c => c.Value.NamingContainer != null && c.Value.NamingContainer.Parent != null && c.Value.NamingContainer.Parent.ID == LOOKUP);
		}

		private Grid ResultGrid()
		{
			return LookupControls().Select(c => c.Value).OfType<Grid>().FirstOrDefault();
		}

		/// <summary>
		/// Picks the selected rows and hands them back: closing the popup, or the view.
		/// </summary>
		public virtual Result SelectRecord()
		{
			GridState results = GetControlValue(SystemSearchGridName) as GridState ?? GetControlValue(GetGridName() ?? "") as GridState;
			if (results == null || results.SelectedRows.Count == 0)
			{
				return Result.NoDataFound;
			}
			return true.Equals(VContext.Session[SessionModal]) ? CloseModalView(results) : CloseView(results);
		}

		public Result AddExpireOperative(DBOperativeCollection wheres, string module, string table)
		{
			string alias = Tables.Get(module + "." + table).Alias;
			wheres.Add(new IDOpFreeForm("(" + alias + ".EXPDATE IS NULL OR " + alias + ".EXPDATE > date('now'))"));
			return Result.Success;
		}

		/// <summary>
		/// Opens the system popup search: the values of a column of the unit types that the
		/// component moniker names; the pick goes to the lookup's edit box for that column.
		/// </summary>
		public Result SystemPopupSearch(string componentMoniker, string columnName)
		{
			SearchApplet popup = (SearchApplet)Host.Create(typeof(SearchApplet).FullName, this, new EventDelegate(SystemPopupClosed));
			popup.m_SystemSearch = new[] { componentMoniker, columnName };
			popup.VContext.Session[popup.SessionModal] = true;
			Host.Push(popup, PagePath + "/SystemSearch.aspx", "modal", null);
			return Result.Success;
		}

		private Result LoadSystemSearch()
		{
			List<object> values = new List<object>();
			SqlQuery query = new SqlQuery("AssetManagement", "UnitType", values);
			DBOperativeCollection where = new DBOperativeCollection { new IDOperativeByCommonID("AssetManagement", "UnitType.AssetType.UnitTypeComponentMoniker", ComparisonOperator.Equal, m_SystemSearch[0]) };
			DataTablePager table = new DataTablePager();
			Database.Fill(table, query.Select(query.Column("UnitType.Code") + " AS \"" + m_SystemSearch[1] + "\", " + query.Column("UnitType.Description") + " AS Description", where, null, null), values);
			DataSetPager ds = new DataSetPager();
			ds.Tables.Add(table);
			GridState state = new GridState { ID = SystemSearchGridName };
			SetControlValue(SystemSearchGridName, state);
			return LoadGridData(ds, state);
		}

		/// <summary>
		/// Puts the value picked in a system popup search into the edit box that searches that
		/// column (the column's property after its component).
		/// </summary>
		public Result SystemPopupClosed(params object[] results)
		{
			GridState picked = results.Length > 0 ? results[0] as GridState : null;
			if (picked == null || picked.SelectedRows.Count == 0)
			{
				return Result.Success;
			}
			string column = picked.Columns[0];
			string property = column.Split('.')[1];
			string key = LookupControls().Where(c => ((IFrameworkControl)c.Value).Bind == property).Select(c => c.Key).FirstOrDefault();
			return key == null ? Result.NoDataFound : SetControlValue(key, picked.SelectedRows[0].Cells[column].Value);
		}

		public string GetGridName()
		{
			return LookupControls().Where(c => c.Value is Grid).Select(c => c.Key).FirstOrDefault();
		}

		public Result LoadGridData(DataSetPager ds, Grid grid)
		{
			string key = Host.KeyOf(grid);
			GridState state = GetControlValue(key) as GridState ?? new GridState { ID = key };
			VContext.ControlValues[key] = state;
			return LoadGridData(ds, state);
		}

		/// <summary>
		/// Shows the first table's rows in the grid, after the page's AfterPage handlers.
		/// </summary>
		public Result LoadGridData(DataSetPager ds, GridState state)
		{
			if (ds == null || state == null)
			{
				return Result.NoDataFound;
			}
			ds.Tables[0].Paged();
			state.Fill(ds.Tables[0]);
			return Result.Success;
		}

		private Result Close(object[] results)
		{
			if (Callback == null && ParentDelegate != null && Parent != null)
			{
				VisualApplet parent = Parent;
				string method = ParentDelegate.MethodName;
				Callback = args => (Result)Host.Invoke(parent, method, new object[] { args });
			}
			return Host.Close(this, results);
		}

		public Result CloseView(bool picked)
		{
			return Close(new object[] { picked });
		}

		public Result CloseView(GridState results)
		{
			return Close(new object[] { results });
		}

		public Result CloseView(GridState results, string value)
		{
			return Close(new object[] { results, value });
		}

		public Result CloseModalView(GridState results, params object[] args)
		{
			return Close(new object[] { results }.Concat(args).ToArray());
		}

		public Result CloseWindow()
		{
			return Close(new object[0]);
		}
	}
}
