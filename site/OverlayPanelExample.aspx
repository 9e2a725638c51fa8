<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="Overlay panel example" %>
<%@ Register TagPrefix="bt" TagName="OverlayPanel" Src="~/User_Controls/OverlayPanelPrototype.ascx" %>
<script runat="server">
    // The example of the overlay panel control: it reports which of its buttons was used.
    void OverlayPanel1_Success(object sender, EventArgs e)
    {
        Result.Text = "Saved.";
    }

    void OverlayPanel1_Cancel(object sender, EventArgs e)
    {
        Result.Text = "Cancelled.";
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <bt:OverlayPanel ID="OverlayPanel1" runat="server" OnBubbleClickSuccess="OverlayPanel1_Success" OnBubbleClickCancel="OverlayPanel1_Cancel" />
    <asp:Label ID="Result" runat="server" />
</asp:Content>
