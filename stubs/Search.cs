// Stand-in for the framework's search module (Welririx.Search): the applet that shows a lookup
// control inside the framework's search page, runs its query and hands the picked rows back.
using System;
using System.Collections;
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

		public static string ReturnEditBoxColumnId
		{
			get { return "ReturnEditBoxColumnId"; }
		}

		public string SessionModal
		{
			get { return VContext.InstanceId + "_MODAL"; }
		}

		public VisualDelegate ParentDelegate { get; set; }

		public string SystemSearchGridName
		{
			get { throw new NotImplementedException(); }
		}

		public string EditBoxGridName
		{
			get { throw new NotImplementedException(); }
		}

		public virtual Result InitView(object key)
		{
			throw new NotImplementedException();
		}

		public Result InitView(bool popup, string ascxPath)
		{
			throw new NotImplementedException();
		}

		public Result InitView(bool popup, bool searchOnOpen, string ascxPath)
		{
			throw new NotImplementedException();
		}

		public Result PerformSearch()
		{
			throw new NotImplementedException();
		}

		protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			throw new NotImplementedException();
		}

		protected virtual Result ValidateUnknownGridColumn(GridColumn column, ArrayList componentCollection, SqlBuilder builder)
		{
			throw new NotImplementedException();
		}

		protected virtual Result AddWhereCriteria(SqlBuilder builder, ref ArrayList componentCollection)
		{
			throw new NotImplementedException();
		}

		public virtual Result SelectRecord()
		{
			throw new NotImplementedException();
		}

		public Result AddExpireOperative(DBOperativeCollection wheres, string module, string table)
		{
			throw new NotImplementedException();
		}

		public Result SystemPopupSearch(string componentMoniker, string columnName)
		{
			throw new NotImplementedException();
		}

		public string GetGridName()
		{
			throw new NotImplementedException();
		}

		public Result LoadGridData(DataSetPager ds, Grid grid)
		{
			throw new NotImplementedException();
		}

		public Result LoadGridData(DataSetPager ds, GridState state)
		{
			throw new NotImplementedException();
		}

		public Result CloseView(bool picked)
		{
			throw new NotImplementedException();
		}

		public Result CloseView(GridState results)
		{
			throw new NotImplementedException();
		}

		public Result CloseView(GridState results, string value)
		{
			throw new NotImplementedException();
		}

		public Result CloseModalView(GridState results, params object[] args)
		{
			throw new NotImplementedException();
		}

		public Result CloseWindow()
		{
			throw new NotImplementedException();
		}
	}
}
