<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="ChangeUserPassword" Title="Change password" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Change password</h2>
    <asp:ChangePassword ID="ChangePassword1" runat="server" ContinueDestinationPageUrl="~/Friends/MyBrineTec.aspx" />
    <asp:ImageButton ID="btnCancel" runat="server" ImageUrl="~/Images/cancel.gif" AlternateText="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
