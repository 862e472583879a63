<%@ Control Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.KitPartLookup" %>
<wx:SearchGridLayout ID="SearchGridLayout1" Text="Kit Parts" runat="server">
  <wx:EditBox ID="ebPartNumber" Text="Part Number" Bind="PartNumber" runat="server" />
  <wx:EditBox ID="ebPartDescription" Text="Description" Bind="Description" runat="server" />
  <wx:EditBox ID="ebPartClassification" Text="Classification" Bind="PartClassification.Code" runat="server" />
  <wx:Grid ID="gdKitPartResults" Component="Inventory.PartCatalog" UpdateMethod="ApplyChanges" runat="server">
    <wx:GridColumn ID="gcKitPartKey" Text="Key" Bind="PartKey" Key="true" runat="server" />
    <wx:GridColumn ID="gcPartNumber" Text="Part Number" Bind="PartNumber" runat="server" />
    <wx:GridColumn ID="gcClassification" Text="Classification" Bind="PartClassification.Code" runat="server" />
    <wx:GridColumn ID="gcDescription" Text="Description" Bind="Description" runat="server" />
    <wx:GridColumn ID="gcQuantity" Text="Quantity" Bind="QUANTITY" runat="server" />
  </wx:Grid>
  <wx:NavigationBar ID="nbKitPartLookup" runat="server">
    <wx:Button ID="button1" Text="Parts" Method="OpenPartPopup" runat="server" />
  </wx:NavigationBar>
</wx:SearchGridLayout>
