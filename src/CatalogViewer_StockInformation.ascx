<%@ Control Language="C#" %>
<wx:Grid ID="gdStorage" Text="Stock Information" Bind="PartCatalog.PartStockInformation" DeleteMethod="DeletePartStockInformation" runat="server">
  <wx:GridColumn ID="gcStockInformationKey" Text="Key" Bind="StockInformationKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcStockArea" Text="Stock Area" Bind="StockArea.StockArea" runat="server" />
  <wx:GridColumn ID="gcLocation" Text="Location" Bind="StockLocation.LocationName" runat="server" />
  <wx:GridColumn ID="gcPrimary" Text="Primary" Bind="PrimaryLocation" runat="server" />
  <wx:GridColumn ID="gcOnHand" Text="On Hand" Bind="QuantityOnHand" runat="server" />
</wx:Grid>
<wx:Button ID="btnAddStorage" Text="Add" Method="OpenStockInformationWin" runat="server" />
<wx:Button ID="btnEditStorage" Text="Edit" Method="UpdatePartStockInformation" runat="server" />
<wx:Button ID="btnLots" Text="Lots and Serials" Method="OnOpenSerialAndLot" runat="server" />
