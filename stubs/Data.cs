// Stand-in for the framework's data layer (Welririx.Core.Data): operatives (select columns,
// criteria and orderings by common id, free-form SQL, functions, sub-queries), the search SQL
// builder, schemas, data sources and paged results.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator { Equal, EqualTo, NotEqualTo, StartsWith, Contains, In }

	public enum OrderByDirection { Ascending, Descending }

	public enum FunctionType { Minimum }

	/// <summary>
	/// One piece of a query: a column, a criterion or an ordering.
	/// </summary>
	public abstract class DBOperative
	{
	}

	public class DBOperativeCollection : List<DBOperative>
	{
	}

	/// <summary>
	/// A column named by its common id (a path of properties from a component), alone (a select
	/// column or function argument), compared with a value, or ordered.
	/// </summary>
	public class IDOperativeByCommonID : DBOperative
	{
		public readonly string Module;
		public readonly string CommonID;
		public readonly ComparisonOperator? Operator;
		public readonly object Value;
		public readonly OrderByDirection? Direction;

		public IDOperativeByCommonID(string module, string commonId)
		{
			Module = module;
			CommonID = commonId;
		}

		public IDOperativeByCommonID(string module, string commonId, ComparisonOperator op, object value)
			: this(module, commonId)
		{
			Operator = op;
			Value = value;
		}

		public IDOperativeByCommonID(string module, string commonId, OrderByDirection direction)
			: this(module, commonId)
		{
			Direction = direction;
		}
	}

	/// <summary>
	/// SQL text that goes into the query exactly as written.
	/// </summary>
	public class IDOpFreeForm : DBOperative
	{
		public readonly string Sql;

		public IDOpFreeForm(string sql)
		{
			Sql = sql;
		}
	}

	public class IDOpFunction : DBOperative
	{
		public readonly FunctionType Function;
		public readonly object[] Arguments;

		public IDOpFunction(FunctionType function, object[] arguments)
		{
			Function = function;
			Arguments = arguments;
		}
	}

	public class DBSubQuery
	{
		public readonly DBOperativeCollection Select;
		public readonly DBOperativeCollection Where;
		public readonly DBOperativeCollection GroupBy;
		public readonly DBOperativeCollection OrderBy;

		public DBSubQuery(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection groupBy, DBOperativeCollection orderBy)
		{
			Select = select;
			Where = where;
			GroupBy = groupBy;
			OrderBy = orderBy;
		}

		internal string Sql(List<object> values)
		{
			IDOperativeByCommonID first = SqlQuery.FirstID(Select, Where, GroupBy);
			return new SqlQuery(first.Module, first.CommonID.Split('.')[0], values).Select(Select, Where, GroupBy, OrderBy);
		}
	}

	/// <summary>
	/// Builds a search's query: the result grid's columns, the criteria of its search boxes, the
	/// search's own table.
	/// </summary>
	public class SqlBuilder
	{
		private readonly string m_Module;
		private readonly string m_Component;
		private readonly List<string> m_Columns = new List<string>();
		private readonly List<string> m_FreeSelects = new List<string>();

		internal SqlBuilder(string component)
		{
			int dot = component.LastIndexOf('.');
			m_Module = component.Substring(0, dot);
			m_Component = component.Substring(dot + 1);
		}

		public DBOperativeCollection WhereOperatives { get; } = new DBOperativeCollection();

		internal IDOperativeByCommonID Criterion(string bind, ComparisonOperator op, object value)
		{
			return new IDOperativeByCommonID(m_Module, m_Component + "." + bind, op, value);
		}

		/// <summary>
		/// Adds a column the search knows; false for one it does not.
		/// </summary>
		internal bool AddColumn(string bind)
		{
			try
			{
				new SqlQuery(m_Module, m_Component, new List<object>()).Column(m_Component + "." + bind);
			}
			catch (ResultException)
			{
				return false;
			}
			m_Columns.Add(bind);
			return true;
		}

		/// <summary>
		/// Adds select text exactly as written, after the columns.
		/// </summary>
		public void AddSelectOperative(IDOpFreeForm operative)
		{
			m_FreeSelects.Add(operative.Sql);
		}

		/// <summary>
		/// The search's own table is always in the query; no other is asked for.
		/// </summary>
		public void AddTableToQuery(string module, string table)
		{
		}

		/// <summary>
		/// Runs the query: the criteria, and the fixed restrictions apart from them; each column is
		/// named by its bind.
		/// </summary>
		internal DataSetPager Run(DBOperativeCollection wheres)
		{
			List<object> values = new List<object>();
			SqlQuery query = new SqlQuery(m_Module, m_Component, values);
			string columns = string.Join(", ", m_Columns.Select(c => query.Column(m_Component + "." + c) + " AS \"" + c + "\"")) + string.Concat(m_FreeSelects);
			DataTablePager table = new DataTablePager();
			Database.Fill(table, query.Select(columns, WhereOperatives.Concat(wheres ?? new DBOperativeCollection()), null, null), values);
			DataSetPager pager = new DataSetPager();
			pager.Tables.Add(table);
			return pager;
		}
	}

	/// <summary>
	/// The component that a common id starts from.
	/// </summary>
	public class CDBSchema
	{
		internal string Module;
		internal string Component;
	}

	public class SchemaLoader
	{
		public Result GenerateSchemaByCommonID(string module, string commonId, out CDBSchema schema)
		{
			schema = new CDBSchema { Module = module, Component = commonId.Split('.')[0] };
			try
			{
				Tables.Get(module + "." + schema.Component);
			}
			catch (ResultException e)
			{
				schema = null;
				return e.Result;
			}
			return Result.Success;
		}
	}

	public class DataSource
	{
		private CDBSchema m_Schema;

		/// <summary>
		/// The source reads the schema's component in the database that the provider names.
		/// </summary>
		public Result Init(CDBSchema schema, object provider)
		{
			m_Schema = schema;
			return Result.Success;
		}

		/// <summary>
		/// The rows of one query, the columns under their column names.
		/// </summary>
		public Result Select_AsSingleTable(DBOperativeCollection columns, DBOperativeCollection filters, DBOperativeCollection orders, out DataSetPager ds)
		{
			List<object> values = new List<object>();
			DataTablePager table = new DataTablePager();
			Database.Fill(table, new SqlQuery(m_Schema.Module, m_Schema.Component, values).Select(columns, filters, null, orders), values);
			ds = new DataSetPager();
			ds.Tables.Add(table);
			return Result.Success;
		}
	}
}

namespace Welririx.Core.Data.Mapping
{
	public enum MappingScope { AllKeyed, ReferenceOnly }
}

namespace Welririx.Core.Data.Paging
{
	public class PagerEventArgs : EventArgs
	{
		public object Pager { get; set; }
	}

	/// <summary>
	/// A table of rows shown a page at a time; AfterPage is raised when a page is shown.
	/// </summary>
	public class DataTablePager : DataTable
	{
		public event EventHandler<PagerEventArgs> AfterPage;

		public bool AutoPage { get; set; } = true;

		/// <summary>
		/// The changes so far are no edits of the user's.
		/// </summary>
		public void SetClean()
		{
			AcceptChanges();
		}

		internal void Paged()
		{
			if (AutoPage && AfterPage != null) AfterPage(this, new PagerEventArgs { Pager = this });
		}
	}

	public class DataSetPager
	{
		public List<DataTablePager> Tables { get; } = new List<DataTablePager>();
	}
}
