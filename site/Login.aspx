<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="Sign in" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <asp:Login ID="Login1" runat="server" />
</asp:Content>
