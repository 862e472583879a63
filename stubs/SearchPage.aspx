<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Stand-in for the framework's search page: the lookup control, and the search's buttons. --%>
<asp:PlaceHolder ID="phLookup" runat="server" />
<wx:NavigationBar ID="nbSearch" runat="server">
  <wx:Button ID="btnSearch" Text="Search" Method="PerformSearch" runat="server" />
  <wx:Button ID="btnSelect" Text="Select" Method="SelectRecord" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="CloseWindow" runat="server" />
</wx:NavigationBar>
