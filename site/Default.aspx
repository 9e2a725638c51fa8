<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Default_aspx" Title="BrineTec" %>
<%@ Register TagPrefix="bt" TagName="Top5Links" Src="~/User_Controls/Top5Links.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Welcome to BrineTec</h2>
    <p>Share documents and web links with your friends.</p>
    <asp:ImageButton ID="btnShowConcepts" runat="server" ImageUrl="~/Images/concepts.gif" AlternateText="BrineTec concepts" OnClick="btnShowConcepts_Click" />
    <bt:Top5Links ID="Top5Links1" runat="server" />
</asp:Content>
