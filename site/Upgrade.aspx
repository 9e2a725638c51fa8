<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Upgrade_aspx" Title="Upgrade" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Upgrade</h2>
    <asp:ImageButton ID="btnDownloadPersonal" runat="server" ImageUrl="~/Images/download.gif" AlternateText="Manage this site" OnClick="btnDownloadPersonal_Click" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
