<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_FinalCreateUserWizardStep" Title="New member" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>New member</h2>
    <table>
        <tr><td>User name</td><td><asp:TextBox ID="TextBox1" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>E-mail</td><td><asp:TextBox ID="TextBox2" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Full name</td><td><asp:TextBox ID="FullNameField" runat="server" /></td></tr>
        <tr><td>Created</td><td><asp:TextBox ID="TextBox3" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Owner</td><td><asp:CheckBox ID="CheckBox3" runat="server" /></td></tr>
        <tr><td>Friend</td><td><asp:CheckBox ID="CheckBox4" runat="server" /></td></tr>
    </table>
    <asp:ImageButton ID="BtnUpdate" runat="server" ImageUrl="~/Images/save.gif" AlternateText="Save" OnClick="BtnUpdate_Click" />
    <asp:ImageButton ID="BtnCancel" runat="server" ImageUrl="~/Images/cancel.gif" AlternateText="Cancel" OnClick="BtnCancel_Click" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
