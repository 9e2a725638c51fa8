<%@ Control Language="C#" Inherits="BrineTecs.OverlayPanelPrototype" %>
<asp:Panel ID="ContentPanel" runat="server">
    <asp:ImageButton ID="CloseOverlayBtn" runat="server" AlternateText="Close" />
    <asp:Label ID="lblHeading" runat="server" Text="Keywords" />
    <p><asp:Label ID="lblStep1" runat="server" /></p>
    <asp:TextBox ID="txtKeywords" runat="server" />
    <asp:Button ID="OKButton" runat="server" Text="OK" OnClick="OKButton_Click" />
    <asp:Button ID="CancelBtn" runat="server" Text="Cancel" OnClick="CancelBtn_Click" />
    <asp:Label ID="MsgPrompt" runat="server" />
</asp:Panel>
