<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_LinkDelete" Title="Delete link" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Delete this link?</h2>
    <table>
        <tr><td>Title</td><td><asp:TextBox ID="TitleField" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>URL</td><td><asp:TextBox ID="URLField" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Description</td><td><asp:TextBox ID="DescriptionField" runat="server" TextMode="MultiLine" ReadOnly="true" /></td></tr>
        <tr><td>Created</td><td><asp:TextBox ID="CreatedDateField" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Author</td><td><asp:TextBox ID="AuthorUserIDField" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Enabled</td><td><asp:CheckBox ID="chkEnabled" runat="server" Enabled="false" /></td></tr>
        <tr><td>Public</td><td><asp:CheckBox ID="chkPublic" runat="server" Enabled="false" /></td></tr>
    </table>
    <asp:ImageButton ID="BtnUpdate" runat="server" ImageUrl="~/Images/save.gif" AlternateText="Delete" OnClick="BtnUpdate_Click" />
    <asp:ImageButton ID="BtnCancel" runat="server" ImageUrl="~/Images/cancel.gif" AlternateText="Cancel" OnClick="BtnCancel_Click" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
