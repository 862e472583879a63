// Stand-in for the framework's web controls (Welririx.UI.Web.Controls): the page classes that the
// module's views inherit, the controls in its markup (plain System.Web controls rendering plain
// HTML, their values kept by the host), and the state of a grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using WebControl = System.Web.UI.WebControls.WebControl;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A control of the framework: what it is bound to, the applet method it fires, and its value.
	/// </summary>
	internal interface IFrameworkControl
	{
		string Bind { get; }
		string Method { get; }
		bool Required { get; }
		bool HasValue { get; }
		bool IsInput { get; }
		object MarkupValue { get; }
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A page of an applet's view.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		public string HeaderTitle { get; set; }

		/// <summary>
		/// The file name of the page, e.g. "AddToCatalog.aspx".
		/// </summary>
		public string ViewPage
		{
			get { return System.IO.Path.GetFileName(Request.FilePath); }
		}

		public bool IsClean { get; set; }

		/// <summary>
		/// Sends a command to the page: shown to the user, and a button's disabling applied.
		/// </summary>
		public Result AddCommand(object command)
		{
			CmdSetValidationMsg validation = command as CmdSetValidationMsg;
			CmdSetInternalButtonDisabled disable = command as CmdSetInternalButtonDisabled;
			Host.Recorded.Add(validation != null ? "validation " + validation.ControlId + ": " + validation.Message : "command: " + command);
			WebControl button = disable == null ? null : Host.Find(this, disable.ButtonId) as WebControl;
			if (button != null) button.Enabled = !disable.Disabled;
			return Result.Success;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Host.PageLoaded(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<html><head><title>" + HttpUtility.HtmlEncode(HeaderTitle) + "</title></head><body>");
			base.Render(writer);
			writer.Write("</body></html>");
			Host.PageRendered();
		}
	}

	public class InfoViewerPage : Page
	{
	}

	/// <summary>
	/// The base of the framework's controls; the controls inside one in markup are its children.
	/// </summary>
	[ParseChildren(false), PersistChildren(true)]
	public class FrameworkControl : WebControl, IFrameworkControl
	{
		private object m_Value;

		public FrameworkControl()
			: base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>
		/// The component property shown: a component of the applet's list, then a property path.
		/// </summary>
		public string Bind { get; set; }

		/// <summary>
		/// The applet method the control fires.
		/// </summary>
		public string Method { get; set; }

		public bool Required { get; set; }

		/// <summary>
		/// The caption.
		/// </summary>
		public string Text { get; set; }

		internal virtual bool HasValue { get { return false; } }
		internal virtual bool IsInput { get { return HasValue; } }
		internal virtual object MarkupValue { get { return null; } }
		bool IFrameworkControl.HasValue { get { return HasValue; } }
		bool IFrameworkControl.IsInput { get { return IsInput; } }
		object IFrameworkControl.MarkupValue { get { return MarkupValue; } }

		/// <summary>
		/// The control's value, kept by the host for the view.
		/// </summary>
		protected object FrameValue
		{
			get { return Host.Current == null ? m_Value : Host.Current.Values[Host.KeyOf(this)]; }
			set
			{
				if (Host.Current == null) m_Value = value;
				else Host.Current.Values[Host.KeyOf(this)] = value;
			}
		}

		protected string Encode(object value)
		{
			return HttpUtility.HtmlAttributeEncode(Convert.ToString(value));
		}

		protected string Attributes(string type)
		{
			return " id=\"" + Encode(Host.KeyOf(this)) + "\"" + (type == null ? "" : " type=\"" + type + "\"")
				+ (Enabled ? "" : " disabled=\"disabled\"") + (Required ? " data-required=\"true\"" : "")
				+ (Method == null ? "" : " data-method=\"" + Encode(Method) + "\"") + (Bind == null ? "" : " data-bind=\"" + Encode(Bind) + "\"");
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div" + Attributes(null) + ">" + (Text == null ? "" : "<span>" + HttpUtility.HtmlEncode(Text) + "</span>"));
			RenderChildren(writer);
			writer.Write("</div>");
		}
	}

	public class Control : FrameworkControl
	{
	}

	public class EditBox : FrameworkControl
	{
		public event EventHandler TextChanged;

		public object Value
		{
			get { return FrameValue; }
			set { FrameValue = value; }
		}

		internal override bool HasValue { get { return true; } }

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<label>" + HttpUtility.HtmlEncode(Text ?? ID) + " <input" + Attributes("text") + " value=\"" + Encode(Value) + "\" /></label>");
		}
	}

	public class CheckBox : FrameworkControl
	{
		public bool Checked { get; set; }

		internal override bool HasValue { get { return true; } }
		internal override object MarkupValue { get { return Checked; } }

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<label><input" + Attributes("checkbox") + (true.Equals(FrameValue) ? " checked=\"checked\"" : "") + " /> " + HttpUtility.HtmlEncode(Text ?? ID) + "</label>");
		}
	}

	public class Button : FrameworkControl
	{
		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<button" + Attributes(null) + ">" + HttpUtility.HtmlEncode(Text ?? Method) + "</button>");
		}
	}

	public class Label : System.Web.UI.WebControls.Label, IFrameworkControl
	{
		public string Bind { get; set; }
		string IFrameworkControl.Method { get { return null; } }
		bool IFrameworkControl.Required { get { return false; } }
		bool IFrameworkControl.HasValue { get { return Bind != null; } }
		bool IFrameworkControl.IsInput { get { return false; } }
		object IFrameworkControl.MarkupValue { get { return Text; } }

		protected override void Render(HtmlTextWriter writer)
		{
			object value = Bind != null && Host.Current != null ? Host.Current.Values[Host.KeyOf(this)] : Text;
			writer.Write("<span id=\"" + HttpUtility.HtmlAttributeEncode(ID) + "\">" + value + "</span>");
		}
	}

	public class GroupBox : FrameworkControl
	{
	}

	public class NavigationBar : FrameworkControl
	{
	}

	public class HTMLComments : FrameworkControl
	{
		public event EventHandler TextChanged;

		internal override bool HasValue { get { return true; } }

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<textarea" + Attributes(null) + ">" + HttpUtility.HtmlEncode(Convert.ToString(FrameValue)) + "</textarea>");
		}
	}

	/// <summary>
	/// A column of a grid: the cell shows the row component's property Bind; Key marks the column
	/// whose value is the row's key.
	/// </summary>
	public class GridColumn : WebControl
	{
		public string Bind { get; set; }
		public bool Key { get; set; }
		public string Text { get; set; }
	}

	public class Grid : Control
	{
		/// <summary>
		/// The applet method that deletes the grid's deleted rows; DeleteGridRows where none is named.
		/// </summary>
		public string DeleteMethod { get; set; }

		/// <summary>
		/// The applet method that takes the grid's edited rows; UpdateGridRows where none is named.
		/// </summary>
		public string UpdateMethod { get; set; }

		/// <summary>
		/// The component a search grid's rows are, e.g. "Inventory.PartCatalog".
		/// </summary>
		public string Component { get; set; }

		internal override bool HasValue { get { return true; } }
		internal override bool IsInput { get { return false; } }
		internal override object MarkupValue { get { return new GridState { ID = Host.KeyOf(this), Bind = Bind }; } }

		internal IEnumerable<GridColumn> Columns
		{
			get { return Controls.OfType<GridColumn>(); }
		}

		protected override void Render(HtmlTextWriter writer)
		{
			GridState state = FrameValue as GridState ?? new GridState();
			writer.Write("<table" + Attributes(null) + "><tr>" + string.Concat(state.Columns.Select(c => "<th>" + HttpUtility.HtmlEncode(c) + "</th>")) + "</tr>");
			foreach (GridState.GridRow row in state.Rows)
			{
				writer.Write("<tr" + (state.SelectedRows.Contains(row) ? " class=\"selected\"" : "") + ">"
					+ string.Concat(state.Columns.Select(c => "<td>" + HttpUtility.HtmlEncode(Convert.ToString(row.Cells[c].Value)) + "</td>")) + "</tr>");
			}
			writer.Write("</table>");
		}
	}

	public class UserControlContainer : FrameworkControl
	{
	}

	/// <summary>
	/// Chooses an asset type: its drop-down (id_ddl) lists the types, NONE first.
	/// </summary>
	public class AssetControl : FrameworkControl
	{
		public const string NONE = "Welririx.AssetManagement.AssetControl_NULLApplet";

		/// <summary>
		/// The drop-down's bind and the method its choice fires.
		/// </summary>
		public string TypeBind { get; set; }
		public string TypeMethod { get; set; }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			DropDownBox types = new DropDownBox { ID = ID + "_ddl", Bind = TypeBind, Method = TypeMethod, Text = Text };
			types.Items.Add(new DropDownItem("(none)", NONE));
			types.Items.AddRange(Database.Query("SELECT ASSETTYPE, DESCR FROM ASSETTYPE ORDER BY ASSETTYPE", new object[0])
				.Select(r => new DropDownItem(Convert.ToString(r["DESCR"]), Convert.ToString(r["ASSETTYPE"]))));
			Controls.Add(types);
		}
	}

	public class SearchGridLayout : FrameworkControl
	{
	}

	public class TextTemplate : FrameworkControl
	{
	}

	/// <summary>
	/// Holds tab pages, and nothing else.
	/// </summary>
	public class TabPane : FrameworkControl
	{
		protected override void AddParsedSubObject(object obj)
		{
			if (obj is TabPage) base.AddParsedSubObject(obj);
		}
	}

	/// <summary>
	/// A tab: the applet (Moniker) and rule (Method) that fill it, and the view loaded into it.
	/// </summary>
	public class TabPage : FrameworkControl
	{
		public string Moniker { get; set; }
		public string AppletId { get; set; }

		public Result LoadContent(string ascxPath)
		{
			if (Host.Current != null) Host.Current.Contents[ID] = ascxPath;
			Controls.Clear();
			Controls.Add(Page.LoadControl(ascxPath));
			return Result.Success;
		}
	}

	public class DropDownItem
	{
		public DropDownItem(string display, string value)
		{
			Display = display;
			Value = value;
		}

		public DropDownItem(string display, string value, object tag)
			: this(display, value)
		{
		}

		public string Display { get; private set; }
		public string Value { get; private set; }
	}

	public class DropDownBox : FrameworkControl
	{
		private List<DropDownItem> m_Items = new List<DropDownItem>();
		private string m_DefaultValue;

		public List<DropDownItem> Items
		{
			get { return m_Items; }
		}

		/// <summary>
		/// The value chosen when none is.
		/// </summary>
		public string DefaultValue
		{
			set
			{
				m_DefaultValue = value;
				if (FrameValue == null) FrameValue = value;
			}
		}

		internal override bool HasValue { get { return true; } }

		internal object[] ItemsState
		{
			get { return new object[] { m_Items, m_DefaultValue }; }
			set
			{
				m_Items = (List<DropDownItem>)value[0];
				m_DefaultValue = (string)value[1];
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string value = Convert.ToString(FrameValue ?? m_DefaultValue);
			writer.Write("<select" + Attributes(null) + ">" + string.Concat(m_Items.Select(i => "<option value=\"" + Encode(i.Value) + "\""
				+ (i.Value == value ? " selected=\"selected\"" : "") + ">" + HttpUtility.HtmlEncode(i.Display) + "</option>")) + "</select>");
		}
	}

	/// <summary>
	/// What a grid holds: its rows, the rows the user selected or changed, the keys of the rows
	/// the user deleted.
	/// </summary>
	[Serializable]
	public class GridState
	{
		private readonly List<GridRow> m_Deleted = new List<GridRow>();

		public string ID { get; set; }
		public string Bind { get; set; }
		public List<string> Columns { get; } = new List<string>();
		public List<GridRow> Rows { get; } = new List<GridRow>();
		public List<GridRow> SelectedRows { get; } = new List<GridRow>();
		public List<GridRow> UpdatedRows { get; } = new List<GridRow>();
		public ArrayList DeletedKeys { get; } = new ArrayList();

		/// <summary>
		/// Where a refresh takes the rows from.
		/// </summary>
		internal Func<IEnumerable<GridRow>> Source { get; set; }

		/// <summary>
		/// Takes a bound collection's components as rows, a cell a column's property.
		/// </summary>
		internal void Fill(Grid grid, Func<IEnumerable> items)
		{
			List<GridColumn> columns = grid.Columns.ToList();
			Columns.Clear();
			Columns.AddRange(columns.Select(c => c.ID));
			Source = () => (items() ?? new object[0]).Cast<object>().Select(item =>
			{
				GridRow row = new GridRow { Component = item };
				foreach (GridColumn column in columns)
				{
					object value = column.Bind == null ? null : Host.Bound(item, column.Bind);
					row.Cells.Set(column.ID, value);
					row.Binds[column.ID] = column.Bind;
					if (column.Key) row.Key = value;
				}
				return row;
			}).ToList();
			Refresh(true);
		}

		/// <summary>
		/// Takes a table's rows, each cell by its column's name and caption.
		/// </summary>
		internal void Fill(System.Data.DataTable table)
		{
			Columns.Clear();
			Columns.AddRange(table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
			List<GridRow> rows = table.Rows.Cast<System.Data.DataRow>().Select(r =>
			{
				GridRow row = new GridRow { Key = r[0] };
				foreach (System.Data.DataColumn column in table.Columns)
				{
					row.Cells.Set(column.ColumnName, r[column] is DBNull ? null : r[column]);
					if (column.Caption != column.ColumnName) row.Cells.Alias(column.Caption, column.ColumnName);
				}
				return row;
			}).ToList();
			Source = () => rows;
			Refresh(true);
		}

		/// <summary>
		/// Takes the rows anew; the selection, edits and deletions are done with.
		/// </summary>
		public Result Refresh(bool reload)
		{
			if (Source != null)
			{
				Rows.Clear();
				Rows.AddRange(Source());
			}
			SelectedRows.Clear();
			UpdatedRows.Clear();
			DeletedKeys.Clear();
			m_Deleted.Clear();
			return Result.Success;
		}

		public Result AcceptEdits()
		{
			UpdatedRows.Clear();
			return Result.Success;
		}

		internal void Delete(GridRow row)
		{
			Rows.Remove(row);
			m_Deleted.Add(row);
			DeletedKeys.Add(row.Key);
		}

		/// <summary>
		/// The component of a deleted row.
		/// </summary>
		internal Component Component(object key)
		{
			return m_Deleted.Where(r => Equals(r.Key, key)).Select(r => r.Component as Component).FirstOrDefault();
		}

		[Serializable]
		public class GridRow
		{
			public GridCells Cells { get; } = new GridCells();
			internal object Component { get; set; }
			internal object Key { get; set; }
			internal Dictionary<string, string> Binds { get; } = new Dictionary<string, string>();

			/// <summary>
			/// Puts the edited cells into the row's component.
			/// </summary>
			internal void Apply()
			{
				foreach (KeyValuePair<string, string> bind in Binds.Where(b => b.Value != null))
				{
					Host.SetBound(Component, bind.Value, Cells[bind.Key].Value);
				}
			}

			public override string ToString()
			{
				return Cells.ToString();
			}
		}

		/// <summary>
		/// The cells of a row, by column name (and by caption, for a search's columns).
		/// </summary>
		[Serializable]
		public class GridCells
		{
			private readonly List<KeyValuePair<string, GridCell>> m_Cells = new List<KeyValuePair<string, GridCell>>();

			public GridCell this[string column]
			{
				get { return m_Cells.Where(c => c.Key == column).Select(c => c.Value).FirstOrDefault(); }
			}

			internal void Alias(string caption, string column)
			{
				m_Cells.Add(new KeyValuePair<string, GridCell>(caption, this[column]));
			}

			/// <summary>
			/// Sets a cell; an empty value is held as "", as a posted grid state holds it.
			/// </summary>
			internal void Set(string column, object value)
			{
				GridCell cell = this[column];
				if (cell == null) m_Cells.Add(new KeyValuePair<string, GridCell>(column, cell = new GridCell()));
				cell.Value = value ?? string.Empty;
			}

			public override string ToString()
			{
				return string.Join(" ", m_Cells.GroupBy(c => c.Value).Select(g => string.Join("/", g.Select(c => c.Key)) + "=" + g.Key.Value));
			}
		}

		[Serializable]
		public class GridCell
		{
			public object Value { get; set; }
		}
	}
}
