<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<wx:GroupBox ID="gbConfirm" Text="Delete the selected parts?" runat="server" />
<wx:NavigationBar ID="nbConfirm" runat="server">
  <wx:Button ID="btnOK" Text="OK" Method="OnDeleteConfirmOK" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="OnDeleteConfirmCancel" runat="server" />
</wx:NavigationBar>
