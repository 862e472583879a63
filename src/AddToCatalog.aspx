<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.AddToCatalog" %>
<wx:GroupBox ID="gbSelectViews" Text="Part" runat="server">
  <wx:EditBox ID="ebPartNumber" Text="Part Number" Bind="PartCatalog.PartNumber" Required="true" runat="server" />
  <wx:EditBox ID="ebPartDescription" Text="Description" Bind="PartCatalog.Description" runat="server" />
  <wx:CheckBox ID="cbSubstituteView" Text="Substitutes" Method="OnSubstituteChange" runat="server" />
  <wx:CheckBox ID="cbSubstitutedForView" Text="Substituted For" Method="OnSubstitutedForChange" runat="server" />
  <wx:CheckBox ID="cbAssetsView" Text="Assets" runat="server" />
  <wx:CheckBox ID="cbStorageView" Text="Storage" Method="OnStorageChange" runat="server" />
</wx:GroupBox>
<wx:NavigationBar ID="nbAddToCatalog" runat="server">
  <wx:Button ID="button1" Text="Next" Method="OpenAdditionalInfo" runat="server" />
  <wx:Button ID="button2" Text="Clear" Method="ClearForm" runat="server" />
  <wx:Button ID="button3" Text="Restart" Method="RestartProcess" runat="server" />
  <wx:Button ID="button4" Text="Close" runat="server" />
</wx:NavigationBar>
