<%@ Control Language="C#" %>
<wx:Grid ID="gdSubstitutePart" Text="Substitutes" Bind="PartCatalog.SubstituteParts" runat="server">
  <wx:GridColumn ID="gcSubPartKey" Text="Key" Bind="Substitute.PartKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcSubPartNumber" Text="Part Number" Bind="Substitute.PartNumber" runat="server" />
  <wx:GridColumn ID="gcSubClassification" Text="Classification" Bind="Substitute.PartClassification.Code" runat="server" />
  <wx:GridColumn ID="gcSubDescription" Text="Description" Bind="Substitute.Description" runat="server" />
</wx:Grid>
<wx:Button ID="btnAddSubstitutes" Text="Add Substitutes" Method="OpenSubstitutePartLookupWin" runat="server" />
<wx:Grid ID="gdSubstitutedForPart" Text="Substituted For" Bind="PartCatalog.PartsSubstitutedFor" runat="server">
  <wx:GridColumn ID="gcForPartKey" Text="Key" Bind="Part.PartKey" Key="true" runat="server" />
  <wx:GridColumn ID="gcForPartNumber" Text="Part Number" Bind="Part.PartNumber" runat="server" />
  <wx:GridColumn ID="gcForClassification" Text="Classification" Bind="Part.PartClassification.Code" runat="server" />
  <wx:GridColumn ID="gcForDescription" Text="Description" Bind="Part.Description" runat="server" />
</wx:Grid>
<wx:Button ID="btnAddSubstitutedFor" Text="Add Parts Substituted For" Method="OpenSubstitutedForPartLookupWin" runat="server" />
