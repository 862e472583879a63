<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<wx:GroupBox ID="gbConfirm" Text="Remove the kit parts?" runat="server" />
<wx:NavigationBar ID="nbConfirm" runat="server">
  <wx:Button ID="btnOK" Text="OK" Method="OnKitDeleteConfirmOK" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="OnKitDeleteConfirmCancel" runat="server" />
</wx:NavigationBar>
