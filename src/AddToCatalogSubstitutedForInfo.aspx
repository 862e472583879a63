<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AddToCatalogSubstitutedForInfo" %>
<wx:Grid ID="gdSubstitutedForPart" Text="Substituted For" Bind="PartCatalog.PartsSubstitutedFor" runat="server">
  <wx:GridColumn ID="gcPartKey" Text="Key" Bind="Part.PartKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcPartNumber" Text="Part Number" Bind="Part.PartNumber" runat="server" />
  <wx:GridColumn ID="gcClassification" Text="Classification" Bind="Part.PartClassification.Code" runat="server" />
  <wx:GridColumn ID="gcDescription" Text="Description" Bind="Part.Description" runat="server" />
</wx:Grid>
<wx:NavigationBar ID="nbAddToCatalog" runat="server">
  <wx:Button ID="btnAdd" Text="Add Parts Substituted For" Method="OpenSubstitutedForPartLookupWin" runat="server" />
  <wx:Button ID="btnInfoPrevious" Text="Previous" Method="GetPreviousPage" runat="server" />
  <wx:Button ID="btnInfoNext" Text="Next" Method="GetNextPage" runat="server" />
  <wx:Button ID="btnSaveCatalog" Text="Save" Method="SaveCatalog" runat="server" />
</wx:NavigationBar>
