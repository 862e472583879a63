<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<wx:Grid ID="gdLots" Text="Lots" Bind="PartLotInfoCollection" runat="server">
  <wx:GridColumn ID="PRTLOTKEY" Text="Key" Bind="PRTLOTKEY" Key="true" runat="server" />
  <wx:GridColumn ID="LOTNUM" Text="Lot" Bind="LOTNUM" runat="server" />
</wx:Grid>
