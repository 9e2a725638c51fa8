<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_FriendDelete" Title="Delete member" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Delete this member?</h2>
    <table>
        <tr><td>User name</td><td><asp:TextBox ID="TextBox1" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>E-mail</td><td><asp:TextBox ID="TextBox2" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Full name</td><td><asp:TextBox ID="FullNameField" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Created</td><td><asp:TextBox ID="TextBox3" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Last activity</td><td><asp:TextBox ID="TextBox4" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Last sign-in</td><td><asp:TextBox ID="TextBox5" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Password changed</td><td><asp:TextBox ID="TextBox6" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Approved</td><td><asp:CheckBox ID="CheckBox1" runat="server" Enabled="false" /></td></tr>
        <tr><td>Online</td><td><asp:CheckBox ID="CheckBox2" runat="server" Enabled="false" /></td></tr>
    </table>
    <asp:Button ID="btnSuspend" runat="server" Text="Suspend instead" OnClick="btnSuspend_Click" />
    <asp:ImageButton ID="BtnUpdate" runat="server" ImageUrl="~/Images/save.gif" AlternateText="Delete" OnClick="BtnUpdate_Click" />
    <asp:ImageButton ID="BtnCancel" runat="server" ImageUrl="~/Images/cancel.gif" AlternateText="Cancel" OnClick="BtnCancel_Click" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
