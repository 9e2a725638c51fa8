<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="DocumentAdd" Title="Add document" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Add document</h2>
    <asp:Label ID="Label1" runat="server" Text="Choose a file and describe it." />
    <table>
        <tr><td>File</td><td><asp:FileUpload ID="BlobFile" runat="server" /> <asp:Image ID="btnAdd" runat="server" /></td></tr>
        <tr><td>Name</td><td><asp:TextBox ID="DisplayNameField" runat="server" /></td></tr>
        <tr><td>Description</td><td><asp:TextBox ID="DescriptionField" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Created</td><td><asp:TextBox ID="TextBox3" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Last accessed</td><td><asp:TextBox ID="TextBox4" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Last modified</td><td><asp:TextBox ID="TextBox5" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Enabled</td><td><asp:CheckBox ID="chkEnabled" runat="server" /></td></tr>
        <tr><td>Encrypted</td><td><asp:CheckBox ID="chkEncrypted" runat="server" /></td></tr>
        <tr><td>Approved</td><td><asp:CheckBox ID="chkApproved" runat="server" /></td></tr>
        <tr><td>Friends may read</td><td><asp:CheckBox ID="chkAllowFriendsREAD" runat="server" /></td></tr>
        <tr><td>Friends may change</td><td><asp:CheckBox ID="chkAllowFriendsWRITE" runat="server" /></td></tr>
        <tr><td>Friends may delete</td><td><asp:CheckBox ID="chkAllowFriendsDELETE" runat="server" /></td></tr>
    </table>
    <asp:ImageButton ID="ImageButton4" runat="server" ImageUrl="~/Images/save.gif" AlternateText="Upload" OnClick="BtnUpdate_Click" />
    <asp:ImageButton ID="ImageButton5" runat="server" ImageUrl="~/Images/cancel.gif" AlternateText="Cancel" OnClick="BtnCancel_Click" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
