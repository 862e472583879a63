<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<wx:GroupBox ID="gbConfirm" Text="Remove the parts substituted for?" runat="server" />
<wx:NavigationBar ID="nbConfirm" runat="server">
  <wx:Button ID="btnOK" Text="OK" Method="OnSubForDeleteConfirmOK" runat="server" />
  <wx:Button ID="btnCancel" Text="Cancel" Method="OnSubForDeleteConfirmCancel" runat="server" />
</wx:NavigationBar>
