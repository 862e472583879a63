// Stand-in for the framework's business-component base (Welririx.Core.Business): a component is
// one row of its table, with the components it references and its child collections; it loads,
// adds, updates and deletes for real through the stand-in database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	public abstract class Component
	{
		private readonly Table m_Table;
		private Hashtable m_Values = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Component> m_References = new Dictionary<string, Component>(StringComparer.OrdinalIgnoreCase);
		private readonly List<ComponentCollection> m_Children = new List<ComponentCollection>();

		protected Component(string component)
		{
			m_Table = Tables.Get(component);
		}

		internal Table Table
		{
			get { return m_Table; }
		}

		/// <summary>
		/// A value of the row by column name (grids show rows of free-form selects this way).
		/// </summary>
		public object this[string column]
		{
			get { return m_Values[column]; }
		}

		protected T Get<T>(string column)
		{
			object value = m_Values[column];
			if (value == null) return default(T);
			return (T)Convert.ChangeType(value, typeof(T));
		}

		protected void Set(string column, object value)
		{
			m_Values[column] = value;
		}

		protected void Reference(string column, Component component)
		{
			m_References[column] = component;
		}

		protected Component Referenced(string column)
		{
			return m_References[column];
		}

		protected T Children<T>(T collection) where T : ComponentCollection
		{
			m_Children.Add(collection);
			return collection;
		}

		internal int Key
		{
			get { return Get<int>(m_Table.Key); }
			set { Set(m_Table.Key, value); }
		}

		internal void SetReferenceKey(string column, int key)
		{
			m_References[column].Key = key;
		}

		public bool ProcessCollectionsRecursively { get; set; }

		#region Load

		/// <summary>
		/// Takes a row's values, and loads what they reference; a full load also loads the children.
		/// </summary>
		internal void Fill(Hashtable row, bool full)
		{
			m_Values = new Hashtable(row, StringComparer.OrdinalIgnoreCase);
			foreach (KeyValuePair<string, Component> reference in m_References.ToList())
			{
				Component referenced = (Component)Activator.CreateInstance(reference.Value.GetType());
				m_References[reference.Key] = referenced;
				referenced.Key = Get<int>(reference.Key);
				if (referenced.Key > 0) referenced.LoadWhere(false, referenced.m_Table.Key + " = @p0", referenced.Key);
			}
			if (full)
			{
				foreach (ComponentCollection children in m_Children)
				{
					children.Load();
				}
			}
		}

		internal Result LoadWhere(bool full, string where, params object[] values)
		{
			List<Hashtable> rows = Database.Query("SELECT * FROM " + m_Table.Name + " WHERE " + where, values);
			if (rows.Count == 0)
			{
				return Result.NoDataFound;
			}
			Fill(rows[0], full);
			return Result.Success;
		}

		public Result LoadByKey()
		{
			return LoadWhere(true, m_Table.Key + " = @p0", Key);
		}

		/// <summary>
		/// Loads the row whose natural id (these columns, text in any case) and deleted flag are the
		/// ones set.
		/// </summary>
		protected Result LoadByNaturalID(params string[] columns)
		{
			BeforeSave();
			List<string> where = columns.ToList();
			if (m_Table.Stored.Contains("ISDELETED")) where.Add("ISDELETED");
			return LoadWhere(true, string.Join(" AND ", where.Select((c, i) => "IFNULL(" + c + ", '') = IFNULL(@p" + i + ", '') COLLATE NOCASE")),
				where.Select(c => c == "ISDELETED" ? Get<int>(c) : m_Values[c]).ToArray());
		}

		#endregion

		#region Save

		/// <summary>
		/// Puts the keys of the referenced components into the row.
		/// </summary>
		protected virtual void BeforeSave()
		{
			foreach (KeyValuePair<string, Component> reference in m_References)
			{
				m_Values[reference.Key] = reference.Value.Key > 0 ? (object)reference.Value.Key : null;
			}
		}

		private List<string> StoredColumns()
		{
			BeforeSave();
			return m_Values.Keys.Cast<string>().Where(c => m_Table.Stored.Contains(c) && !c.Equals(m_Table.Key, StringComparison.OrdinalIgnoreCase)).ToList();
		}

		public virtual Result Add()
		{
			List<string> columns = StoredColumns();
			Database.Execute("INSERT INTO " + m_Table.Name + " (" + string.Join(", ", columns) + ") VALUES ("
				+ string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", columns.Select(c => m_Values[c]).ToArray());
			Key = (int)Database.LastKey();
			Result result = Result.Success;
			if (ProcessCollectionsRecursively)
			{
				foreach (ComponentCollection children in m_Children)
				{
					result += children.AddAll(Key);
				}
			}
			return result;
		}

		public Result Update()
		{
			List<string> columns = StoredColumns();
			int changed = Database.Execute("UPDATE " + m_Table.Name + " SET " + string.Join(", ", columns.Select((c, i) => c + " = @p" + i))
				+ " WHERE " + m_Table.Key + " = @p" + columns.Count, columns.Select(c => m_Values[c]).Concat(new object[] { Key }).ToArray());
			return changed == 0 ? new Result(2018, ResultSeverity.Error, "The record was changed or deleted by another user.") : Result.Success;
		}

		/// <summary>
		/// Deletes the row; a table with a deleted flag keeps the row and sets the flag.
		/// </summary>
		public Result Delete()
		{
			string sql = m_Table.Stored.Contains("ISDELETED")
				? "UPDATE " + m_Table.Name + " SET ISDELETED = 1 WHERE ISDELETED = 0 AND "
				: "DELETE FROM " + m_Table.Name + " WHERE ";
			int changed = Database.Execute(sql + m_Table.Key + " = @p0", Key);
			if (changed == 0)
			{
				return new Result(2018, ResultSeverity.Error, "The record was changed or deleted by another user.");
			}
			Set("ISDELETED", 1);
			return Result.Success;
		}

		#endregion

		public Result Clear()
		{
			Fill(new Hashtable(), false);
			foreach (ComponentCollection children in m_Children)
			{
				children.Clear();
			}
			return Result.Success;
		}

		public Result CopyFrom(Component other)
		{
			m_Values = new Hashtable(other.m_Values, StringComparer.OrdinalIgnoreCase);
			foreach (KeyValuePair<string, Component> reference in other.m_References)
			{
				m_References[reference.Key].CopyFrom(reference.Value);
			}
			return Result.Success;
		}

		public void BeginTransaction(string name)
		{
			Database.BeginTransaction(name);
		}

		public Result CommitTransaction(string name)
		{
			return Database.CommitTransaction(name);
		}

		public void RollBackTransaction(string name)
		{
			Database.RollBackTransaction(name);
		}
	}

	/// <summary>
	/// Components of one kind: the children of a parent component (through a column of theirs that
	/// holds its key), or the rows of a query.
	/// </summary>
	public class ComponentCollection : IEnumerable
	{
		protected readonly ArrayList m_Items = new ArrayList();
		private readonly string m_Component;
		private readonly Func<Component> m_New;
		private readonly Component m_Parent;
		private readonly string m_ParentColumn;

		protected ComponentCollection(string component, Func<Component> newElement, Component parent, string parentColumn)
		{
			m_Component = component;
			m_New = newElement;
			m_Parent = parent;
			m_ParentColumn = parentColumn;
		}

		/// <summary>
		/// When set, the children are saved under their parent's key.
		/// </summary>
		public bool UseParentLineage { get; set; }

		public int Count
		{
			get { return m_Items.Count; }
		}

		public object this[int index]
		{
			get { return m_Items[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		public void RemoveAt(int index)
		{
			m_Items.RemoveAt(index);
		}

		public Result Remove(object component)
		{
			if (!m_Items.Contains(component))
			{
				return Result.NoDataFound;
			}
			m_Items.Remove(component);
			return Result.Success;
		}

		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}

		/// <summary>
		/// Loads the parent's children, those not deleted.
		/// </summary>
		public Result Load()
		{
			m_Items.Clear();
			if (m_Parent == null || m_Parent.Key <= 0)
			{
				return Result.Success;
			}
			Component probe = m_New();
			string where = m_ParentColumn + " = @p0" + (probe.Table.Stored.Contains("ISDELETED") ? " AND ISDELETED = 0" : "");
			return Fill(Database.Query("SELECT * FROM " + probe.Table.Name + " WHERE " + where + " ORDER BY " + probe.Table.Key, new object[] { m_Parent.Key }));
		}

		public Result Load(DBOperativeCollection where)
		{
			return Load(null, where, null);
		}

		public Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order)
		{
			int dot = m_Component.LastIndexOf('.');
			List<object> values = new List<object>();
			SqlQuery query = new SqlQuery(m_Component.Substring(0, dot), m_Component.Substring(dot + 1), values);
			return Fill(Database.Query(query.Select(select, where, null, order), values));
		}

		internal Result Fill(IEnumerable<Hashtable> rows)
		{
			m_Items.Clear();
			foreach (Hashtable row in rows)
			{
				Component component = m_New();
				component.Fill(row, true);
				m_Items.Add(component);
			}
			return Result.Success;
		}

		protected void AddInMemory(Component component)
		{
			m_Items.Add(component);
		}

		/// <summary>
		/// Adds every child to the database, under the parent's key where the lineage is kept.
		/// </summary>
		internal Result AddAll(int parentKey)
		{
			Result result = Result.Success;
			foreach (Component component in m_Items)
			{
				if (UseParentLineage) component.SetReferenceKey(m_ParentColumn, parentKey);
				result += component.Add();
			}
			return result;
		}

		public void BeginTransaction(string name)
		{
			Database.BeginTransaction(name);
		}

		public void CommitTransaction(string name)
		{
			Database.CommitTransaction(name);
		}

		public void RollBackTransaction(string name)
		{
			Database.RollBackTransaction(name);
		}
	}
}
