<%@ Control Language="C#" %>
<wx:GroupBox ID="gbAttachments" Text="Attachments: none" runat="server" />
