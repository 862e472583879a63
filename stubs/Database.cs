// Stand-in for the application's database and its object mapping (Welririx.Core.Data): one
// SQLite file (the setting PARTCATALOG_DB names it), with the schemas that the given SQL names
// attached beside it, made fresh from Schema.sql; the tables behind the business components; and
// operatives turned into SQL, values always as parameters, free-form SQL exactly as written.
//
// Two conventions of the stand-in: a stock area's default location is its location with an
// empty name, and the operative "LocationName StartsWith true" (ShowAreaLocationsApplet's "hide
// default locations") keeps only the names that are not empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace Welririx.Core.Data
{
	public static class Database
	{
		private static readonly string[] ATTACHED = { "INVENTORY_MATERIALSMANAGEMENT", "WORKMANAGEMENT" };
		private static SqliteConnection s_Connection;
		private static string s_Path;
		private static readonly List<string> s_Savepoints = new List<string>();

		/// <summary>
		/// The database file: the setting PARTCATALOG_DB, else partcatalog.db in the temp folder.
		/// </summary>
		public static string Path
		{
			get { return Environment.GetEnvironmentVariable("PARTCATALOG_DB") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "partcatalog.db"); }
		}

		private static SqliteConnection Connection
		{
			get
			{
				string path = Path;
				if (s_Connection == null || s_Path != path)
				{
					if (s_Connection != null) s_Connection.Dispose();
					s_Savepoints.Clear();
					bool fresh = !File.Exists(path) || new FileInfo(path).Length == 0;
					s_Connection = new SqliteConnection("Data Source=" + path);
					s_Connection.Open();
					s_Path = path;
					foreach (string schema in ATTACHED)
					{
						Execute("ATTACH DATABASE @p0 AS " + schema, System.IO.Path.ChangeExtension(path, schema.ToLower() + ".db"));
					}
					if (fresh)
					{
						using (StreamReader reader = new StreamReader(typeof(Database).Assembly.GetManifestResourceStream("Schema.sql")))
						{
							Execute(reader.ReadToEnd());
						}
					}
				}
				return s_Connection;
			}
		}

		private static SqliteCommand Command(string sql, IList<object> values)
		{
			SqliteCommand command = Connection.CreateCommand();
			command.CommandText = sql;
			for (int i = 0; i < values.Count; i++)
			{
				object value = values[i];
				command.Parameters.AddWithValue("@p" + i, value is char ? value.ToString() : value ?? DBNull.Value);
			}
			return command;
		}

		/// <summary>
		/// Runs a statement whose values are the parameters @p0, @p1, ...; returns the rows changed.
		/// </summary>
		public static int Execute(string sql, params object[] values)
		{
			using (SqliteCommand command = Command(sql, values))
			{
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The rows of a query, each its values by column name.
		/// </summary>
		public static List<Hashtable> Query(string sql, IList<object> values)
		{
			List<Hashtable> rows = new List<Hashtable>();
			using (SqliteCommand command = Command(sql, values))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					Hashtable row = new Hashtable(StringComparer.OrdinalIgnoreCase);
					for (int i = 0; i < reader.FieldCount; i++)
					{
						row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
					}
					rows.Add(row);
				}
			}
			return rows;
		}

		/// <summary>
		/// Fills a table with the rows of a query, its columns in the query's order.
		/// </summary>
		public static void Fill(System.Data.DataTable table, string sql, IList<object> values)
		{
			using (SqliteCommand command = Command(sql, values))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				for (int i = 0; i < reader.FieldCount; i++)
				{
					table.Columns.Add(reader.GetName(i), typeof(object));
				}
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					reader.GetValues(row);
					table.Rows.Add(row);
				}
			}
		}

		public static long LastKey()
		{
			using (SqliteCommand command = Command("SELECT last_insert_rowid()", new object[0]))
			{
				return (long)command.ExecuteScalar();
			}
		}

		/// <summary>
		/// The columns of a table, e.g. "PRTCAT" or "WORKMANAGEMENT.HISTORY".
		/// </summary>
		public static HashSet<string> Columns(string table)
		{
			int dot = table.IndexOf('.');
			string pragma = dot < 0 ? "PRAGMA table_info(" + table + ")" : "PRAGMA " + table.Substring(0, dot) + ".table_info(" + table.Substring(dot + 1) + ")";
			return new HashSet<string>(Query(pragma, new object[0]).Select(r => (string)r["name"]), StringComparer.OrdinalIgnoreCase);
		}

		#region Named transactions: savepoints on the one connection

		public static void BeginTransaction(string name)
		{
			Execute("SAVEPOINT \"" + name + "\"");
			s_Savepoints.Add(name);
		}

		public static Result CommitTransaction(string name)
		{
			int at = s_Savepoints.LastIndexOf(name);
			if (at < 0)
			{
				return new Result(1010, ResultSeverity.Error, "No transaction " + name);
			}
			Execute("RELEASE \"" + name + "\"");
			s_Savepoints.RemoveRange(at, s_Savepoints.Count - at);
			return Result.Success;
		}

		/// <summary>
		/// Undoes what was done since the transaction began; a transaction already ended is left.
		/// </summary>
		public static void RollBackTransaction(string name)
		{
			int at = s_Savepoints.LastIndexOf(name);
			if (at >= 0)
			{
				Execute("ROLLBACK TO \"" + name + "\"");
				Execute("RELEASE \"" + name + "\"");
				s_Savepoints.RemoveRange(at, s_Savepoints.Count - at);
			}
		}

		#endregion
	}

	/// <summary>
	/// A reference from one table to another: a key column of this table (forward), or a column of
	/// the other table that holds this table's key (reverse).
	/// </summary>
	internal class Reference
	{
		public string Target;
		public string Column;
		public bool Reverse;
	}

	/// <summary>
	/// The table behind a business component, and its properties by common id.
	/// </summary>
	internal class Table
	{
		public string Name;
		public string Key;
		public readonly Dictionary<string, string> Columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public readonly Dictionary<string, Reference> References = new Dictionary<string, Reference>(StringComparer.OrdinalIgnoreCase);
		private HashSet<string> m_Stored;

		public string Alias
		{
			get { return Name.Substring(Name.IndexOf('.') + 1); }
		}

		/// <summary>
		/// The columns the table really has.
		/// </summary>
		public HashSet<string> Stored
		{
			get { return m_Stored ?? (m_Stored = Database.Columns(Name)); }
		}
	}

	internal static class Tables
	{
		private static readonly Dictionary<string, Table> s_Tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// properties: "Property=COLUMN" pairs; "Property>Module.Component:COLUMN" is a reference
		/// through a column of this table, "Property&lt;Module.Component:COLUMN" one through a
		/// column of the other table.
		/// </summary>
		private static void Add(string component, string table, string key, string properties)
		{
			Table t = new Table { Name = table, Key = key };
			foreach (string p in properties.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int arrow = p.IndexOfAny(new[] { '>', '<' });
				if (arrow < 0)
				{
					string[] pair = p.Split('=');
					t.Columns[pair[0].Trim()] = pair[1].Trim();
				}
				else
				{
					string[] target = p.Substring(arrow + 1).Split(':');
					t.References[p.Substring(0, arrow).Trim()] = new Reference { Target = target[0], Column = target[1], Reverse = p[arrow] == '<' };
				}
			}
			s_Tables[component] = t;
		}

		static Tables()
		{
			Add("Inventory.PartCatalog", "PRTCAT", "PRTKEY", "PartKey=PRTKEY,PartNumber=PRTNUM,Description=DESCR,PartClassification.Code=CLASSCODE,PartSubClass=SUBCLASS,HazardCode=HAZCODE,ObjectCode=OBJCODE,LedgerCode=LEDGERCODE,IsStocked=ISSTOCKED,IsKit=ISKIT,IsDeleted=ISDELETED");
			Add("Inventory.KitPart", "KITPART", "KITPARTKEY", "Quantity=QUANTITY,Part>Inventory.PartCatalog:PRTKEY,Kit>Inventory.PartCatalog:KITPRTKEY");
			Add("Inventory.PartSubstitute", "PRTSUB", "PRTSUBKEY", "Part>Inventory.PartCatalog:PRTKEY,Substitute>Inventory.PartCatalog:SUBPRTKEY");
			Add("Inventory.StockArea", "STOCKAREA", "STKAREAKEY", "StockAreaKey=STKAREAKEY,StockArea=STKAREA,IsDeleted=ISDELETED");
			Add("Inventory.StockLocation", "STOCKLOCATION", "STKLOCKEY", "StockLocationKey=STKLOCKEY,LocationName=STKLOC,IsDeleted=ISDELETED,StockArea>Inventory.StockArea:STKAREAKEY");
			Add("Inventory.StockInformation", "STOCKINFO", "STKINFOKEY", "StockInformationKey=STKINFOKEY,IsDeleted=ISDELETED,Part>Inventory.PartCatalog:PRTKEY,StockArea>Inventory.StockArea:STKAREAKEY,StockLocation>Inventory.StockLocation:STKLOCKEY");
			Add("Inventory.LocationPartLot", "LOCPRTLOT", "LOCPRTLOTKEY", "Quantity=QTY,StockInformation>Inventory.StockInformation:STKINFOKEY,PartLotInfo>Inventory.PartLotInfo:PRTLOTKEY");
			Add("Inventory.PartLotInfo", "PRTLOT", "PRTLOTKEY", "LotNumber=LOTNUM,SerialNumber=SERIALNUM,Part>Inventory.PartCatalog:PRTKEY,LocationPartLots<Inventory.LocationPartLot:PRTLOTKEY");
			Add("Inventory.PartReserveTransaction", "PRTTRNV", "PRTTRNVKEY", "Part>Inventory.PartCatalog:PRTKEY");
			Add("AssetManagement.Asset", "ASSET", "ASSETKEY", "AssetKey=ASSETKEY,UnitID=UNITID,Description=DESCR,UnitType=UNITTYPE,ExpireDate=EXPDATE,AssetType>AssetManagement.AssetType:ASSETTYPE");
			Add("AssetManagement.AssetType", "ASSETTYPE", "ASSETTYPE", "AssetType=ASSETTYPE,Description=DESCR,UnitTypeComponentMoniker=UNITTYPEMONIKER");
			Add("AssetManagement.UnitType", "UNITTYPE", "UNITTYPEKEY", "Code=CODE,Description=DESCR,AssetType>AssetManagement.AssetType:ASSETTYPE");
			Add("AssetManagement.AssociatedPart", "ASSOCPART", "ASSOCPARTKEY", "Quantity=QUANTITY,Description=DESCR,Asset>AssetManagement.Asset:ASSETKEY,Part>Inventory.PartCatalog:PRTKEY");
			Add("Inventory.MaterialsManagement.PurchaseOrder", "INVENTORY_MATERIALSMANAGEMENT.PURCHASEORDER", "POKEY", "ReferenceNumber=REFNUM");
			Add("Inventory.MaterialsManagement.PurchaseOrderLineItem", "INVENTORY_MATERIALSMANAGEMENT.POLINEITEM", "POLINEITEMKEY", "PurchaseOrder>Inventory.MaterialsManagement.PurchaseOrder:POKEY,PartCatalog>Inventory.PartCatalog:PARTCAT");
			Add("Inventory.MaterialsManagement.PurchaseOrderDelivery", "INVENTORY_MATERIALSMANAGEMENT.PODELIVERY", "PODELIVERYKEY", "PurchaseOrderDeliveryKey=PODELIVERYKEY");
			Add("Inventory.MaterialsManagement.Requisition", "INVENTORY_MATERIALSMANAGEMENT.REQUISITION", "REQKEY", "RequisitionStatus=REQSTATUS");
			Add("Inventory.MaterialsManagement.LineItemSingle", "INVENTORY_MATERIALSMANAGEMENT.LINEITEMSINGLE", "LINEITEMSINGLEKEY", "LineItemSingleKey=LINEITEMSINGLEKEY,Requisition>Inventory.MaterialsManagement.Requisition:REQKEY,Part>Inventory.PartCatalog:PRTKEY");
			Add("Inventory.MaterialsManagement.PurchaseOrderRequest", "INVENTORY_MATERIALSMANAGEMENT.POREQUEST", "POREQUESTKEY", "PurchaseOrderDelivery>Inventory.MaterialsManagement.PurchaseOrderDelivery:PODELIVERYKEY,RequisitionLine>Inventory.MaterialsManagement.LineItemSingle:LINEITEMSINGLEKEY");
			Add("WorkManagement.WorkOrder", "WORKMANAGEMENT.HISTORY", "HISTKEY", "");
		}

		public static Table Get(string component)
		{
			Table table;
			if (!s_Tables.TryGetValue(component, out table))
			{
				throw new ResultException(new Result(1011, ResultSeverity.Error, "No table for " + component));
			}
			return table;
		}
	}

	/// <summary>
	/// One SELECT over a component's table, joined through the references its common ids pass.
	/// </summary>
	internal class SqlQuery
	{
		private readonly Table m_Root;
		private readonly List<object> m_Values;
		private readonly List<string> m_Joins = new List<string>();
		private readonly Dictionary<string, string> m_Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public SqlQuery(string module, string component, List<object> values)
		{
			m_Root = Tables.Get(module + "." + component);
			m_Values = values;
			m_Aliases[""] = m_Root.Alias;
		}

		public List<object> Values
		{
			get { return m_Values; }
		}

		/// <summary>
		/// The column a common id names ("StockLocation.StockArea.StockArea"), as alias.COLUMN.
		/// </summary>
		public string Column(string commonId)
		{
			string[] steps = commonId.Split('.');
			Table table = m_Root;
			string path = "";
			for (int i = 1; i < steps.Length; i++)
			{
				string rest = string.Join(".", steps, i, steps.Length - i);
				if (table.Columns.ContainsKey(rest))
				{
					return m_Aliases[path] + "." + table.Columns[rest];
				}
				Reference reference;
				if (!table.References.TryGetValue(steps[i], out reference))
				{
					if (i == steps.Length - 1 && table.Stored.Contains(steps[i])) return m_Aliases[path] + "." + steps[i];
					throw new ResultException(new Result(1012, ResultSeverity.Error, "Unknown common id " + commonId));
				}
				if (i == steps.Length - 1 && !reference.Reverse)
				{
					return m_Aliases[path] + "." + reference.Column;
				}
				Table target = Tables.Get(reference.Target);
				string from = m_Aliases[path];
				path += "." + steps[i];
				if (!m_Aliases.ContainsKey(path))
				{
					string alias = target.Alias;
					while (m_Aliases.ContainsValue(alias)) alias += "_";
					m_Aliases[path] = alias;
					m_Joins.Add(" LEFT JOIN " + target.Name + " " + alias + " ON " + (reference.Reverse
						? alias + "." + reference.Column + " = " + from + "." + table.Key
						: alias + "." + target.Key + " = " + from + "." + reference.Column));
				}
				table = target;
			}
			return m_Aliases[path] + "." + table.Key;
		}

		private string Parameter(object value)
		{
			if (value is bool) value = (bool)value ? 1 : 0;
			m_Values.Add(value);
			return "@p" + (m_Values.Count - 1);
		}

		private string Operand(DBOperative operative)
		{
			IDOpFreeForm free = operative as IDOpFreeForm;
			if (free != null) return free.Sql;
			IDOpFunction function = operative as IDOpFunction;
			if (function != null)
			{
				return "MIN(" + string.Join(", ", function.Arguments.Select(a => Operand((DBOperative)a))) + ")";
			}
			IDOperativeByCommonID id = (IDOperativeByCommonID)operative;
			return Column(id.CommonID);
		}

		private string Condition(IDOperativeByCommonID id)
		{
			string column = Column(id.CommonID);
			switch (id.Operator.Value)
			{
				case ComparisonOperator.NotEqualTo:
					return column + " <> " + Parameter(id.Value);
				case ComparisonOperator.StartsWith:
					if (id.Value is bool) return "(" + column + " IS NOT NULL AND " + column + " <> '')";
					return column + " LIKE " + Parameter(id.Value) + " || '%'";
				case ComparisonOperator.Contains:
					return column + " LIKE '%' || " + Parameter(id.Value) + " || '%'";
				case ComparisonOperator.In:
					return column + " IN (" + ((DBSubQuery)id.Value).Sql(m_Values) + ")";
				default:
					return column + " = " + Parameter(id.Value);
			}
		}

		/// <summary>
		/// Criteria joined by AND; a free-form piece that begins with AND or OR joins as written.
		/// </summary>
		public string Where(IEnumerable<DBOperative> where)
		{
			string sql = "";
			foreach (DBOperative operative in where ?? Enumerable.Empty<DBOperative>())
			{
				IDOperativeByCommonID id = operative as IDOperativeByCommonID;
				string piece = id != null ? Condition(id) : Operand(operative);
				string start = piece.TrimStart().ToUpper();
				sql += sql.Length == 0 ? piece : (start.StartsWith("AND ") || start.StartsWith("OR ") ? " " : " AND ") + piece;
			}
			return sql;
		}

		public string Select(DBOperativeCollection select, IEnumerable<DBOperative> where, DBOperativeCollection groupBy, DBOperativeCollection order)
		{
			return Select(select == null || select.Count == 0 ? m_Root.Alias + ".*"
				: string.Join(", ", select.Select(o => o is IDOperativeByCommonID ? Operand(o) + " AS " + Operand(o).Split('.').Last() : Operand(o))), where, groupBy, order);
		}

		public string Select(string columns, IEnumerable<DBOperative> where, DBOperativeCollection groupBy, DBOperativeCollection order)
		{
			string criteria = Where(where);
			string groups = groupBy == null ? "" : string.Join(", ", groupBy.Select(Operand));
			string orders = order == null ? "" : string.Join(", ", order.Select(o =>
			{
				IDOperativeByCommonID id = o as IDOperativeByCommonID;
				return id == null ? Operand(o) : Operand(o) + (id.Direction == OrderByDirection.Descending ? " DESC" : " ASC");
			}));
			return "SELECT " + columns + " FROM " + m_Root.Name + " " + m_Root.Alias + string.Concat(m_Joins)
				+ (criteria.Length > 0 ? " WHERE " + criteria : "")
				+ (groups.Length > 0 ? " GROUP BY " + groups : "")
				+ (orders.Length > 0 ? " ORDER BY " + orders : "");
		}

		/// <summary>
		/// The first common id of the lists: its module, and its first step the component they are about.
		/// </summary>
		public static IDOperativeByCommonID FirstID(params DBOperativeCollection[] lists)
		{
			foreach (DBOperativeCollection list in lists.Where(l => l != null))
			{
				foreach (DBOperative operative in list)
				{
					IDOperativeByCommonID id = operative as IDOperativeByCommonID;
					IDOpFunction function = operative as IDOpFunction;
					if (function != null) id = function.Arguments.OfType<IDOperativeByCommonID>().FirstOrDefault();
					if (id != null) return id;
				}
			}
			return null;
		}
	}
}
