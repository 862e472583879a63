// Stand-in for the business components of the inventory module (parts, kit parts, substitutes,
// stock areas, locations, stock records and their lots, reservations) and of the asset,
// materials and work management modules, created by class name and kept in the stand-in
// database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.AssetManagement;

namespace Welririx.Inventory
{
	/// <summary>
	/// A row of a query, read by column name.
	/// </summary>
	public class Row : Component
	{
		public Row(string component)
			: base(component)
		{
		}
	}

	internal static class Failure
	{
		public static Result Of(int code, string message)
		{
			return new Result(code, ResultSeverity.Error, message);
		}
	}

	public class PartCatalog : Component, IPartCatalog
	{
		private readonly PartClassificationOf m_Classification;
		private readonly KitPartCollection m_KitParts;
		private readonly PartSubstituteCollection m_SubstituteParts;
		private readonly PartSubstituteCollection m_PartsSubstitutedFor;
		private readonly StockInformationCollection m_StockInformation;
		private readonly AssociatedPartCollection m_AssociatedAssets;

		public PartCatalog()
			: base("Inventory.PartCatalog")
		{
			m_Classification = new PartClassificationOf(this);
			m_KitParts = Children(new KitPartCollection(this));
			m_SubstituteParts = Children(new PartSubstituteCollection(this, "PRTKEY"));
			m_PartsSubstitutedFor = Children(new PartSubstituteCollection(this, "SUBPRTKEY"));
			m_StockInformation = Children(new StockInformationCollection(this));
			m_AssociatedAssets = Children(new AssociatedPartCollection(this));
		}

		public int PartKey { get { return Key; } set { Key = value; } }
		public string PartNumber { get { return Get<string>("PRTNUM"); } set { Set("PRTNUM", value); } }
		public string Description { get { return Get<string>("DESCR"); } set { Set("DESCR", value); } }
		public IPartClassification PartClassification { get { return m_Classification; } }
		public string PartSubClass { get { return Get<string>("SUBCLASS"); } set { Set("SUBCLASS", value); } }
		public string UnitOfWeight { get { return Get<string>("UOW"); } set { Set("UOW", value); } }
		public double QuantityPerUnitOfWeight { get { return Get<double>("QTYUOW"); } set { Set("QTYUOW", value); } }
		public string UnitOfStock { get { return Get<string>("UOS"); } set { Set("UOS", value); } }
		public double QuantityPerUnitOfStock { get { return Get<double>("QTYUOS"); } set { Set("QTYUOS", value); } }
		public string HazardCode { get { return Get<string>("HAZCODE"); } set { Set("HAZCODE", value); } }
		public string ObjectCode { get { return Get<string>("OBJCODE"); } set { Set("OBJCODE", value); } }
		public string LedgerCode { get { return Get<string>("LEDGERCODE"); } set { Set("LEDGERCODE", value); } }
		public int ShelfLife { get { return Get<int>("SHELFLIFE"); } set { Set("SHELFLIFE", value); } }
		public int LeadTime { get { return Get<int>("LEADTIME"); } set { Set("LEADTIME", value); } }
		public string LastPurchased { get { return Get<string>("LASTPURCH"); } }
		public double StandardCost { get { return Get<double>("STDCOST"); } set { Set("STDCOST", value); } }
		public bool IsCritical { get { return Get<bool>("ISCRIT"); } set { Set("ISCRIT", value); } }
		public string Comments { get { return Get<string>("COMMENTS"); } set { Set("COMMENTS", value); } }
		public bool IsKit { get { return Get<bool>("ISKIT"); } set { Set("ISKIT", value); } }
		public bool IsStocked { get { return Get<bool>("ISSTOCKED"); } set { Set("ISSTOCKED", value); } }
		public bool IsSerialized { get { return Get<bool>("ISSERIAL"); } set { Set("ISSERIAL", value); } }
		public bool IsTrackedByLotNumber { get { return Get<bool>("ISLOT"); } set { Set("ISLOT", value); } }
		public int IsDeleted { get { return Get<int>("ISDELETED"); } set { Set("ISDELETED", value); } }
		public string AddedBy { get { return Get<string>("ADDBY"); } set { Set("ADDBY", value); } }
		public DateTime AddedDateTime { get { return Get<DateTime>("ADDDTTM"); } set { Set("ADDDTTM", value); } }

