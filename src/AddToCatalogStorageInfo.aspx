<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AddToCatalogStorageInfo" %>
<wx:Grid ID="gdStorage" Text="Storage" Bind="PartCatalog.PartStockInformation" DeleteMethod="DeletePartStockInformation" runat="server">
  <wx:GridColumn ID="gcStockInformationKey" Text="Key" Bind="StockInformationKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcStockArea" Text="Stock Area" Bind="StockArea.StockArea" runat="server" />
  <wx:GridColumn ID="gcLocation" Text="Location" Bind="StockLocation.LocationName" runat="server" />
  <wx:GridColumn ID="gcPrimary" Text="Primary" Bind="PrimaryLocation" runat="server" />
  <wx:GridColumn ID="gcOnHand" Text="On Hand" Bind="QuantityOnHand" runat="server" />
</wx:Grid>
<wx:NavigationBar ID="nbPartStorage" runat="server">
  <wx:Button ID="btnAdd" Text="Add Storage" Method="OpenStockInformationWin" runat="server" />
  <wx:Button ID="btnEdit" Text="Edit Storage" Method="UpdatePartStockInformation" runat="server" />
  <wx:Button ID="btnInfoPrevious" Text="Previous" Method="GetPreviousPage" runat="server" />
  <wx:Button ID="btnInfoNext" Text="Next" Method="GetNextPage" runat="server" />
  <wx:Button ID="btnSaveCatalog" Text="Save" Method="SaveCatalog" runat="server" />
</wx:NavigationBar>
