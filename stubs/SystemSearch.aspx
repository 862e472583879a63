<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Stand-in for the framework's system popup search: the values of one column. --%>
<wx:Grid ID="SystemSearchGrid" runat="server" />
<wx:NavigationBar ID="nbSystemSearch" runat="server">
  <wx:Button ID="btnSelect" Text="Select" Method="SelectRecord" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="CloseWindow" runat="server" />
</wx:NavigationBar>
