<%@ Control Language="C#" %>
<wx:Grid ID="gdReserves" Text="Reserves" Bind="Reserves" runat="server">
  <wx:GridColumn ID="HISTKEY" Text="Work Order" Bind="HISTKEY" runat="server" />
  <wx:GridColumn ID="RESRVEMP" Text="Reserved By" Bind="RESRVEMP" runat="server" />
  <wx:GridColumn ID="TRNQTY" Text="Reserved" Bind="TRNQTY" runat="server" />
  <wx:GridColumn ID="QTYISS" Text="Issued" Bind="QTYISS" runat="server" />
  <wx:GridColumn ID="QTYRET" Text="Returned" Bind="QTYRET" runat="server" />
</wx:Grid>
