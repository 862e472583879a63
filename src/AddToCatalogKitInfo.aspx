<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AddToCatalogKitInfo" %>
<wx:Grid ID="gdKitPart" Text="Kit Parts" Bind="PartCatalog.KitParts" runat="server">
  <wx:GridColumn ID="gcKitPartKey" Text="Key" Bind="Kit.PartKey" Key="true" runat="server" />
  <wx:GridColumn ID="gridColumn1" Text="Part Number" Bind="Kit.PartNumber" runat="server" />
  <wx:GridColumn ID="gcDescription" Text="Description" Bind="Kit.Description" runat="server" />
  <wx:GridColumn ID="gcQuantity" Text="Quantity" Bind="Quantity" runat="server" />
</wx:Grid>
<wx:NavigationBar ID="nbAddToCatalog" runat="server">
  <wx:Button ID="button1" Text="Add Kit Parts" Method="OpenKitPartLookupWin" runat="server" />
  <wx:Button ID="button2" Text="Previous" Method="GetPreviousPage" runat="server" />
  <wx:Button ID="button3" Text="Next" Method="GetNextPage" runat="server" />
  <wx:Button ID="button4" Text="Save" Method="SaveCatalog" runat="server" />
  <wx:Button ID="button5" Text="Restart" Method="RestartProcess" runat="server" />
</wx:NavigationBar>
