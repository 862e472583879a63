// Stand-in for the framework's data layer (Welririx.Core.Data): operatives (select columns,
// criteria and orderings by common id, free-form SQL, functions, sub-queries), the search SQL
// builder, schemas, data sources and paged results.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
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
	/// Builds a search's query from the result grid's columns and the search boxes.
	/// </summary>
	public class SqlBuilder
	{
		public DBOperativeCollection WhereOperatives
		{
			get { throw new NotImplementedException(); }
		}

		public void AddSelectOperative(IDOpFreeForm operative)
		{
			throw new NotImplementedException();
		}

		public void AddTableToQuery(string module, string table)
		{
			throw new NotImplementedException();
		}
	}

	public class CDBSchema
	{
	}

	public class SchemaLoader
	{
		public Result GenerateSchemaByCommonID(string module, string commonId, out CDBSchema schema)
		{
			throw new NotImplementedException();
		}
	}

	public class DataSource
	{
		public Result Init(CDBSchema schema, object provider)
		{
			throw new NotImplementedException();
		}

		public Result Select_AsSingleTable(DBOperativeCollection columns, DBOperativeCollection filters, DBOperativeCollection orders, out DataSetPager ds)
		{
			throw new NotImplementedException();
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

	public class DataTablePager : DataTable
	{
		public event EventHandler<PagerEventArgs> AfterPage;

		public bool AutoPage { get; set; }

		public void SetClean()
		{
			throw new NotImplementedException();
		}
	}

	public class DataSetPager
	{
		public List<DataTablePager> Tables { get; } = new List<DataTablePager>();
	}
}
