<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<wx:GroupBox ID="gbConfirm" Text="Remove the substitutes?" runat="server" />
<wx:NavigationBar ID="nbConfirm" runat="server">
  <wx:Button ID="btnOK" Text="OK" Method="OnSubDeleteConfirmOK" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="OnSubDeleteConfirmCancel" runat="server" />
</wx:NavigationBar>
