<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Stand-in for the other modules' popups: rows that hold the text, and the pick. --%>
<wx:EditBox ID="ebFind" Text="Find" runat="server" />
<wx:Grid ID="gdPopup" runat="server" />
<wx:NavigationBar ID="nbPopup" runat="server">
  <wx:Button ID="btnSearch" Text="Search" Method="Search" runat="server" />
  <wx:Button ID="btnSelect" Text="Select" Method="Select" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="Cancel" runat="server" />
</wx:NavigationBar>
