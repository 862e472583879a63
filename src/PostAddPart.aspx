<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.PostAddPart" %>
<wx:GroupBox ID="gbPartSummary" Text="Part" runat="server">
  <wx:TextTemplate ID="TextTemplate1" Text="Part" runat="server" />
  <wx:Label ID="lbPartNumber" Bind="PartCatalog.PartNumber" runat="server" />
  <wx:Label ID="lbMessage" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbPostAddMessage" runat="server">
  <wx:TextTemplate ID="TextTemplate2" Text="View the part, or create another." runat="server" />
  <wx:TextTemplate ID="TextTemplate3" runat="server" />
</wx:GroupBox>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnView" Text="View Part" Method="OpenInfoviewer" runat="server" />
  <wx:Button ID="btnNew" Text="New Part" Method="RestartProcess" runat="server" />
</wx:NavigationBar>
