<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="ApplicationRequirements" Title="Application requirements" %>
<%@ Register TagPrefix="bt" TagName="HTMLContent" Src="~/User_Controls/HTMLContent.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Application requirements</h2>
    <bt:HTMLContent ID="HTMLContent1" runat="server" />
    <asp:ImageButton ID="BtnContinue" runat="server" ImageUrl="~/Images/save.gif" AlternateText="Continue" OnClick="BtnContinue_Click" />
    <asp:ImageButton ID="btnCancel" runat="server" ImageUrl="~/Images/download.gif" AlternateText="Download now" OnClick="btnCancel_Click" />
</asp:Content>
