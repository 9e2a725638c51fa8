<%@ Page Language="C#" Inherits="DocumentDownload" %>
<head runat="server" visible="false"></head>
