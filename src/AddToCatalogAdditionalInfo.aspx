<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AddToCatalogAdditionalInfo" %>
<wx:GroupBox ID="gbAdditionalInfo" Text="Additional Information" runat="server">
  <wx:EditBox ID="ebPartClassification" Text="Classification" Bind="PartCatalog.PartClassification.Code" runat="server" />
  <wx:EditBox ID="ebPartSubClass" Text="Sub Class" Bind="PartCatalog.PartSubClass" runat="server" />
  <wx:EditBox ID="ebUnitofWeight" Text="Unit of Weight" Bind="PartCatalog.UnitOfWeight" runat="server" />
  <wx:EditBox ID="ebQtyperUOW" Text="Qty per UOW" Bind="PartCatalog.QuantityPerUnitOfWeight" runat="server" />
  <wx:EditBox ID="ebUnitofStock" Text="Unit of Stock" Bind="PartCatalog.UnitOfStock" runat="server" />
  <wx:EditBox ID="ebQtyperUOS" Text="Qty per UOS" Bind="PartCatalog.QuantityPerUnitOfStock" runat="server" />
  <wx:EditBox ID="ebHazardCode" Text="Hazard Code" Bind="PartCatalog.HazardCode" runat="server" />
  <wx:EditBox ID="ebObjectCode" Text="Object Code" Bind="PartCatalog.ObjectCode" runat="server" />
  <wx:EditBox ID="ebLedgerCode" Text="Ledger Code" Bind="PartCatalog.LedgerCode" runat="server" />
  <wx:EditBox ID="ebShelfLife" Text="Shelf Life" Bind="PartCatalog.ShelfLife" runat="server" />
  <wx:EditBox ID="ebStandardCost" Text="Standard Cost" Bind="PartCatalog.StandardCost" runat="server" />
  <wx:CheckBox ID="cbCriticalPart" Text="Critical" Bind="PartCatalog.IsCritical" runat="server" />
  <wx:CheckBox ID="cbLotTrackedPart" Text="Lot Tracked" Bind="PartCatalog.IsTrackedByLotNumber" runat="server" />
  <wx:CheckBox ID="cbSerializedPart" Text="Serialized" Bind="PartCatalog.IsSerialized" runat="server" />
  <wx:CheckBox ID="cbKit" Text="Kit" Bind="PartCatalog.IsKit" Method="OnKitChange" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbComments" Text="Comments" runat="server">
  <wx:HTMLComments ID="HTMLComments" Bind="PartCatalog.Comments" runat="server" />
</wx:GroupBox>
<wx:NavigationBar ID="nbAddToCatalog" runat="server">
  <wx:Button ID="btnInfoPrevious" Text="Previous" Method="GetPreviousPage" runat="server" />
  <wx:Button ID="btnInfoNext" Text="Next" Method="OpenNextPage" runat="server" />
  <wx:Button ID="btnSaveCatalog" Text="Save" Method="SaveCatalog" runat="server" />
  <wx:Button ID="button7" Text="Clear" Method="ClearForm" runat="server" />
  <wx:Button ID="btnClose" Text="Restart" Method="RestartProcess" runat="server" />
  <wx:Button ID="button1" Text="Kit" Method="OnKitChange" runat="server" />
  <wx:Button ID="button2" Text="First Page" Method="GetPreviousPage" runat="server" />
  <wx:Button ID="button3" Text="Save" Method="SaveCatalog" runat="server" />
</wx:NavigationBar>
