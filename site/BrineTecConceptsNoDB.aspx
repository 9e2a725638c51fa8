<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="BrineTec concepts" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>BrineTec concepts</h2>
    <p>Members share documents and web links with their friends; administrators manage the members, the links and the documents.</p>
</asp:Content>
