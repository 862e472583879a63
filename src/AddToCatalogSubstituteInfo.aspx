<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AddToCatalogSubstituteInfo" %>
<wx:Grid ID="gdSubstitutePart" Text="Substitutes" Bind="PartCatalog.SubstituteParts" runat="server">
  <wx:GridColumn ID="gcPartKey" Text="Key" Bind="Substitute.PartKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcPartNumber" Text="Part Number" Bind="Substitute.PartNumber" runat="server" />
  <wx:GridColumn ID="gcClassification" Text="Classification" Bind="Substitute.PartClassification.Code" runat="server" />
  <wx:GridColumn ID="gcDescription" Text="Description" Bind="Substitute.Description" runat="server" />
</wx:Grid>
<wx:NavigationBar ID="nbAddToCatalog" runat="server">
  <wx:Button ID="btnAdd" Text="Add Substitutes" Method="OpenSubstitutePartLookupWin" runat="server" />
  <wx:Button ID="btnInfoPrevious" Text="Previous" Method="GetPreviousPage" runat="server" />
  <wx:Button ID="btnInfoNext" Text="Next" Method="GetNextPage" runat="server" />
  <wx:Button ID="btnSaveCatalog" Text="Save" Method="SaveCatalog" runat="server" />
</wx:NavigationBar>
