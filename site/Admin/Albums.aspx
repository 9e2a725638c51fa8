<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_Albums_aspx" Title="Albums" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Albums</h2>
    <p>Photo albums are not kept on this site.</p>
</asp:Content>
