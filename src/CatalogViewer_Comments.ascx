<%@ Control Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.CatalogViewer_Comments" %>
<wx:HTMLComments ID="HTMLComments" Bind="PartCatalog.Comments" runat="server" />
