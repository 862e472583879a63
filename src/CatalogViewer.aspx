<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.CatalogViewer" %>
<wx:GroupBox ID="GroupBox1" Text="Part" runat="server">
  <wx:EditBox ID="ebPartNumber" Text="Part Number" Bind="PartCatalog.PartNumber" Required="true" runat="server" />
  <wx:EditBox ID="ebPartDescription" Text="Description" Bind="PartCatalog.Description" runat="server" />
</wx:GroupBox>
<wx:TabPane ID="tpPCInfoViewer" runat="server">
    <wx:TabPage ID="tabPage3" Text="Information" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_Information" runat="server" />
    <wx:TabPage ID="tabPage4" Text="Comments" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_Comments" runat="server" />
    <wx:TabPage ID="tabPage5" Text="Kit Parts" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_KitParts" runat="server" />
    <wx:TabPage ID="tabPage6" Text="Substitutes" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_SubstituteParts" runat="server" />
    <wx:TabPage ID="tabPage7" Text="Stock Information" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_StockInformation" runat="server" />
    <wx:TabPage ID="tabPage8" Text="Assets" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_Assets" runat="server" />
    <wx:TabPage ID="tabRequisitions" Text="Requisitions" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_Req" runat="server" />
    <wx:TabPage ID="tabPurchaseOrders" Text="Purchase Orders" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_PO" runat="server" />
    <wx:TabPage ID="tabReserves" Text="Reserves" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_Reserve" runat="server" />
    <wx:TabPage ID="tabWorkOrders" Text="Work Orders" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapTab_WorkOrder" runat="server" />
    <wx:TabPage ID="tabAttachments" Text="Attachments" Moniker="Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet" Method="SwapAttachmentsRule" runat="server" />
</wx:TabPane>
<wx:NavigationBar ID="nbCatalogViewer" runat="server">
  <wx:Button ID="btnUpdate" Text="Save" Method="UpdateCatalog" runat="server" />
  <wx:Button ID="btnClear" Text="Clear" Method="ClearForm" runat="server" />
  <wx:Button ID="btnPrevious" Text="Previous" Method="InfoPreviousButtonClicked" runat="server" />
  <wx:Button ID="btnNext" Text="Next" Method="InfoNextButtonClicked" runat="server" />
</wx:NavigationBar>
