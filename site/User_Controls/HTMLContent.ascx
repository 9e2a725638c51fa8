<%@ Control Language="C#" Inherits="User_Controls_HTMLContent" %>
<table id="t1" runat="server" width="100%">
    <tr><td id="ApplicationPlaceHolder" runat="server"></td></tr>
</table>
