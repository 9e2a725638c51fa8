<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="MyBrineTecPreferences" Title="Preferences" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Preferences</h2>
    <p>Theme: <asp:DropDownList ID="ThemeList" runat="server" />
        <asp:Button ID="btnApplyTheme" runat="server" Text="Apply theme" OnClick="btnApplyTheme_Click" /></p>
    <p>Rows per page:
        <asp:RadioButtonList ID="optPreferredPagingSize" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="5" />
            <asp:ListItem Value="10" />
            <asp:ListItem Value="25" />
        </asp:RadioButtonList></p>
    <asp:Panel ID="WatermarkPanel" runat="server">
        <h3>Watermark</h3>
        <p>Copyright: <asp:TextBox ID="WatermarkCopyright" runat="server" /></p>
        <p>Text 1: <asp:TextBox ID="WatermarkText1" runat="server" /></p>
        <p>Text 2: <asp:TextBox ID="WatermarkText2" runat="server" /></p>
        <p>Text 3: <asp:TextBox ID="WatermarkText3" runat="server" /></p>
        <p>Text 4: <asp:TextBox ID="WatermarkText4" runat="server" /></p>
    </asp:Panel>
    <asp:ImageButton ID="BtnUpdate" runat="server" ImageUrl="~/Images/save.gif" AlternateText="Save" OnClick="BtnUpdate_Click" />
    <asp:ImageButton ID="BtnCancel" runat="server" ImageUrl="~/Images/cancel.gif" AlternateText="Cancel" OnClick="BtnCancel_Click" />
    <asp:Label ID="Status" runat="server" />
</asp:Content>
