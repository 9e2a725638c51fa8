<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_ChangeUserPassword" Title="Change a member's password" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Change a member's password</h2>
    <asp:ChangePassword ID="ChangePassword1" runat="server" DisplayUserName="true" ContinueDestinationPageUrl="~/Admin/Friends.aspx" />
    <asp:ImageButton ID="btnCancel" runat="server" ImageUrl="~/Images/cancel.gif" AlternateText="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