		public IKitPartCollection KitParts { get { return m_KitParts; } }
		public IPartSubstituteCollection SubstituteParts { get { return m_SubstituteParts; } }
		public IPartSubstituteCollection PartsSubstitutedFor { get { return m_PartsSubstitutedFor; } }
		public IStockInformationCollection PartStockInformation { get { return m_StockInformation; } }
		public IAssociatedPartCollection AssociatedAssets { get { return m_AssociatedAssets; } }

		public Result LoadByID()
		{
			return LoadByNaturalID("PRTNUM");
		}

		/// <summary>
		/// Refuses (6011) a number that a part not deleted already has.
		/// </summary>
		public override Result Add()
		{
			if (Database.Query("SELECT PRTKEY FROM PRTCAT WHERE PRTNUM = @p0 COLLATE NOCASE AND ISDELETED = 0", new object[] { PartNumber }).Count > 0)
			{
				return Failure.Of(6011, "A part with number " + PartNumber + " already exists.");
			}
			return base.Add();
		}

		private class PartClassificationOf : IPartClassification
		{
			private readonly PartCatalog m_Part;

			public PartClassificationOf(PartCatalog part)
			{
				m_Part = part;
			}

			public string Code { get { return m_Part.Get<string>("CLASSCODE"); } set { m_Part.Set("CLASSCODE", value); } }
		}
	}

	public class KitPart : Component, IKitPart
	{
		public KitPart()
			: base("Inventory.KitPart")
		{
			Reference("PRTKEY", new PartCatalog());
			Reference("KITPRTKEY", new PartCatalog());
		}

		/// <summary>
		/// The kit that the part belongs to.
		/// </summary>
		public IPartCatalog Part { get { return (IPartCatalog)Referenced("PRTKEY"); } }

		/// <summary>
		/// The part in the kit.
		/// </summary>
		public IPartCatalog Kit { get { return (IPartCatalog)Referenced("KITPRTKEY"); } }

		public double Quantity { get { return Get<double>("QUANTITY"); } set { Set("QUANTITY", value); } }
		public string AddedBy { get { return Get<string>("ADDBY"); } set { Set("ADDBY", value); } }
		public DateTime AddedDateTime { get { return Get<DateTime>("ADDDTTM"); } set { Set("ADDDTTM", value); } }

		/// <summary>
		/// Refuses a part in its own kit and a part already in the kit; else adds it.
		/// </summary>
		public Result ValidateAndAdd()
		{
			if (Kit.PartKey == Part.PartKey)
			{
				return Failure.Of(6020, "A part cannot be in its own kit.");
			}
			if (Database.Query("SELECT KITPARTKEY FROM KITPART WHERE PRTKEY = @p0 AND KITPRTKEY = @p1", new object[] { Part.PartKey, Kit.PartKey }).Count > 0)
			{
				return Failure.Of(6021, "Part " + Kit.PartNumber + " is already in the kit.");
			}
			return Add();
		}
	}

	internal class KitPartCollection : ComponentCollection, IKitPartCollection
	{
		public KitPartCollection(PartCatalog kit)
			: base("Inventory.KitPart", () => new KitPart(), kit, "PRTKEY")
		{
		}

		public Result ValidateAndAdd(IKitPart kitPart)
		{
			if (this.Cast<IKitPart>().Any(k => k.Kit.PartKey == kitPart.Kit.PartKey))
			{
				return Failure.Of(6021, "Part " + kitPart.Kit.PartNumber + " is already in the kit.");
			}
			AddInMemory((Component)kitPart);
			return Result.Success;
		}
	}

