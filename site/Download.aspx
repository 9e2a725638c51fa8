<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Download_aspx" Title="Download" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <asp:ObjectDataSource ID="DocumentsSource" runat="server" TypeName="DocumentDetails" SelectMethod="GetDocuments" />
    <asp:FormView ID="FormView1" runat="server" DataSourceID="DocumentsSource" AllowPaging="true" DataKeyNames="DocumentID">
        <ItemTemplate>
            <h2><%# Eval("DisplayName") %></h2>
            <p><%# Eval("Description") %></p>
            <asp:HyperLink ID="DownloadLink" runat="server" Text="Download" NavigateUrl='<%# "~/Documents/DocumentDownload.aspx?documentid=" + Eval("DocumentID") %>' />
        </ItemTemplate>
    </asp:FormView>
</asp:Content>
