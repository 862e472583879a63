<%@ Control Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AssetLookup" %>
<wx:GroupBox ID="GroupBox1" Text="Assets" runat="server">
  <wx:AssetControl ID="acAssocAsset" Text="Asset Type" TypeBind="AssetType" TypeMethod="LoadAssetUnitType" runat="server" />
  <wx:EditBox ID="ebUnitType" Text="Unit Type" Bind="UnitType" Method="OnAssetTypeSelect" Enabled="false" runat="server" />
  <wx:EditBox ID="ebDescription" Text="Description" Bind="Description" runat="server" />
  <wx:UserControlContainer ID="AddressUCC1" runat="server" />
</wx:GroupBox>
<wx:SearchGridLayout ID="AssetPopup" runat="server">
  <wx:Grid ID="gAssetPopup" Component="AssetManagement.Asset" runat="server">
    <wx:GridColumn ID="gcAssetKey" Text="Key" Bind="AssetKey" Key="true" runat="server" />
    <wx:GridColumn ID="gcUnitID" Text="Unit ID" Bind="UnitID" runat="server" />
    <wx:GridColumn ID="gcAssetType" Text="Asset Type" Bind="AssetType.Description" runat="server" />
    <wx:GridColumn ID="gcUnitType" Text="Unit Type" Bind="UnitType" runat="server" />
    <wx:GridColumn ID="gcDescription" Text="Description" Bind="Description" runat="server" />
  </wx:Grid>
</wx:SearchGridLayout>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnUnitTypes" Text="Unit Types" Method="OnAssetTypeSelect" runat="server" />
  <wx:Button ID="btnQuantity" Text="Select" Method="OpenQtyDescription" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="OnCancelClick" runat="server" />
</wx:NavigationBar>
