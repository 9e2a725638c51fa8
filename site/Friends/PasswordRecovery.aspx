<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="Friends_PasswordRecovery" Title="Password recovery" %>
<script runat="server">
    // Mono's SmtpClient does not read system.net/mailSettings: the mail is written here to the
    // pickup folder that web.config names, and the control's own send, which then has no SMTP
    // host, is let go.
    void PasswordRecovery1_SendingMail(object sender, MailMessageEventArgs e)
    {
        System.Net.Configuration.SmtpSection smtp = (System.Net.Configuration.SmtpSection)
            System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp");
        System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient();
        client.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.SpecifiedPickupDirectory;
        client.PickupDirectoryLocation = Server.MapPath("~/" + smtp.SpecifiedPickupDirectory.PickupDirectoryLocation);
        client.Send(e.Message);
    }

    void PasswordRecovery1_SendMailError(object sender, SendMailErrorEventArgs e)
    {
        e.Handled = true;
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="Main" runat="server">
    <h2>Password recovery</h2>
    <asp:PasswordRecovery ID="PasswordRecovery1" runat="server" OnSendingMail="PasswordRecovery1_SendingMail" OnSendMailError="PasswordRecovery1_SendMailError">
        <MailDefinition From="brinetec@localhost" Subject="Your BrineTec password" />
    </asp:PasswordRecovery>
</asp:Content>
