<%@ Control Language="C#" %>
<wx:SearchGridLayout ID="SearchGridLayout1" Text="Substitutes" runat="server">
  <wx:EditBox ID="ebPartNumber" Text="Part Number" Bind="PartNumber" runat="server" />
  <wx:EditBox ID="ebPartDescription" Text="Description" Bind="Description" runat="server" />
  <wx:EditBox ID="ebPartClassification" Text="Classification" Bind="PartClassification.Code" runat="server" />
  <wx:Grid ID="gdPartResults" Component="Inventory.PartCatalog" UpdateMethod="ApplyChanges" runat="server">
    <wx:GridColumn ID="gcPartKey" Text="Key" Bind="PartKey" Key="true" runat="server" />
    <wx:GridColumn ID="gcPartNumber" Text="Part Number" Bind="PartNumber" runat="server" />
    <wx:GridColumn ID="gcClassification" Text="Classification" Bind="PartClassification.Code" runat="server" />
    <wx:GridColumn ID="gcDescription" Text="Description" Bind="Description" runat="server" />
    <wx:GridColumn ID="gcQuantity" Text="Quantity" Bind="QUANTITY" runat="server" />
  </wx:Grid>
  <wx:Button ID="btnParts" Text="Parts" Method="OpenPartPopup" runat="server" />
</wx:SearchGridLayout>
