<%@ Control Language="C#" Inherits="User_Controls_Top5Links" %>
<asp:Panel ID="Top5LinksPanel" runat="server">
    <h3>Top links</h3>
    <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="LinksDAL" SelectMethod="GetTop5Links" />
    <asp:ObjectDataSource ID="ObjectDataSource2" runat="server" TypeName="LinksDAL" SelectMethod="GetTop5PublicLinks" />
    <asp:GridView ID="Top5GridView" runat="server" AutoGenerateColumns="false" ShowHeader="false">
        <Columns>
            <asp:HyperLinkField DataTextField="Title" DataNavigateUrlFields="Url" />
            <asp:BoundField DataField="ClickCount" />
        </Columns>
    </asp:GridView>
</asp:Panel>
