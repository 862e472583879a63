// Stand-in for the framework's web controls (Welririx.UI.Web.Controls): the page classes that the
// module's views inherit, the controls in its markup, and the state of a grid.
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using WebControl = System.Web.UI.WebControls.WebControl;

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

		public Result AddCommand(object command)
		{
			throw new NotImplementedException();
		}
	}

	public class InfoViewerPage : Page
	{
	}

	public class Control : WebControl
	{
	}

	public class EditBox : WebControl
	{
		public event EventHandler TextChanged;

		public object Value { get; set; }
	}

	public class CheckBox : WebControl
	{
	}

	public class Button : WebControl
	{
	}

	public class Label : System.Web.UI.WebControls.Label
	{
	}

	public class GroupBox : WebControl
	{
	}

	public class NavigationBar : WebControl
	{
	}

	public class HTMLComments : WebControl
	{
		public event EventHandler TextChanged;
	}

	public class GridColumn : WebControl
	{
	}

	public class Grid : Control
	{
	}

	public class UserControlContainer : WebControl
	{
	}

	public class AssetControl : WebControl
	{
	}

	public class SearchGridLayout : WebControl
	{
	}

	public class TextTemplate : WebControl
	{
	}

	public class TabPane : WebControl
	{
	}

	public class TabPage : WebControl
	{
		public string Moniker { get; set; }
		public string AppletId { get; set; }
		public string Method { get; set; }

		public Result LoadContent(string ascxPath)
		{
			throw new NotImplementedException();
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

	public class DropDownBox : WebControl
	{
		public List<DropDownItem> Items { get; } = new List<DropDownItem>();
		public string DefaultValue { get; set; }
	}

	/// <summary>
	/// What a grid holds: its rows, the rows the user selected or changed, the keys of the rows
	/// the user deleted.
	/// </summary>
	public class GridState
	{
		public string ID { get; set; }
		public string Bind { get; set; }
		public List<GridRow> Rows { get; } = new List<GridRow>();
		public List<GridRow> SelectedRows { get; } = new List<GridRow>();
		public List<GridRow> UpdatedRows { get; } = new List<GridRow>();
		public ArrayList DeletedKeys { get; } = new ArrayList();

		public Result Refresh(bool reload)
		{
			throw new NotImplementedException();
		}

		public Result AcceptEdits()
		{
			throw new NotImplementedException();
		}

		public class GridRow
		{
			public GridCells Cells { get; } = new GridCells();
		}

		public class GridCells
		{
			private readonly Hashtable m_Cells = new Hashtable();

			public GridCell this[string column]
			{
				get { return m_Cells[column] as GridCell; }
			}
		}

		public class GridCell
		{
			public object Value { get; set; }
		}
	}
}
