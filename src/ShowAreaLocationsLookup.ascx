<%@ Control Language="C#" %>
<wx:SearchGridLayout ID="SearchGridLayout1" Text="Stock Areas and Locations" runat="server">
  <wx:EditBox ID="ebStockArea" Text="Stock Area" Method="OpenStockAreaPopup" runat="server" />
  <wx:EditBox ID="ebStockLocation" Text="Location" runat="server" />
  <wx:EditBox ID="ebPartNumber" Text="Part Number" Method="OpenPartPopup" runat="server" />
  <wx:Grid ID="gdAreaLocationsLookup" runat="server" />
</wx:SearchGridLayout>
