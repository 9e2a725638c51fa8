<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Friends_aspx" Title="Members" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Members</h2>
    <p><%= GetTotalNumberOfUsers() %></p>
    <asp:GridView ID="Friends" runat="server" AutoGenerateColumns="false" DataKeyNames="UserName"
        OnPageIndexChanging="Friends_OnPageIndexChanging" OnPageIndexChanged="Friends_OnPageIndexChanged" OnRowDataBound="Friends_OnRowDataBound">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:Image ID="StateImage" runat="server" ImageUrl='<%# GetUserStateImage((string)Eval("UserName"), (bool)Eval("IsApproved"), (bool)Eval("IsOnline")) %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="User name" DataField="UserName" />
            <asp:TemplateField HeaderText="Full name">
                <ItemTemplate><%# Server.HtmlEncode(GetUserFullName((string)Eval("Comment"))) %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="E-mail" DataField="Email" />
            <asp:TemplateField HeaderText="Administrator">
                <ItemTemplate><asp:Image ID="AdminImage" runat="server" ImageUrl='<%# GetAdministratorState((string)Eval("UserName")) %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Approved">
                <ItemTemplate><%# GetUserApprovedState((bool)Eval("IsApproved")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Online">
                <ItemTemplate><%# GetUserOnlineState((bool)Eval("IsOnline")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:HyperLink ID="EditLink" runat="server" Text="Edit" NavigateUrl='<%# "~/Admin/FriendEdit.aspx?username=" + Server.UrlEncode((string)Eval("UserName")) %>' />
                    <asp:HyperLink ID="DeleteLink" runat="server" Text="Delete" Visible='<%# CanBeDeleted((string)Eval("UserName")) %>' NavigateUrl='<%# "~/Admin/FriendDelete.aspx?username=" + Server.UrlEncode((string)Eval("UserName")) %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p>Total: <%= GetTotalUsers() %></p>
    <h3>Add a member</h3>
    <asp:CreateUserWizard ID="CreateUserWizard1" runat="server" LoginCreatedUser="false" OnCreatedUser="CreateUserWizard1_CreatedUser" />
</asp:Content>
