<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="Download BrineTec" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Download BrineTec</h2>
    <p>BrineTec runs on the web server that hosts this site.</p>
</asp:Content>
