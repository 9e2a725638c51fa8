<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Default_aspx" Title="BrineTec" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Welcome to BrineTec</h2>
    <p>Share documents and web links with your friends.</p>
    <asp:ImageButton ID="btnShowConcepts" runat="server" ImageUrl="~/Images/concepts.gif" AlternateText="BrineTec concepts" OnClick="btnShowConcepts_Click" />
</asp:Content>
