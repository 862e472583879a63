/*
 * Works out which of three pages shows a stock record's lot and serial details, loads that
 * record's lot information and opens the page in a modal window. SetDefaultValues registers the
 * lot-info collection in CompList under a fixed key. InitView later fetches it by the same key, so
 * the defaults must be set up before InitView runs. InitView loads the stock record, chooses the
 * page from the part's flags, loads the collection filtered by the stock key and then opens the
 * window.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Vehicle.Business;
using Welririx.Inventory.BusinessRules;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	/// Summary description for PartLotSerialApplet.
	/// </summary>
	public class PartLotSerialApplet : ChildVisualApplet
	{
		/// <summary>
		/// Empty until InitView picks a page, so PageUrl read before that ends in a bare slash
		/// after PagePath.
		/// </summary>
		private string _Page = "";

		/// <summary>
		/// SetDefaultValues stores the component under this key and InitView reads it back with it,
		/// so both must use the same string.
		/// </summary>
		private const string _partLotInfoCollection = "PartLotInfoCollection";
		private const string _serialAndLotPage    = "PartLotSerial.aspx";
		private const string _lotOnlyPage         = "PartLot.aspx";
		private const string _serialOnlyPage      = "PartSerial.aspx";


		private const int _height = 500;
		private const int _width = 700;

		#region Constructor

		public PartLotSerialApplet()
			: base()
		{
		}

		#endregion

		#region Events

		#region Override

		protected override string PageUrl
		{
			// For example, a part that is neither serialized nor lot-tracked gives PagePath +
			// "/PartLot.aspx".
			get { return PagePath + @"/" + _Page; }
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
		}

		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;
			res += base.SetDefaultValues();

			#region Setup component for screen
			IPartLotInfoCollection comp = NewComponent<IPartLotInfoCollection>();

			CompList.Add(comp, _partLotInfoCollection);
			#endregion
			return res;
		}

		#endregion

		#region Specific
		public Result InitView(int stockInformationKey)
		{
			Result result = Result.Success;

			// load the part.
			IStockInformation stockInformation = NewComponent<IStockInformation>(((IVisualApplet)this).AppletID, "stockInformation");
			stockInformation.StockInformationKey = stockInformationKey;
			result += stockInformation.LoadByKey();

			// A failed load or an empty one skips the page choice and the window, and the load
			// result is returned as it is.
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				// Serialized and lot-tracked gives the combined page, serialized only gives the
				// serial page, and not serialized gives the lot page whatever IsTrackedByLotNumber
				// holds.
				if (stockInformation.Part.IsSerialized)
				{
					if (stockInformation.Part.IsTrackedByLotNumber)
					{
						_Page = _serialAndLotPage;
					}
					else
					{
						_Page = _serialOnlyPage;
					}
				}
				else
				{
					_Page = _lotOnlyPage;
				}


				// open the window to display the PartLotInfo info
				IPartLotInfoCollection comp = CompList.GetById<IPartLotInfoCollection>(_partLotInfoCollection);
				
				DBOperativeCollection dbOperatives = new DBOperativeCollection();

				// Only lot info whose location part lots point at this stock key is loaded.
				dbOperatives.Add(new IDOperativeByCommonID("Inventory", "partLotInfo.LocationPartLots.StockInformation", ComparisonOperator.Equal, stockInformationKey));
				
				result += comp.Load(dbOperatives);

				if (result.IsSuccess)
				{
					// Plain assignment, so the returned result is the window-opening result, not
					// the running total.
					result = OpenModalWindow(PageUrl, _width, _height, LoadLocalString("WindowTitle"));
				}
			}

			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

			return result;
		}
		#endregion Specific

		#endregion
	} // End Class: PartLotSerialApplet
} // End Namespace: Welririx.Inventory.PartCatalogApplet
