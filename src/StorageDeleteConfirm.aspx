<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<wx:GroupBox ID="gbConfirm" Text="Remove the storage information?" runat="server" />
<wx:NavigationBar ID="nbConfirm" runat="server">
  <wx:Button ID="btnOK" Text="OK" Method="OnStorageDeleteConfirmOK" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="OnStorageDeleteConfirmCancel" runat="server" />
</wx:NavigationBar>
