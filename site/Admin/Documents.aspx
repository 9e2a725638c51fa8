<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_Documents" Title="Documents" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Documents</h2>
    <p><a href="../Documents/Documents.aspx">Manage the documents</a></p>
</asp:Content>