	public class PartSubstitute : Component, IPartSubstitute
	{
		public PartSubstitute()
			: base("Inventory.PartSubstitute")
		{
			Reference("PRTKEY", new PartCatalog());
			Reference("SUBPRTKEY", new PartCatalog());
		}

		public IPartCatalog Part { get { return (IPartCatalog)Referenced("PRTKEY"); } }
		public IPartCatalog Substitute { get { return (IPartCatalog)Referenced("SUBPRTKEY"); } }
		public string AddedBy { get { return Get<string>("ADDBY"); } set { Set("ADDBY", value); } }
		public DateTime AddedDateTime { get { return Get<DateTime>("ADDDTTM"); } set { Set("ADDDTTM", value); } }

		/// <summary>
		/// Refuses a part as its own substitute and a substitute already there; else adds it.
		/// </summary>
		public Result AddSubstitutePart()
		{
			if (Substitute.PartKey == Part.PartKey)
			{
				return Failure.Of(6022, "A part cannot substitute for itself.");
			}
			if (Database.Query("SELECT PRTSUBKEY FROM PRTSUB WHERE PRTKEY = @p0 AND SUBPRTKEY = @p1", new object[] { Part.PartKey, Substitute.PartKey }).Count > 0)
			{
				return Failure.Of(6023, "Part " + Substitute.PartNumber + " is already a substitute for part " + Part.PartNumber + ".");
			}
			return Add();
		}
	}

	/// <summary>
	/// A part's substitutes (their PRTKEY is the part's) or the parts it substitutes for (their
	/// SUBPRTKEY is).
	/// </summary>
	internal class PartSubstituteCollection : ComponentCollection, IPartSubstituteCollection
	{
		public PartSubstituteCollection(PartCatalog part, string parentColumn)
			: base("Inventory.PartSubstitute", () => new PartSubstitute(), part, parentColumn)
		{
		}

		public Result ValidateAndAdd(IPartSubstitute substitute, string mode)
		{
			Func<IPartSubstitute, IPartCatalog> other = s => mode == "sub" ? s.Substitute : s.Part;
			if (this.Cast<IPartSubstitute>().Any(s => other(s).PartKey == other(substitute).PartKey))
			{
				return Failure.Of(6023, "Part " + other(substitute).PartNumber + " is already in the list.");
			}
			AddInMemory((Component)substitute);
			return Result.Success;
		}
	}

	public class StockArea : Component, IStockArea
	{
		public StockArea()
			: base("Inventory.StockArea")
		{
		}

		public int StockAreaKey { get { return Key; } set { Key = value; } }
		string IStockArea.StockArea { get { return Get<string>("STKAREA"); } set { Set("STKAREA", value); } }
		public int IsDeleted { get { return Get<int>("ISDELETED"); } set { Set("ISDELETED", value); } }
		public bool LocationsRequired { get { return Get<bool>("LOCREQ"); } }
		public bool AreMultiplesPerLocationAllowed { get { return Get<bool>("MULTALLOW"); } }

		/// <summary>
		/// The employee who administers (buys for) the area; an empty id when there is none.
		/// </summary>
		public Employee StockAreaAdministrator { get { return new Employee(Get<string>("ADMINEMP") ?? ""); } }

		public Result LoadByID()
		{
			return LoadByNaturalID("STKAREA");
		}
	}

	public class StockLocation : Component, IStockLocation
	{
		public StockLocation()
			: base("Inventory.StockLocation")
		{
			Reference("STKAREAKEY", new StockArea());
		}

		public int StockLocationKey { get { return Key; } set { Key = value; } }
		public string LocationName { get { return Get<string>("STKLOC"); } set { Set("STKLOC", value); } }
		public int IsDeleted { get { return Get<int>("ISDELETED"); } set { Set("ISDELETED", value); } }
		public IStockArea StockArea { get { return (IStockArea)Referenced("STKAREAKEY"); } set { Reference("STKAREAKEY", (Component)value); } }

