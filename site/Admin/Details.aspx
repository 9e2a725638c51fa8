<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Admin_Details_aspx" Title="Document details" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <asp:ObjectDataSource ID="DocumentsSource" runat="server" TypeName="DocumentDetails" SelectMethod="GetDocuments" />
    <asp:FormView ID="FormView1" runat="server" DataSourceID="DocumentsSource" AllowPaging="true" DataKeyNames="DocumentID">
        <ItemTemplate>
            <h2><%# Eval("DisplayName") %></h2>
            <p><%# Eval("Description") %></p>
            <p><%# Eval("FileName") %>, <%# Eval("ContentSize") %> bytes, <%# Eval("ContentType") %></p>
        </ItemTemplate>
    </asp:FormView>
</asp:Content>
