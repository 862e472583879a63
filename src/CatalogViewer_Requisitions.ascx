<%@ Control Language="C#" %>
<wx:Grid ID="gdRequisitions" Text="Requisitions" Bind="Requisitions" runat="server">
  <wx:GridColumn ID="POREQUESTKEY" Text="Request" Bind="POREQUESTKEY" runat="server" />
  <wx:GridColumn ID="LINEITEMSINGLEKEY" Text="Requisition Line" Bind="LINEITEMSINGLEKEY" runat="server" />
  <wx:GridColumn ID="PODELIVERYKEY" Text="Delivery" Bind="PODELIVERYKEY" runat="server" />
  <wx:GridColumn ID="PRTKEY" Text="Part" Bind="PRTKEY" runat="server" />
</wx:Grid>