		/// <summary>
		/// Loads the location of that name (empty: the area's default location) in the area.
		/// </summary>
		public Result LoadByID()
		{
			if (StockArea.StockAreaKey <= 0)
			{
				StockArea.LoadByID();
			}
			return LoadByNaturalID("STKAREAKEY", "STKLOC");
		}

		public Result Load(Expression<Func<IStockLocation, bool>> where)
		{
			Func<IStockLocation, bool> test = where.Compile();
			foreach (Hashtable row in Database.Query("SELECT * FROM STOCKLOCATION ORDER BY STKLOCKEY", new object[0]))
			{
				StockLocation location = new StockLocation();
				location.Fill(row, false);
				if (test(location))
				{
					Fill(row, true);
					return Result.Success;
				}
			}
			return Result.NoDataFound;
		}
	}

	public class LocationPartLot : Component, IStockLotInfo
	{
		public LocationPartLot()
			: base("Inventory.LocationPartLot")
		{
		}

		public double Quantity { get { return Get<double>("QTY"); } }
	}

	internal class LocationPartLotCollection : ComponentCollection
	{
		public LocationPartLotCollection(StockInformation information)
			: base("Inventory.LocationPartLot", () => new LocationPartLot(), information, "STKINFOKEY")
		{
		}
	}

	public class StockInformation : Component, IStockInformation
	{
		private readonly AuditDefinitionOf m_AuditDefinition;
		private readonly LocationPartLotCollection m_Lots;

		public StockInformation()
			: base("Inventory.StockInformation")
		{
			Reference("PRTKEY", new PartCatalog());
			Reference("STKAREAKEY", new StockArea());
			Reference("STKLOCKEY", new StockLocation());
			Reference("AUDITAREAKEY", new StockArea());
			m_AuditDefinition = new AuditDefinitionOf(this);
			m_Lots = Children(new LocationPartLotCollection(this));
		}

		public int StockInformationKey { get { return Key; } set { Key = value; } }
		public IPartCatalog Part { get { return (IPartCatalog)Referenced("PRTKEY"); } set { Reference("PRTKEY", (Component)value); } }
		public IStockArea StockArea { get { return (IStockArea)Referenced("STKAREAKEY"); } set { Reference("STKAREAKEY", (Component)value); } }
		public IStockLocation StockLocation { get { return (IStockLocation)Referenced("STKLOCKEY"); } set { Reference("STKLOCKEY", (Component)value); } }
		public bool PrimaryLocation { get { return Get<bool>("PRIMLOC"); } set { Set("PRIMLOC", value); } }
		public string CostingMethod { get { return Get<string>("COSTMETHOD"); } set { Set("COSTMETHOD", value); } }
		public double QuantityOnHand { get { return Get<double>("QTYONHAND"); } }
		public double QuantityAvailable { get { return Get<double>("QTYAVAIL"); } }
		public double QuantityReserved { get { return Get<double>("QTYRESRV"); } }
		public bool AutoRequisitioned { get { return Get<bool>("AUTOREQ"); } set { Set("AUTOREQ", value); } }
		public bool CanBeOrdered { get { return Get<bool>("CANORDER"); } set { Set("CANORDER", value); } }
		public int BidPeriod { get { return Get<int>("BIDPERIOD"); } set { Set("BIDPERIOD", value); } }
		public int PurchaseOrderLeadTime { get { return Get<int>("POLEADTIME"); } set { Set("POLEADTIME", value); } }
		public double ReorderLevelConfidenceFactor { get { return Get<double>("CONFFACTOR"); } set { Set("CONFFACTOR", value); } }
		public double ReorderLevel { get { return Get<double>("REORDLVL"); } set { Set("REORDLVL", value); } }
		public double ReorderQuantity { get { return Get<double>("REORDQTY"); } set { Set("REORDQTY", value); } }
		public double MaximumQuantityOnHand { get { return Get<double>("MAXONHAND"); } set { Set("MAXONHAND", value); } }
		public double CarryCost { get { return Get<double>("CARRYCOST"); } set { Set("CARRYCOST", value); } }
		public double EstimatedYearlyUsage { get { return Get<double>("YEARLYUSE"); } set { Set("YEARLYUSE", value); } }
		public double SeasonalDemandExtraLevel { get { return Get<double>("SEASONLVL"); } set { Set("SEASONLVL", value); } }
		public double SeasonalDemandExtraQty { get { return Get<double>("SEASONQTY"); } set { Set("SEASONQTY", value); } }
		public string SeasonalDemandFrom { get { return Get<string>("SEASONFROM"); } set { Set("SEASONFROM", value); } }
		public string SeasonalDemandTo { get { return Get<string>("SEASONTO"); } set { Set("SEASONTO", value); } }
		public IAuditDefinition AuditDefinition { get { return m_AuditDefinition; } }
		public IEnumerable LocationLotStockInformation { get { return m_Lots; } }
		public int IsDeleted { get { return Get<int>("ISDELETED"); } set { Set("ISDELETED", value); } }
		public string AddedBy { get { return Get<string>("ADDBY"); } set { Set("ADDBY", value); } }
		public DateTime AddedDateTime { get { return Get<DateTime>("ADDDTTM"); } set { Set("ADDDTTM", value); } }

