/*
 * Streams a stored document to the browser as a file attachment, picked by the documentid request
 * parameter. Page_Load parses the id (0 when the parameter is absent), loads the document's
 * details and writes the headers. It then writes the stored bytes, either as they are or after
 * passing them through the crypto helper when the document is flagged as encrypted, and ends the
 * response. SendDownloadAlertEMail builds an HTML notice naming the document and the current
 * member, appends the request-origin table from BuildARINSection, and sends it over SMTP to the
 * host named in app settings. Page_Load and the alert method both write the shared
 * _RequestedDocumentID field from the same parameter.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mail;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BRIRERA.Crypto;

public partial class DocumentDownload : System.Web.UI.Page {
    /// <summary>
    /// Id of the document being served, taken from the documentid parameter; the alert method reads
    /// it again to rebuild the document details.
    /// </summary>
    protected int _RequestedDocumentID;

    protected void Page_Load(object sender, System.EventArgs e) {
        CryptoSupport _crypto;
        DocumentDetails BrineTecItem;

        try {
            // The helper is created up front so the encrypted branch below can decrypt without
            // building it mid-response.
            _crypto = new CryptoSupport(true);

            if (HttpContext.Current.Request.Params["documentid"] != null) {
                // int.Parse throws FormatException or OverflowException on a non-numeric or
                // out-of-range value, and only ThreadAbortException is caught below, so such an
                // exception leaves Page_Load.
                _RequestedDocumentID = int.Parse(HttpContext.Current.Request.Params["documentid"]);
            } else {
                // With no parameter the id becomes 0, and DocumentDetails is still queried with
                // that id.
                _RequestedDocumentID = 0;
            }

            BrineTecItem = new DocumentDetails(_RequestedDocumentID, true);

            if (BrineTecItem != null) {

                // The three clears drop any buffered headers and page output so that only the
                // attachment reaches the client.
                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();

                // The attachment disposition makes the browser offer the content as a download
                // under the stored file name.
                Response.AddHeader("content-Disposition", "attachment; filename=" + BrineTecItem.FileName);
                // When no content type is stored, the response is labeled as a Word document.
                if (BrineTecItem.ContentType == null) {
                    BrineTecItem.ContentType = "application/msword";
                }

                Response.ContentType = BrineTecItem.ContentType;

                // Flushing here sends the headers to the client before any of the body is written.
                Response.Flush();

                // Encrypted content is decrypted in memory: the stored bytes are wrapped in a
                // MemoryStream and passed to DecryptStream, and the returned stream is copied to
                // one byte array for BinaryWrite.
                if (BrineTecItem.Encrypted == true) {
                    System.IO.MemoryStream EncStream;
                    System.IO.MemoryStream MyMemoryStream;
                    byte[] ByteStream;
                    // Document has encrypted content
                    if (_crypto != null) {
                        // Decrypt the stream
                        EncStream = new System.IO.MemoryStream(BrineTecItem.Content);
                        MyMemoryStream = _crypto.DecryptStream(EncStream);
                        ByteStream = MyMemoryStream.ToArray();
                        Response.BinaryWrite(ByteStream);
                    } else {
                        // Could not allocate crypto object
                        Response.Write("Vault: Unable to decrypt file stream.");
                    }
                } else {

                    // File content is NOT encrypted
                    Response.BinaryWrite(BrineTecItem.Content);
                }
                // Response.End stops the page by raising ThreadAbortException, which the empty
                // catch swallows so a finished download is not treated as an error.
                Response.End();
            }
        } catch (System.Threading.ThreadAbortException) {
        }
    }

    private void Page_PreInit(Object sender, EventArgs e) {
        try {
            if (Request.IsAuthenticated) {
                // The theme has to be set in PreInit, before the controls are built. It is applied
                // only for signed-in users, and any exception while reading the profile leaves the
                // default theme in place.
                this.Page.Theme = Profile.PreferredTheme;
            }
        } catch (InvalidOperationException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch (ConfigurationErrorsException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch (NullReferenceException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch {
            /* Do nothing -- Just allow the system to use the default theme */
        }
    }

    /// <summary>
    /// Returns true once the client has sent the message and false when sending raises
    /// SmtpException; other exceptions are not caught here.
    /// </summary>
    private bool SendDownloadAlertEMail() {
        /*
        * Sends a notification email to the default system 'support' email address.
        *
        */
        string EMailAlertToAddr, EMailAlertFromAddr, DocumentName;
        string EMailAlertSubject;
        string TextBody;
        System.Net.Mail.MailMessage EMailAlertMsg;
        System.Text.StringBuilder MyHTMLStringBuilder;
        System.Text.StringBuilder UserDetailStringBuilder;
        System.Net.Mail.SmtpClient Client;
        DocumentDetails BrineTecItem;

        // Placeholder name kept when the document details cannot be loaded.
        DocumentName = "none";
        /*
        * Determine the document name
        */
        if (System.Web.HttpContext.Current.Request.Params["documentid"] != null) {
            // Without a documentid parameter the field keeps the value it already holds, which is
            // 0 on a fresh page instance.
            _RequestedDocumentID = int.Parse(System.Web.HttpContext.Current.Request.Params["documentid"]);
        }

        BrineTecItem = new DocumentDetails(_RequestedDocumentID, true);
        if (BrineTecItem != null) {
            // The display name is trimmed and HTML-encoded because it is placed into the HTML
            // body.
            DocumentName = Server.HtmlEncode(BrineTecItem.DisplayName.Trim());
        }

        string _Username = "";
        string _UserFullName = "";
        // Membership.GetUser() returns null for an anonymous request; both name fields then stay
        // empty and the name line reads "()".
        MembershipUser _friend = Membership.GetUser();
        if (_friend != null) {
            _Username = _friend.UserName;
            // The member's full name is read from the membership Comment field.
            _UserFullName = _friend.Comment;
        }

        MyHTMLStringBuilder = new System.Text.StringBuilder();
        UserDetailStringBuilder = new System.Text.StringBuilder();
        UserDetailStringBuilder.Append("<span style='font-size:10pt; font-family:Verdana;'>");
        UserDetailStringBuilder.Append("<b>Document Download<b> <br />");
        UserDetailStringBuilder.Append("<br>");
        // Date and time come from two separate reads of the clock.
        UserDetailStringBuilder.Append("<b>Date: " + System.DateTime.Now.ToLongDateString() + "</b>");
        UserDetailStringBuilder.Append("<b>Time: " + System.DateTime.Now.ToLocalTime() + "</b>");
        UserDetailStringBuilder.Append("<br>");
        UserDetailStringBuilder.Append("&nbsp;<b>Activity: Document Download</b>");
        UserDetailStringBuilder.Append("</span><br>");
        UserDetailStringBuilder.Append("<table style='font-size:8pt; font-family:Verdana; width=500;'>");
        UserDetailStringBuilder.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
        UserDetailStringBuilder.Append("</table>");
        UserDetailStringBuilder.Append("<br />");
        UserDetailStringBuilder.Append("<b>Name:</b> ");
        UserDetailStringBuilder.Append(_UserFullName + "(" + _Username + ")");
        UserDetailStringBuilder.Append("<br />");
        UserDetailStringBuilder.Append("<br />");
        UserDetailStringBuilder.Append("<p><p>");

        EMailAlertSubject = "BrineTec Documents - Document Download Alert";
        EMailAlertToAddr = "support@eltetra.net";
        EMailAlertFromAddr = "support@eltetra.net";
        string smtpServer;
        // The SMTP host comes from the SMTPServer app setting and is null if the setting is
        // missing.
        smtpServer = ConfigurationManager.AppSettings["SMTPServer"];

        try {
            EMailAlertMsg = new System.Net.Mail.MailMessage(EMailAlertFromAddr, EMailAlertToAddr);
            EMailAlertMsg.Subject = EMailAlertSubject;
            EMailAlertMsg.Priority = System.Net.Mail.MailPriority.Normal;
            // The body is sent as HTML, so the values placed in it are encoded before they are
            // appended.
            EMailAlertMsg.IsBodyHtml = true;

            MyHTMLStringBuilder.Append("<html><body>");
            MyHTMLStringBuilder.Append(UserDetailStringBuilder.ToString());
            MyHTMLStringBuilder.Append("<br />");
            MyHTMLStringBuilder.Append("<span style='font-size:10pt; font-family:Verdana;'>");
            MyHTMLStringBuilder.Append("<b>DOWNLOAD ALERT NOTIFICATION:</b>");
            MyHTMLStringBuilder.Append("<br />");
            MyHTMLStringBuilder.Append("This user has downloaded the following file: <i>");
            MyHTMLStringBuilder.Append(DocumentName);
            MyHTMLStringBuilder.Append("</i></span><br>");
            // Appends the client details table; if building it throws, that method returns an
            // empty string and the message is still sent.
            MyHTMLStringBuilder.Append(BuildARINSection());
            MyHTMLStringBuilder.Append("</body></html>");
            MyHTMLStringBuilder.Append("");

            TextBody = MyHTMLStringBuilder.ToString();
            EMailAlertMsg.Body = TextBody;
            Client = new System.Net.Mail.SmtpClient(smtpServer);
            // The client authenticates with the process's default credentials.
            Client.UseDefaultCredentials = true;
            Client.Send(EMailAlertMsg);
            return (true);
        } catch (System.Net.Mail.SmtpException) {
            return (false);
        }
    }

    /// <summary>
    /// Returns an HTML structure of ARIN Whois, RIPE Whois, and NS Lookup Links.
    /// </summary>
    private string BuildARINSection() {
        // Every request value is HTML-encoded before it goes into the markup, and any exception
        // raised while the table is built makes the method return an empty string.
        System.Text.StringBuilder HTMLExpression = new System.Text.StringBuilder();
        string ThisUserHostAddress, ThisUserHostName, ThisUserAgent;
        string IPARIN, IPRIPE, IPAPNIC, IPLACNIC, IPNSLOOKUP;
        string ThisUserBrowser, ThisUserReferrer;

        ThisUserHostAddress = Server.HtmlEncode(Request.UserHostAddress);
        ThisUserHostName = Server.HtmlEncode(Request.UserHostName);
        ThisUserAgent = Server.HtmlEncode(Request.UserAgent);
        ThisUserBrowser = Server.HtmlEncode(Request.Browser.Browser);
        // Only the referrer's host part is used; the value is null when the request has no Referer
        // header.
        ThisUserReferrer = (Request.UrlReferrer != null) ? Server.HtmlEncode(Request.UrlReferrer.DnsSafeHost) : null;

        try {
            HTMLExpression.Append("<table style='font-size:8pt; font-family:Verdana;'>");
            // Each link puts the encoded client address into the query string of a public whois or
            // lookup page.
            IPARIN = "<a href='http://ws.arin.net/cgi-bin/whois.pl?queryinput=" + ThisUserHostAddress + "'>ARIN Whois</a>";
            IPRIPE = "<a href='http://ripe.net/perl/whois?form_type=simple&full_query_string=&searchtext=" + ThisUserHostAddress + "'>RIPE Whois</a>";
            IPAPNIC = "<a href='http://www.apnic.net/apnic-bin/whois.pl?searchtext=" + ThisUserHostAddress + "'>APNIC Whois</a>";
            IPLACNIC = "<a href='http://www.lacnic.net/cgi-bin/lacnic/whois?lg=EN&qr=" + ThisUserHostAddress + "'>LACNIC Whois</a>";
            IPNSLOOKUP = "<a href='http://www.zoneedit.com/lookup.html?ipaddress=" + ThisUserHostAddress + "&server=&reverse=Look+it+up'>NSLookup</a>";

            HTMLExpression.Append("<tr><td><b>UserHostAddress:</b></td><td>" + ThisUserHostAddress
                + "&nbsp;" + IPARIN
                + "&nbsp;" + IPRIPE
                + "&nbsp;" + IPAPNIC
                + "&nbsp;" + IPLACNIC
                + "&nbsp;" + IPNSLOOKUP
                + "</td></tr><p></p>");
            HTMLExpression.Append("<tr><td><b>UserHostName:</b></td><td>" + ThisUserHostName + "</td></tr><p></p>");
            HTMLExpression.Append("<tr><td><b>UserAgent:</b></td><td>" + ThisUserAgent + "</td></tr><p></p>");
            HTMLExpression.Append("<tr><td><b>Browser:</b></td><td>" + ThisUserBrowser + "</td></tr><p></p>");
            HTMLExpression.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
            if (ThisUserReferrer != null) {
                // A referrer host of "unknown", in any letter case, is shown as plain text with a
                // longer label instead of a link.
                if (ThisUserReferrer.ToLower() == "unknown") {
                    ThisUserReferrer = "Unknown or Internal Portal Request";
                    HTMLExpression.Append("<tr><td><b>Referrer:</b></td><td>" + ThisUserReferrer + "</td></tr><p></p>");
                } else {
                    // Any other host is written as both the link target and the link text.
                    HTMLExpression.Append("<tr><td><b>Referrer:</b></td><td><a href='" + ThisUserReferrer + "'>" + ThisUserReferrer + "</a></td></tr><p></p>");
                }
            } else {
                // Without a referrer the row is still written, with an empty cell, so the table
                // always has a Referrer row.
                HTMLExpression.Append("<tr><td><b>Referrer:</b></td><td></td></tr><p></p>");
            }
            HTMLExpression.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
            HTMLExpression.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
            HTMLExpression.Append("</table>");
            return (HTMLExpression.ToString());
        } catch {
            return ("");
        }
    }

    /// <summary>
    /// Typed view of Context.Profile so members such as PreferredTheme can be read; the cast
    /// requires the generated ProfileCommon type.
    /// </summary>
    protected new ProfileCommon Profile {
        get {
            return ((ProfileCommon)(this.Context.Profile));
        }
    }
    /// <summary>
    /// Typed view of the application instance as the generated global_asax class.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
