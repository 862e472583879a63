// Stand-in for the business components of the inventory module (Welririx.Inventory) and of
// the materials, work and asset management modules: the interfaces the applets use them by.
using System;
using System.Collections;
using System.Linq.Expressions;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.AssetManagement;

namespace Welririx.Inventory
{
	public interface IPartClassification
	{
		string Code { get; set; }
	}

	public interface IPartCatalog
	{
		int PartKey { get; set; }
		string PartNumber { get; set; }
		string Description { get; set; }
		IPartClassification PartClassification { get; }
		bool IsKit { get; set; }
		bool IsStocked { get; set; }
		bool IsSerialized { get; set; }
		bool IsTrackedByLotNumber { get; set; }
		int IsDeleted { get; set; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }
		bool ProcessCollectionsRecursively { get; set; }

		IKitPartCollection KitParts { get; }
		IPartSubstituteCollection SubstituteParts { get; }
		IPartSubstituteCollection PartsSubstitutedFor { get; }
		IStockInformationCollection PartStockInformation { get; }
		IAssociatedPartCollection AssociatedAssets { get; }

		Result LoadByID();
		Result LoadByKey();
		Result Add();
		Result Update();
		Result Delete();
		Result Clear();
		void BeginTransaction(string name);
		Result CommitTransaction(string name);
		void RollBackTransaction(string name);
	}

	public interface IKitPart
	{
		IPartCatalog Kit { get; }
		IPartCatalog Part { get; }
		double Quantity { get; set; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }

		Result ValidateAndAdd();
		Result Update();
		Result Delete();
	}

	public interface IKitPartCollection : IEnumerable
	{
		int Count { get; }
		Result ValidateAndAdd(IKitPart kitPart);
		Result Clear();
		Result Load();
	}

	public interface IPartSubstitute
	{
		IPartCatalog Part { get; }
		IPartCatalog Substitute { get; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }

		Result AddSubstitutePart();
		Result Delete();
	}

	public interface IPartSubstituteCollection : IEnumerable
	{
		int Count { get; }
		/// <param name="mode">"sub" for the part's substitutes, "subfor" for the parts it substitutes for</param>
		Result ValidateAndAdd(IPartSubstitute substitute, string mode);
		Result Clear();
		Result Load();
	}

	public interface IAssociatedPartCollection : IEnumerable
	{
		Result Add(IAssociatedPart associatedPart);
		Result Load();
	}

	public interface IStockArea
	{
		int StockAreaKey { get; set; }
		string StockArea { get; set; }
		int IsDeleted { get; set; }
		bool LocationsRequired { get; }
		bool AreMultiplesPerLocationAllowed { get; }
		Employee StockAreaAdministrator { get; }

		Result LoadByID();
	}

	public interface IStockLocation
	{
		int StockLocationKey { get; set; }
		string LocationName { get; set; }
		IStockArea StockArea { get; set; }
		int IsDeleted { get; set; }

		Result LoadByID();
		Result Load(Expression<Func<IStockLocation, bool>> where);
	}

	public interface IAuditDefinition
	{
		string AuditCode { get; }
		IStockArea StockArea { get; }
	}

	public interface IStockLotInfo
	{
		double Quantity { get; }
	}

	public interface IStockInformation
	{
		int StockInformationKey { get; set; }
		IPartCatalog Part { get; set; }
		IStockArea StockArea { get; set; }
		IStockLocation StockLocation { get; set; }
		bool PrimaryLocation { get; set; }
		double QuantityOnHand { get; }
		double QuantityAvailable { get; }
		double QuantityReserved { get; }
		bool AutoRequisitioned { get; set; }
		bool CanBeOrdered { get; set; }
		int BidPeriod { get; set; }
		int PurchaseOrderLeadTime { get; set; }
		double ReorderLevelConfidenceFactor { get; set; }
		double ReorderLevel { get; set; }
		double ReorderQuantity { get; set; }
		double MaximumQuantityOnHand { get; set; }
		double CarryCost { get; set; }
		double EstimatedYearlyUsage { get; set; }
		double SeasonalDemandExtraLevel { get; set; }
		double SeasonalDemandExtraQty { get; set; }
		string SeasonalDemandFrom { get; set; }
		string SeasonalDemandTo { get; set; }
		IAuditDefinition AuditDefinition { get; }
		IEnumerable LocationLotStockInformation { get; }
		int IsDeleted { get; set; }
		string AddedBy { get; set; }
		DateTime AddedDateTime { get; set; }

		Result LoadByKey();
		Result LoadByID();
		Result ValidateAndAdd();
		Result ValidateAndUpdate();
		Result CopyFrom(IStockInformation other);
	}

	public interface IStockInformationCollection : IEnumerable
	{
		int Count { get; }
		object this[int index] { get; }

		Result Load();
		Result Load(DBOperativeCollection where);
		Result Load(Expression<Func<Welririx.Inventory.Models.StockInformation, bool>> where);
		Result ValidateAndAdd(IStockInformation info, bool validate);
		Result DeleteAndValidate(IStockInformation info, bool validate);
		Result Clear();
	}

	public interface IPartLotInfoCollection
	{
		Result Load(DBOperativeCollection where);
	}

	public interface IPartReserveTransactionCollection
	{
		Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order);
	}
}

namespace Welririx.Inventory.Models
{
	/// <summary>
	/// A stock record as keys, for queries written as lambdas.
	/// </summary>
	public class StockInformation
	{
		public int StockArea { get; set; }
		public int StockLocation { get; set; }
	}
}

namespace Welririx.Inventory.MaterialsManagement
{
	public interface IPurchaseOrderLineItemCollection
	{
		Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool distinct, bool references, MappingScope scope);
	}

	public interface IPurchaseOrderRequestCollection
	{
		Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool distinct, bool references, MappingScope scope);
	}
}

namespace Welririx.WorkManagement
{
	public interface IWorkOrderCollection
	{
		Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order);
	}
}

namespace Welririx.AssetManagement
{
	public interface IAssetType
	{
		int AssetType { get; set; }
		string ComponentMoniker { get; }
		string UnitTypeComponentMoniker { get; }

		bool IsSystemType();
		bool HasAttribute(string attribute);
	}

	public interface IAsset
	{
		int AssetKey { get; set; }
		IAssetType AssetType { get; }

		Result LoadByKey();
	}

	public interface IAssociatedPart
	{
		IAsset Asset { get; }
		Welririx.Inventory.IPartCatalog Part { get; }
		double Quantity { get; set; }
		string Description { get; set; }

		Result AddAssociatedPart();
	}
}