		public Result LoadByID()
		{
			return LoadByNaturalID("PRTKEY", "STKAREAKEY", "STKLOCKEY");
		}

		/// <summary>
		/// A record added without its part's key finds its part by number.
		/// </summary>
		public override Result Add()
		{
			if (Part.PartKey <= 0)
			{
				Part.LoadByID();
			}
			return base.Add();
		}

		/// <summary>
		/// Refuses an area that does not exist, a named location that does not, and a second
		/// record of the part at the same area and location.
		/// </summary>
		internal Result Validate()
		{
			Result place = ValidatePlace(this);
			if (place.HasFailed)
			{
				return place;
			}
			BeforeSave();
			if (Database.Query("SELECT STKINFOKEY FROM STOCKINFO WHERE PRTKEY = @p0 AND STKAREAKEY = @p1 AND IFNULL(STKLOCKEY, 0) = @p2 AND ISDELETED = 0 AND STKINFOKEY <> @p3",
				new object[] { Part.PartKey, StockArea.StockAreaKey, StockLocation.StockLocationKey, StockInformationKey }).Count > 0)
			{
				return Failure.Of(6032, "The part already has stock information at this stock area and location.");
			}
			return Result.Success;
		}

		/// <summary>
		/// Refuses an area that does not exist, and a named location that does not.
		/// </summary>
		internal static Result ValidatePlace(IStockInformation info)
		{
			if (info.StockArea.StockAreaKey <= 0)
			{
				return Failure.Of(6030, "Stock area " + info.StockArea.StockArea + " does not exist.");
			}
			if (info.StockLocation.StockLocationKey <= 0 && !string.IsNullOrEmpty(info.StockLocation.LocationName))
			{
				return Failure.Of(6031, "Stock location " + info.StockLocation.LocationName + " does not exist in stock area " + info.StockArea.StockArea + ".");
			}
			return Result.Success;
		}

		public Result ValidateAndAdd()
		{
			Result result = Validate();
			return result.IsSuccess ? Add() : result;
		}

		public Result ValidateAndUpdate()
		{
			Result result = Validate();
			return result.IsSuccess ? Update() : result;
		}

		public Result CopyFrom(IStockInformation other)
		{
			return base.CopyFrom((Component)other);
		}

		private class AuditDefinitionOf : IAuditDefinition
		{
			private readonly StockInformation m_Information;

			public AuditDefinitionOf(StockInformation information)
			{
				m_Information = information;
			}

			public string AuditCode { get { return m_Information.Get<string>("AUDITCODE") ?? ""; } }
			public IStockArea StockArea { get { return (IStockArea)m_Information.Referenced("AUDITAREAKEY"); } }
		}
	}

