<%@ Control Language="C#" %>
<wx:Grid ID="gdPOs" Text="Purchase Orders" Bind="PurchaseOrders" runat="server">
  <wx:GridColumn ID="POLINEITEMKEY" Text="Line Item" Bind="POLINEITEMKEY" runat="server" />
  <wx:GridColumn ID="POKEY" Text="Purchase Order" Bind="POKEY" runat="server" />
  <wx:GridColumn ID="QTYORDERED" Text="Ordered" Bind="QTYORDERED" runat="server" />
  <wx:GridColumn ID="QTYRECEIVED" Text="Received" Bind="QTYRECEIVED" runat="server" />
</wx:Grid>
