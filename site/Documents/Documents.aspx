<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Documents" Title="Documents" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Documents</h2>
    <p><%= GetTotalNumberOfDocuments() %>, <%= GetTotalNumberOfBytes() %></p>
    <asp:TextBox ID="SearchText" runat="server" />
    <asp:ImageButton ID="SearchNowButton" runat="server" ImageUrl="~/Images/search.gif" AlternateText="Search" OnClick="SearchNowButton_Click" />
    <asp:ImageButton ID="btnAdd" runat="server" ImageUrl="~/Images/document_add.png" AlternateText="Add a document" OnClick="btnAddDocument_Click" />
    <asp:ObjectDataSource ID="DocumentsDataSource" runat="server" TypeName="DocumentDetails" SelectMethod="GetFilteredDocuments"
        SelectCountMethod="TotalNumberOfDocuments" EnablePaging="true" SortParameterName="SortExpression">
        <SelectParameters>
            <asp:ControlParameter Name="SearchExpression" ControlID="SearchText" PropertyName="Text" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="ObjectGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="DocumentID"
        OnPageIndexChanging="ObjectGrid_OnPageIndexChanging" OnPageIndexChanged="ObjectGrid_OnPageIndexChanged" OnRowDataBound="ObjectGrid_OnRowDataBound">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:Image ID="StateImage" runat="server" ImageUrl='<%# GetDocumentStateImage((int)Eval("DocumentID"), (string)Eval("ContentType"), (bool)Eval("Enabled"), (bool)Eval("Encrypted"), (bool)Eval("Approved")) %>' />
                    <asp:Image ID="TypeImage" runat="server" ImageUrl='<%# GetDocumentContentTypeImage((string)Eval("ContentType")) %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:HyperLinkField HeaderText="Name" DataTextField="DisplayName" SortExpression="DisplayName" DataNavigateUrlFields="DocumentID" DataNavigateUrlFormatString="~/Documents/DocumentDownload.aspx?documentid={0}" />
            <asp:BoundField HeaderText="Description" DataField="Description" SortExpression="Description" />
            <asp:TemplateField HeaderText="Size" SortExpression="ContentSize">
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
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:HyperLink ID="EditLink" runat="server" Text="Edit" Visible='<%# AllowFriendsToEdit((bool)Eval("AllowFriendsWRITE")) %>' NavigateUrl='<%# "~/Documents/DocumentEdit.aspx?documentid=" + Eval("DocumentID") %>' />
                    <asp:HyperLink ID="DeleteLink" runat="server" Text="Delete" Visible='<%# AllowFriendsToDelete((bool)Eval("AllowFriendsDELETE")) %>' NavigateUrl='<%# "~/Documents/DocumentDelete.aspx?documentid=" + Eval("DocumentID") %>' />
                    <asp:HyperLink ID="DownloadLink" runat="server" Text="Download" NavigateUrl='<%# "~/Documents/DocumentDownload.aspx?documentid=" + Eval("DocumentID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
