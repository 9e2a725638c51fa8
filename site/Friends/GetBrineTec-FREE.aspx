<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Friends_GetBrineTecFREE" Title="Shared documents" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Shared documents</h2>
    <p><%= GetTotalNumberOfDocuments() %>, <%= GetTotalNumberOfBytes() %></p>
    <asp:ObjectDataSource ID="DocumentsDataSource" runat="server" TypeName="DocumentDetails" SelectMethod="GetPagedDocuments"
        SelectCountMethod="TotalNumberOfDocuments" EnablePaging="true" />
    <asp:GridView ID="ObjectGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="DocumentID"
        OnPageIndexChanging="ObjectGrid_OnPageIndexChanging" OnPageIndexChanged="ObjectGrid_OnPageIndexChanged" OnRowDataBound="ObjectGrid_OnRowDataBound">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:Image ID="StateImage" runat="server" ImageUrl='<%# GetDocumentStateImage((int)Eval("DocumentID"), (string)Eval("ContentType"), (bool)Eval("Enabled"), (bool)Eval("Encrypted"), (bool)Eval("Approved")) %>' />
                    <asp:Image ID="TypeImage" runat="server" ImageUrl='<%# GetDocumentContentTypeImage((string)Eval("ContentType")) %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:HyperLinkField HeaderText="Name" DataTextField="DisplayName" DataNavigateUrlFields="DocumentID" DataNavigateUrlFormatString="~/Documents/DocumentDownload.aspx?documentid={0}" />
            <asp:BoundField HeaderText="Description" DataField="Description" />
            <asp:TemplateField HeaderText="Size">
                <ItemTemplate><%# GetDocumentSize((int)Eval("ContentSize")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Author">
                <ItemTemplate><%# GetDocumentAuthor((string)Eval("AuthorUserID")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Enabled">
                <ItemTemplate><%# GetDocumentEnabledState((bool)Eval("Enabled")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Approved">
                <ItemTemplate><%# GetDocumentApprovedState((bool)Eval("Approved")) %></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
