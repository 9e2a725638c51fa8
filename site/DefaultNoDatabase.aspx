<%@ Page Language="C#" MasterPageFile="~/Default.master" Title="BrineTec is not available" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>BrineTec is not available</h2>
    <p>The BrineTec database cannot be reached at the moment. Please try again later.</p>
</asp:Content>
