<%@ Control Language="C#" %>
<wx:Grid ID="gdWorkOrders" Text="Work Orders" Bind="WorkOrders" runat="server">
  <wx:GridColumn ID="HISTKEY" Text="Key" Bind="HISTKEY" runat="server" />
  <wx:GridColumn ID="WONUM" Text="Work Order" Bind="WONUM" runat="server" />
  <wx:GridColumn ID="DESCR" Text="Description" Bind="DESCR" runat="server" />
</wx:Grid>
