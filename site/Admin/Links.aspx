<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_Links" Title="Links" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Links</h2>
    <p><%= TotalBrineTecLinks %></p>
    <asp:HyperLink ID="btnAdd" runat="server" NavigateUrl="~/Admin/LinkAdd.aspx" Text="Add a link" />
    <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="LinksDAL" SelectMethod="GetPagedLinks"
        SelectCountMethod="TotalNumberOfLinks" EnablePaging="true" SortParameterName="SortExpression" />
    <asp:GridView ID="ObjectGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="LinkID"
        OnPageIndexChanging="ObjectGrid_OnPageIndexChanging" OnPageIndexChanged="ObjectGrid_OnPageIndexChanged" OnRowDataBound="ObjectGrid_OnRowDataBound">
        <Columns>
            <asp:HyperLinkField HeaderText="Title" DataTextField="Title" DataNavigateUrlFields="Url" SortExpression="Title" />
            <asp:BoundField HeaderText="Description" DataField="Description" />
            <asp:TemplateField HeaderText="Author">
                <ItemTemplate><%# GetObjectAuthor((string)Eval("AuthorUserID")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Enabled">
                <ItemTemplate><%# GetObjectEnabledState((bool)Eval("Enabled")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Public">
                <ItemTemplate><%# GetObjectPublicState((bool)Eval("IsPublic")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Clicked" SortExpression="ClickCount">
                <ItemTemplate><%# GetLinkClickCount((int)Eval("ClickCount")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:HyperLinkField Text="Edit" DataNavigateUrlFields="LinkID" DataNavigateUrlFormatString="~/Admin/LinkEdit.aspx?linkid={0}" />
            <asp:HyperLinkField Text="Delete" DataNavigateUrlFields="LinkID" DataNavigateUrlFormatString="~/Admin/LinkDelete.aspx?linkid={0}" />
        </Columns>
    </asp:GridView>
    <p><%= GetTotalNumberOfLinks() %></p>
</asp:Content>