	public class StockInformationCollection : ComponentCollection, IStockInformationCollection
	{
		public StockInformationCollection()
			: this(null)
		{
		}

		internal StockInformationCollection(PartCatalog part)
			: base("Inventory.StockInformation", () => new StockInformation(), part, "PRTKEY")
		{
		}

		public Result Load(Expression<Func<Welririx.Inventory.Models.StockInformation, bool>> where)
		{
			Func<Welririx.Inventory.Models.StockInformation, bool> test = where.Compile();
			return Fill(Database.Query("SELECT * FROM STOCKINFO ORDER BY STKINFOKEY", new object[0]).Where(row => test(new Welririx.Inventory.Models.StockInformation
			{
				StockArea = Convert.ToInt32(row["STKAREAKEY"] ?? 0),
				StockLocation = Convert.ToInt32(row["STKLOCKEY"] ?? 0)
			})).ToList());
		}

		/// <summary>
		/// Adds a record, in memory until its part is saved; with validate, refuses an area that
		/// does not exist, a named location that does not, and a second record at the same area
		/// and location.
		/// </summary>
		public Result ValidateAndAdd(IStockInformation info, bool validate)
		{
			if (validate)
			{
				Result place = StockInformation.ValidatePlace(info);
				if (place.HasFailed)
				{
					return place;
				}
				if (this.Cast<IStockInformation>().Any(i => i.StockArea.StockAreaKey == info.StockArea.StockAreaKey
					&& string.Equals(i.StockLocation.LocationName ?? "", info.StockLocation.LocationName ?? "", StringComparison.OrdinalIgnoreCase)))
				{
					return Failure.Of(6032, "The part already has stock information at this stock area and location.");
				}
			}
			AddInMemory((Component)info);
			return Result.Success;
		}

		/// <summary>
		/// Deletes a record (one not saved yet only from the collection); one already gone is
		/// 2018. With validate, refuses a record whose lots hold stock.
		/// </summary>
		public Result DeleteAndValidate(IStockInformation info, bool validate)
		{
			if (validate && info.LocationLotStockInformation.Cast<IStockLotInfo>().Sum(l => l.Quantity) != 0)
			{
				return Failure.Of(6033, "The stock information has stock and cannot be deleted.");
			}
			Result result = info.StockInformationKey > 0 ? ((Component)info).Delete() : Result.Success;
			if (result.IsSuccess)
			{
				Remove(info);
			}
			return result;
		}
	}

	public class PartLotInfoCollection : ComponentCollection, IPartLotInfoCollection
	{
		public PartLotInfoCollection()
			: base("Inventory.PartLotInfo", () => new Row("Inventory.PartLotInfo"), null, null)
		{
		}
	}

	public class PartReserveTransactionCollection : ComponentCollection, IPartReserveTransactionCollection
	{
		public PartReserveTransactionCollection()
			: base("Inventory.PartReserveTransaction", () => new Row("Inventory.PartReserveTransaction"), null, null)
		{
		}
	}
}

namespace Welririx.AssetManagement
{
	public class AssetType : Component, IAssetType
	{
		public AssetType()
			: base("AssetManagement.AssetType")
		{
		}

		/// <summary>
		/// The asset type's code; setting it loads the type.
		/// </summary>
		int IAssetType.AssetType
		{
			get { return Key; }
			set
			{
				Key = value;
				LoadByKey();
			}
		}

		public string Description { get { return Get<string>("DESCR"); } }
		public string ComponentMoniker { get { return Get<string>("COMPMONIKER"); } }
		public string UnitTypeComponentMoniker { get { return Get<string>("UNITTYPEMONIKER"); } }

		/// <summary>
		/// The application's own asset types are system types; an agency's are not.
		/// </summary>
		public bool IsSystemType()
		{
			return Get<bool>("ISSYSTEM");
		}

