<%@ Control Language="C#" %>
<wx:Grid ID="gdKitPart" Text="Kit Parts" Bind="PartCatalog.KitParts" runat="server">
  <wx:GridColumn ID="gcKitPartKey" Text="Key" Bind="Kit.PartKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcKitPartNumber" Text="Part Number" Bind="Kit.PartNumber" runat="server" />
  <wx:GridColumn ID="gcKitDescription" Text="Description" Bind="Kit.Description" runat="server" />
  <wx:GridColumn ID="gcKitQuantity" Text="Quantity" Bind="Quantity" runat="server" />
</wx:Grid>
<wx:Button ID="btnAddKitParts" Text="Add Kit Parts" Method="OpenKitPartLookupWin" runat="server" />
