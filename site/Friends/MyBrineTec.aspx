<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="MyBrineTec" Title="My BrineTec" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>My BrineTec</h2>
    <ul>
        <li><a href="GetBrineTec-FREE.aspx">Documents shared with friends</a></li>
        <li><a href="../Documents/Documents.aspx">Manage documents</a></li>
        <li><a href="MyBrineTecPreferences.aspx">Preferences</a></li>
        <li><a href="ChangeUserPassword.aspx">Change password</a></li>
    </ul>
</asp:Content>
