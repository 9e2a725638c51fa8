<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_Manage" Title="Manage" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Manage</h2>
    <p><a href="Friends.aspx">Members</a> | <a href="Links.aspx">Links</a> | <a href="Documents.aspx">Documents</a> | <a href="Albums.aspx">Albums</a></p>
</asp:Content>
