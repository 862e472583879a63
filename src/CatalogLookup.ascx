<%@ Control Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.CatalogLookup" %>
<wx:SearchGridLayout ID="SearchGridLayout1" Text="Part Catalog" runat="server">
  <wx:EditBox ID="ebPartNumber" Text="Part Number" Bind="PartNumber" runat="server" />
  <wx:EditBox ID="ebPartDescription" Text="Description" Bind="Description" runat="server" />
  <wx:EditBox ID="ebPartClassification" Text="Classification" Bind="PartClassification.Code" runat="server" />
  <wx:EditBox ID="ebPartSubClass" Text="Sub Class" Bind="PartSubClass" runat="server" />
  <wx:EditBox ID="ebHazardCode" Text="Hazard Code" Bind="HazardCode" runat="server" />
  <wx:EditBox ID="ebObjectCode" Text="Object Code" Bind="ObjectCode" runat="server" />
  <wx:EditBox ID="ebLedgerCode" Text="Ledger Code" Bind="LedgerCode" runat="server" />
  <wx:Grid ID="gdPartCatalogLookup" Component="Inventory.PartCatalog" runat="server">
    <wx:GridColumn ID="gcPartKey" Text="Key" Bind="PartKey" Key="true" runat="server" />
    <wx:GridColumn ID="gcPartNumber" Text="Part Number" Bind="PartNumber" runat="server" />
    <wx:GridColumn ID="gcClassification" Text="Classification" Bind="PartClassification.Code" runat="server" />
    <wx:GridColumn ID="gcDescription" Text="Description" Bind="Description" runat="server" />
    <wx:GridColumn ID="gcStocked" Text="Stocked" Bind="IsStocked" runat="server" />
  </wx:Grid>
  <wx:NavigationBar ID="nbSearchPartCatalog" runat="server">
    <wx:Button ID="btnDelete" Text="Delete" Method="OnPartDelete" runat="server" />
  </wx:NavigationBar>
</wx:SearchGridLayout>
