// Stand-ins for the popups of other modules that the module opens by class name: the part and
// stock area lookups of the inventory setup module, and the agency unit type lookup of the
// asset management module. Each lists rows that hold its text (Popup.aspx) and hands the picked
// value back.
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	public abstract class PopupApplet : ChildVisualApplet
	{
		private string m_Find;
		private string m_Current;

		/// <summary>
		/// What a cancel hands back.
		/// </summary>
		protected object[] m_Cancel = { false };

		/// <summary>
		/// The rows' Value and Description; @p0 is the text looked for.
		/// </summary>
		protected abstract string Query { get; }

		protected virtual object[] Values
		{
			get { return new object[] { GetControlValue("ebFind") ?? "" }; }
		}

		/// <summary>
		/// Opens the popup searching for the text; the row whose value is current comes selected.
		/// </summary>
		protected Result Show(string find, string current = null)
		{
			m_Find = find ?? "";
			m_Current = current;
			Host.Push(this, PagePath + "/Popup.aspx", "modal", null);
			return Result.Success;
		}

		protected internal override Result InitialLoad()
		{
			SetControlValue("ebFind", m_Find);
			Result result = Search();
			GridState state = (GridState)GetControlValue("gdPopup");
			state.SelectedRows.AddRange(state.Rows.Where(r => Equals(r.Cells["Value"].Value, m_Current)));
			return result;
		}

		public Result Search()
		{
			DataTablePager table = new DataTablePager();
			Database.Fill(table, Query, Values);
			((GridState)GetControlValue("gdPopup")).Fill(table);
			return Result.Success;
		}

		public Result Select()
		{
			GridState state = (GridState)GetControlValue("gdPopup");
			return state.SelectedRows.Count == 0 ? Result.NoDataFound : Host.Close(this, new[] { state.SelectedRows[0].Cells["Value"].Value });
		}

		public Result Cancel()
		{
			return Host.Close(this, m_Cancel);
		}
	}
}

namespace Welririx.Inventory.Setup
{
	public class PartPopupApplet : PopupApplet
	{
		public Result InitView(string partNumber)
		{
			return Show(partNumber);
		}

		protected override string Query
		{
			get { return "SELECT PRTNUM AS Value, DESCR AS Description FROM PRTCAT WHERE ISDELETED = 0 AND PRTNUM LIKE '%' || @p0 || '%' ORDER BY PRTNUM"; }
		}
	}

	public class StockAreaPopupApplet : PopupApplet
	{
		public override Result InitView()
		{
			return Show("");
		}

		public Result InitView(bool popup, string stockArea)
		{
			return Show(stockArea);
		}

		protected override string Query
		{
			get { return "SELECT STKAREA AS Value, CASE LOCREQ WHEN 1 THEN 'locations required' ELSE '' END AS Description FROM STOCKAREA WHERE ISDELETED = 0 AND STKAREA LIKE '%' || @p0 || '%' ORDER BY STKAREA"; }
		}
	}
}

namespace Welririx.AssetManagement.AgencyDefined
{
	/// <summary>
	/// The unit types of an agency's asset type; a cancel hands nothing back.
	/// </summary>
	public class AgencyUnitTypePopupApplet : PopupApplet
	{
		private int m_AssetType;

		public Result InitView(int assetType, string unitType)
		{
			m_AssetType = assetType;
			m_Cancel = new object[0];
			return Show("", unitType);
		}

		protected override object[] Values
		{
			get { return base.Values.Concat(new object[] { m_AssetType }).ToArray(); }
		}

		protected override string Query
		{
			get { return "SELECT CODE AS Value, DESCR AS Description FROM UNITTYPE WHERE ASSETTYPE = @p1 AND CODE LIKE '%' || @p0 || '%' ORDER BY CODE"; }
		}
	}
}
