/*
 * Streams a stored document to the browser as an attachment when the user's roles allow reading
 * it, decrypting it first if it is stored encrypted. Page_Load parses documentid, loads the
 * record, replaces the whole response with the file bytes and ends the request.
 * SendDownloadAlertEMail builds an HTML notice with the user, the document name and request
 * details from BuildARINSection, then sends it over SMTP. It reads _RequestedDocumentID, so
 * Page_Load must have set that value first. Page_PreInit applies the profile theme.
 */
using System;
using System.Configuration;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Text;
using System.Data.SqlTypes;
using System.Security.Cryptography;
using System.IO;

public partial class DocumentDownload : System.Web.UI.Page
{
    /// <summary>
    /// Id from the documentid parameter, or 0 when the parameter is absent; set in Page_Load and
    /// read again by SendDownloadAlertEMail.
    /// </summary>
    protected int _RequestedDocumentID;
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    protected new ProfileCommon Profile
    {
        get
        {
            return (ProfileCommon)this.Context.Profile;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Created on every request, before the id or permissions are looked up.
            BRIRERA.Crypto.CryptoSupport cs = new BRIRERA.Crypto.CryptoSupport(true);

            if (HttpContext.Current.Request.Params["documentid"] != null)
            {
                _RequestedDocumentID = Int32.Parse(HttpContext.Current.Request.Params["documentid"]);
            }
            else
            {
                _RequestedDocumentID = 0;
            }
            // An absent id still loads a record, using id 0. When the roles do not allow the
            // download, nothing is written and the page renders its own markup.
            DocumentDetails _document = new DocumentDetails(_RequestedDocumentID, true);
            // Administrators and owners may download any document, friends those they may read.
            if (_document != null &&
                (HttpContext.Current.User.IsInRole("Administrators") || HttpContext.Current.User.IsInRole("BrineTecOwners") ||
                 (_document.AllowFriendsREAD && HttpContext.Current.User.IsInRole("BrineTecFriends"))))
            {
                // Clear the response and headers
                Response.Clear();
                // Clear, ClearHeaders and ClearContent discard anything buffered so far, so the
                // body holds only the file bytes.
                Response.ClearHeaders();
                Response.ClearContent();

                // Add the filename to the headers
                Response.AddHeader("content-Disposition", "attachment; filename=" + _document.FileName);

                // Set the content type based on the attachment type
                if (_document.ContentType == null)
                    _document.ContentType = "application/msword";

                // A null ContentType has just been replaced with the Word type, so the response
                // always carries a content type.
                Response.ContentType = _document.ContentType;
                // Flush sends the status and headers now; after this the headers can no longer be
                // changed and only body bytes follow.
                Response.Flush();

                // output the file stream to the HttpResponse

                if (_document.Encrypted == true)
                {
                    if (cs != null)
                    {
                        // The stored bytes are wrapped in a stream for DecryptStream, and the
                        // returned stream is copied out with ToArray before writing.
                        MemoryStream msEncrypted = new MemoryStream(_document.Content);
                        MemoryStream msDecrypted = cs.DecryptStream(msEncrypted);

                        byte[] data = msDecrypted.ToArray();
                        Response.BinaryWrite(data);
                    }
                    else
                    {
                        Response.Write("Vault: Unable to decrypt file stream.");
                    }
                }
                else
                {
                    // Unencrypted content is written exactly as stored.
                    Response.BinaryWrite(_document.Content);
                }

                // Response.End raises ThreadAbortException to stop the page; the catch below
                // recognises it by type name and swallows it, so no page markup follows the file.
                Response.End();

            }

        }
        catch (Exception ex)
        {
            // Every exception other than the ThreadAbortException from Response.End is rethrown to
            // the ASP.NET error handling.
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                throw;
            }
        }

    }

    void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated)
            {
                // A theme can only be assigned in PreInit; errors from the profile are swallowed,
                // leaving the default theme.
                this.Page.Theme = Profile.PreferredTheme;
            }
        }
        catch (System.InvalidOperationException)
        {
        }
        catch (System.Configuration.ConfigurationErrorsException)
        {
        }
        catch (System.NullReferenceException)
        {
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns true once the message is handed to the SMTP server and false when sending throws
    /// SmtpException; any other exception propagates to the caller.
    /// </summary>
    private bool SendDownloadAlertEMail()
    {
        // Default text for the document name in the mail.
        string spandocumentname = "none";

        if (HttpContext.Current.Request.Params["documentid"] != null)
        {
            int documentid = Int32.Parse(HttpContext.Current.Request.Params["documentid"]);
        }

        // Loads the document from _RequestedDocumentID as set by Page_Load.
        DocumentDetails _document = new DocumentDetails(_RequestedDocumentID, true);
        if (_document != null)
        {
            // The display name is trimmed and HTML-encoded because it is placed in the HTML body.
            spandocumentname = Server.HtmlEncode(_document.DisplayName.Trim());
        }

        // lookup to see if the user has an email address
        string _UserName = "";
        string _UserFullName = "";
        // With no signed-in user both names stay empty and the mail shows "()"; a user whose
        // Comment is empty and whose UserName is user1 shows as "(user1)".
        MembershipUser _user = Membership.GetUser();
        if (_user != null)
        {
            _UserName = _user.UserName;
            // The membership Comment field is used as the user's full name.
            _UserFullName = _user.Comment;
        }

        // _Results holds the heading and user block; _Message wraps it in the html and body tags
        // and adds the alert text.
        StringBuilder _Message = new System.Text.StringBuilder();
        StringBuilder _Results = new System.Text.StringBuilder();

        // Date / Time Stamp
        _Results.Append("<span style='font-size:10pt; font-family:Verdana;'>");
        _Results.Append("<b>Document Download<b> <br />");
        _Results.Append("<br>");
        _Results.Append("<b>Date: " + DateTime.Now.ToLongDateString() + "</b>");
        _Results.Append("<b>Time: " + DateTime.Now.ToLocalTime() + "</b>");
        _Results.Append("<br>");

        // Application Comment
        _Results.Append("&nbsp;<b>Activity: Document Download</b>");


        _Results.Append("</span><br>");
        _Results.Append("<table style='font-size:8pt; font-family:Verdana; width=500;'>");

        _Results.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");

        _Results.Append("</table>");
        _Results.Append("<br />");
        _Results.Append("<b>Name:</b> ");
        _Results.Append(_UserFullName + "(" + _UserName + ")");

        _Results.Append("<br />");
        _Results.Append("<br />");

        _Results.Append("<p><p>");

        try
        {
            // The SMTP host comes from the SMTPServer app setting; sender and recipient are the
            // same fixed address.
            string sMailServer = ConfigurationManager.AppSettings["SMTPServer"];
            string sToAddress = "support@portal.example";
            string sFromAddress = "support@portal.example";

            MailMessage _msg = new MailMessage(sFromAddress, sToAddress);

            _msg.Subject = "BrineTec Documents - Document Download Alert";
            _msg.Priority = MailPriority.Normal;

            // The body is sent as HTML, matching the markup built in _Results and _Message.
            _msg.IsBodyHtml = true;

            _Message.Append("<html><body>");
            _Message.Append(_Results.ToString());
            _Message.Append("<br />");

            _Message.Append("<span style='font-size:10pt; font-family:Verdana;'>");

            _Message.Append("<b>DOWNLOAD ALERT NOTIFICATION:</b>");
            _Message.Append("<br />");
            _Message.Append("This user has downloaded the following file: <i>");
            _Message.Append(spandocumentname);
            _Message.Append("</i></span><br>");

            // The request-details table is appended last; if building it fails it contributes an
            // empty string.
            _Message.Append(this.BuildARINSection());
            _Message.Append("</body></html>");
            _Message.Append("");

            _msg.Body = _Message.ToString();
            SmtpClient _smtp = new SmtpClient(sMailServer);
            // The SMTP server is contacted with the default credentials of the running process.
            _smtp.UseDefaultCredentials = true;
            _smtp.Send(_msg);

            return true;
        }
        catch (SmtpException smtpex)
        {
            return false;
        }
    }

    /// <summary>
    /// Builds an HTML table describing the request: client address with lookup links, host name,
    /// user agent, browser and referring host. Each request value is HTML-encoded before use, and
    /// any exception makes the method return an empty string instead of partial markup.
    /// </summary>
    private string BuildARINSection()
    {
        StringBuilder results = new StringBuilder();

        string ar_userHostAddress = Server.HtmlEncode(Request.UserHostAddress);
        string ar_userHostName = Server.HtmlEncode(Request.UserHostName);
        string ar_userAgent = Server.HtmlEncode(Request.UserAgent);
        string ar_browser = Server.HtmlEncode(Request.Browser.Browser);
        // Only the DNS-safe host of the referring URL is kept, and the value stays null when the
        // request has no referrer.
        string ar_referrer = Request.UrlReferrer != null
            ? Server.HtmlEncode(Request.UrlReferrer.DnsSafeHost)
            : null;

        string arin_link;
        string ripe_link;
        string apnic_link;
        string lacnic_link;
        string nslookup;

        try
        {
            results.Append("<table style='font-size:8pt; font-family:Verdana;'>");

            // Each lookup link appends the encoded client address to the query string of a public
            // whois or name-lookup page.
            arin_link = "<a href='" + "http://ws.arin.net/cgi-bin/whois.pl?queryinput=" + ar_userHostAddress + "'>" + "ARIN Whois" + "</a>";

            ripe_link = "<a href='" + "http://ripe.net/perl/whois?form_type=simple&full_query_string=&searchtext=" + ar_userHostAddress + "'>" + "RIPE Whois" + "</a>";

            apnic_link = "<a href='" + "http://www.apnic.net/apnic-bin/whois.pl?searchtext=" + ar_userHostAddress + "'>" + "APNIC Whois" + "</a>";

            lacnic_link = "<a href='" + "http://www.lacnic.net/cgi-bin/lacnic/whois?lg=EN&qr=" + ar_userHostAddress + "'>" + "LACNIC Whois" + "</a>";

            nslookup = "<a href='" + "http://www.zoneedit.com/lookup.html?ipaddress=" + ar_userHostAddress + "&server=&reverse=Look+it+up" + "'>" + "NSLookup" + "</a>";

            results.Append("<tr><td><b>UserHostAddress:</b></td><td>"
            + ar_userHostAddress
            + "&nbsp;"
            + arin_link
            + "&nbsp;"
            + ripe_link
            + "&nbsp;"
            + apnic_link
            + "&nbsp;"
            + lacnic_link
            + "&nbsp;"
            + nslookup
            + "</td></tr><p></p>"
            );

            results.Append("<tr><td><b>UserHostName:</b></td><td>" + ar_userHostName + "</td></tr><p></p>");
            results.Append("<tr><td><b>UserAgent:</b></td><td>" + ar_userAgent + "</td></tr><p></p>");
            results.Append("<tr><td><b>Browser:</b></td><td>" + ar_browser + "</td></tr><p></p>");
            results.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");

            if (ar_referrer != null)
            {
                // The comparison is case-insensitive through ToLower; such a host is shown as
                // plain text with a descriptive label instead of a link.
                if (ar_referrer.ToLower() == "unknown")
                {
                    ar_referrer = "Unknown or Internal Portal Request";
                    results.Append("<tr><td><b>Referrer:</b></td><td>" + ar_referrer + "</td></tr><p></p>");

                }
                else
                {
                    // Any other referring host becomes both the link target and its text.
                    results.Append("<tr><td><b>Referrer:</b></td><td>"
                       + "<a href='" + ar_referrer + "'>" + ar_referrer + "</a>"
                       + "</td></tr><p></p>"
                       );
                }
            }
            else
            {
                // Without a referrer the row is still written with an empty cell, keeping the
                // table layout the same.
                results.Append("<tr><td><b>Referrer:</b></td><td>" + "" + "</td></tr><p></p>");
            }

            results.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
            results.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");

            results.Append("</table>");
        }
        catch
        {
            // Discards the partly built table, so callers get either the whole section or nothing.
            return "";
        }

        return results.ToString();
    }
}
