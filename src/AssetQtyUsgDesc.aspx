<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AssetQtyUsgDesc" %>
<wx:GroupBox ID="gbQtyUsageInfo" Text="Quantity and Usage" runat="server">
  <wx:EditBox ID="ebQuantity" Text="Quantity" Required="true" runat="server" />
  <wx:EditBox ID="ebUsageDescription" Text="Usage Description" runat="server" />
</wx:GroupBox>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="button1" Text="OK" Method="SaveQtyDescription" runat="server" />
  <wx:Button ID="button2" Text="Cancel" Method="OnCancelClick" runat="server" />
  <wx:Button ID="button3" Text="Apply" runat="server" />
</wx:NavigationBar>
