<%@ Control Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.CatalogViewer_Information" %>
<wx:EditBox ID="ebPartClassification" Text="Classification" Bind="PartCatalog.PartClassification.Code" runat="server" />
<wx:EditBox ID="ebPartSubClass" Text="Sub Class" Bind="PartCatalog.PartSubClass" runat="server" />
<wx:EditBox ID="ebUnitofWeight" Text="Unit of Weight" Bind="PartCatalog.UnitOfWeight" runat="server" />
<wx:EditBox ID="ebQtyperUOW" Text="Qty per UOW" Bind="PartCatalog.QuantityPerUnitOfWeight" runat="server" />
<wx:EditBox ID="ebUnitofStock" Text="Unit of Stock" Bind="PartCatalog.UnitOfStock" runat="server" />
<wx:EditBox ID="ebQtyperUOS" Text="Qty per UOS" Bind="PartCatalog.QuantityPerUnitOfStock" runat="server" />
<wx:EditBox ID="ebHazardCode" Text="Hazard Code" Bind="PartCatalog.HazardCode" runat="server" />
<wx:EditBox ID="ebLedgerCode" Text="Ledger Code" Bind="PartCatalog.LedgerCode" runat="server" />
<wx:EditBox ID="ebObjectCode" Text="Object Code" Bind="PartCatalog.ObjectCode" runat="server" />
<wx:EditBox ID="ebLeadTime" Text="Lead Time" Bind="PartCatalog.LeadTime" runat="server" />
<wx:EditBox ID="ebShelfLife" Text="Shelf Life" Bind="PartCatalog.ShelfLife" runat="server" />
<wx:EditBox ID="ebLastPurchased" Text="Last Purchased" Bind="PartCatalog.LastPurchased" Enabled="false" runat="server" />
<wx:EditBox ID="ebStandardCost" Text="Standard Cost" Bind="PartCatalog.StandardCost" runat="server" />
<wx:CheckBox ID="cbLotTrackedPart" Text="Lot Tracked" Bind="PartCatalog.IsTrackedByLotNumber" runat="server" />
<wx:CheckBox ID="cbCriticalPart" Text="Critical" Bind="PartCatalog.IsCritical" runat="server" />
<wx:CheckBox ID="cbSerializedPart" Text="Serialized" Bind="PartCatalog.IsSerialized" runat="server" />
<wx:CheckBox ID="cbIsStocked" Text="Stocked" Bind="PartCatalog.IsStocked" Enabled="false" runat="server" />
<wx:CheckBox ID="cbIsKit" Text="Kit" Bind="PartCatalog.IsKit" Method="OnKitChange" runat="server" />
