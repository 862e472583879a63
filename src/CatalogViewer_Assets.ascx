<%@ Control Language="C#" %>
<wx:Grid ID="gdAssets" Text="Assets" Bind="PartCatalog.AssociatedAssets" runat="server">
  <wx:GridColumn ID="gcKey" Text="Key" Bind="Asset.AssetKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcToType" Text="Asset Type" Bind="Asset.AssetType.Description" runat="server" />
  <wx:GridColumn ID="gcUnitID2" Text="Unit ID" Bind="Asset.UnitID" runat="server" />
  <wx:GridColumn ID="gcQuantity" Text="Quantity" Bind="Quantity" runat="server" />
  <wx:GridColumn ID="gcUsageDescription" Text="Usage" Bind="Description" runat="server" />
</wx:Grid>
<wx:Button ID="btnAddAssets" Text="Add Assets" Method="OnAssetsAdd" runat="server" />