		public bool HasAttribute(string attribute)
		{
			return Database.Query("SELECT ATTRIBUTE FROM ASSETTYPEATTR WHERE ASSETTYPE = @p0 AND ATTRIBUTE = @p1", new object[] { Key, attribute }).Count > 0;
		}
	}

	public class Asset : Component, IAsset
	{
		public Asset()
			: base("AssetManagement.Asset")
		{
			Reference("ASSETTYPE", new AssetType());
		}

		public int AssetKey { get { return Key; } set { Key = value; } }
		public string UnitID { get { return Get<string>("UNITID"); } }
		public IAssetType AssetType { get { return (IAssetType)Referenced("ASSETTYPE"); } }
	}

	public class AssociatedPart : Component, IAssociatedPart
	{
		public AssociatedPart()
			: base("AssetManagement.AssociatedPart")
		{
			Reference("ASSETKEY", new Asset());
			Reference("PRTKEY", new Welririx.Inventory.PartCatalog());
		}

		public IAsset Asset { get { return (IAsset)Referenced("ASSETKEY"); } }
		public Welririx.Inventory.IPartCatalog Part { get { return (Welririx.Inventory.IPartCatalog)Referenced("PRTKEY"); } }
		public double Quantity { get { return Get<double>("QUANTITY"); } set { Set("QUANTITY", value); } }
		public string Description { get { return Get<string>("DESCR"); } set { Set("DESCR", value); } }

		/// <summary>
		/// Refuses an asset already linked to the part; else links it.
		/// </summary>
		public Result AddAssociatedPart()
		{
			if (Database.Query("SELECT ASSOCPARTKEY FROM ASSOCPART WHERE ASSETKEY = @p0 AND PRTKEY = @p1", new object[] { Asset.AssetKey, Part.PartKey }).Count > 0)
			{
				return new Result(6040, ResultSeverity.Error, "The asset is already linked to the part.");
			}
			return Add();
		}
	}

	/// <summary>
	/// The assets linked to a part; they are always saved under the part's key.
	/// </summary>
	internal class AssociatedPartCollection : ComponentCollection, Welririx.Inventory.IAssociatedPartCollection
	{
		public AssociatedPartCollection(Welririx.Inventory.PartCatalog part)
			: base("AssetManagement.AssociatedPart", () => new AssociatedPart(), part, "PRTKEY")
		{
			UseParentLineage = true;
		}

		/// <summary>
		/// Adds a link in memory, its asset loaded to be shown.
		/// </summary>
		public Result Add(IAssociatedPart associatedPart)
		{
			AddInMemory((Component)associatedPart);
			return ((Component)associatedPart.Asset).LoadByKey();
		}
	}
}

namespace Welririx.Inventory.MaterialsManagement
{
	public class PurchaseOrderLineItemCollection : ComponentCollection, IPurchaseOrderLineItemCollection
	{
		public PurchaseOrderLineItemCollection()
			: base("Inventory.MaterialsManagement.PurchaseOrderLineItem", () => new Row("Inventory.MaterialsManagement.PurchaseOrderLineItem"), null, null)
		{
		}

		public Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool distinct, bool references, MappingScope scope)
		{
			return Load(select, where, order);
		}
	}

	public class PurchaseOrderRequestCollection : ComponentCollection, IPurchaseOrderRequestCollection
	{
		public PurchaseOrderRequestCollection()
			: base("Inventory.MaterialsManagement.PurchaseOrderRequest", () => new Row("Inventory.MaterialsManagement.PurchaseOrderRequest"), null, null)
		{
		}

		public Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool distinct, bool references, MappingScope scope)
		{
			return Load(select, where, order);
		}
	}
}

namespace Welririx.WorkManagement
{
	public class WorkOrderCollection : ComponentCollection, IWorkOrderCollection
	{
		public WorkOrderCollection()
			: base("WorkManagement.WorkOrder", () => new Welririx.Inventory.Row("WorkManagement.WorkOrder"), null, null)
		{
		}
	}
}
