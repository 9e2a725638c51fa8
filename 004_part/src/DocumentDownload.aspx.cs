/*
 * Streams a stored document to the browser as a file download. Page_Load reads the "documentid"
 * request value and loads that document's details. It then clears the response, sets attachment
 * and content-type headers, and writes the bytes, decrypting them in memory first if the document
 * is flagged as encrypted. The response is ended on purpose, and the thread abort this raises is
 * filtered out. SendDownloadAlertEMail and BuildARINSection together build and send an HTML notice
 * describing who downloaded which file and from where. They depend on _RequestedDocumentID being
 * set by Page_Load first.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;
using System.IO; 
using System.Text;
using System.Net.Mail;

public partial class DocumentDownload : System.Web.UI.Page
{
    /// <summary>
    /// This is the id parsed in Page_Load, or 0 when no "documentid" value was sent. The alert
    /// e-mail reads it again.
    /// </summary>
    protected int _RequestedDocumentID;

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            // The helper is created up front so the encrypted branch below can use it.
            BRIRERA.Crypto.CryptoSupport cryptoSupport = new BRIRERA.Crypto.CryptoSupport(true);

            // Request.Params searches the query string, form, cookies and server variables, so the
            // id can arrive by GET or POST.
            if (System.Web.HttpContext.Current.Request.Params["documentid"] != null)
            {
                // int.Parse throws on text that is not a number or is outside Int32 range. The
                // catch below rethrows that error to the caller.
                _RequestedDocumentID = int.Parse(System.Web.HttpContext.Current.Request.Params["documentid"]);
            }
            else
            {
                _RequestedDocumentID = 0;
            }


            DocumentDetails theDocument = new DocumentDetails(_RequestedDocumentID, true);

            if (theDocument != null)
            {
                // Anything already buffered and all existing headers are removed, so that only the
                // file bytes and the headers set next go out.
                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();

                // "attachment" makes the browser save the file instead of displaying it. The
                // stored file name is inserted into the header as is.
                Response.AddHeader("content-Disposition", "attachment; filename=" + theDocument.FileName);

                // When a document has no stored MIME type, the Word document type is used.
                if (theDocument.ContentType == null)
                {
                    theDocument.ContentType = "application/msword";

                }

                               
                Response.ContentType = theDocument.ContentType;
                // Flush sends the headers before the body is written.
                Response.Flush();


                // Encrypted content is wrapped in a MemoryStream, decrypted into a second stream,
                // and copied to an array for BinaryWrite. Unencrypted content is written directly.
                if (theDocument.Encrypted)
                {
                    if (cryptoSupport != null)
                    {
                        System.IO.MemoryStream theEncryptedStream = new System.IO.MemoryStream(theDocument.Content);
                        System.IO.MemoryStream theDecryptedStream = cryptoSupport.DecryptStream(theEncryptedStream);

                        byte[] newarray = theDecryptedStream.ToArray();

                        Response.BinaryWrite(newarray);
                    }
                    else
                    {
                        // If the helper is missing, the client gets this plain text instead of the
                        // file.
                        Response.Write("Vault: Unable to decrypt file stream.");
                    }

                }
                else
                {
                    Response.BinaryWrite(theDocument.Content);

                
                }

                // End stops the page right after the file. It raises ThreadAbortException, which
                // is caught below.
                Response.End();
            }
        }
        catch (System.Exception theException)
        {
            // igore the thread abort exception.

            string typeName = theException.GetType().ToString();
            
            // The exception is matched by type name. Only the expected abort is swallowed, and any
            // other error is rethrown with its original stack.
            if (typeName != "System.Threading.ThreadAbortException")
            {
                throw;
            }
        }
    }


    /// <summary>
    /// Applies the signed-in user's profile theme in PreInit, the last point where it can be set.
    /// Every failure is ignored, so the page falls back to its default theme.
    /// </summary>
    private void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated)
            {
                Page.Theme = Profile.PreferredTheme;
            }

        }
        catch (InvalidOperationException)
        {
        }
        catch (ConfigurationErrorsException)
        {
        }
        catch (System.NullReferenceException)
        {
        }
        catch
        {
            ;
        }
    }

    /// <summary>
    /// Sends an HTML alert naming the downloaded document and the user. It returns true once
    /// SmtpClient.Send completes and false on SmtpException. Other exceptions reach the caller.
    /// </summary>
    private bool SendDownloadAlertEMail()
    {
        string contentName = "none";


        if (System.Web.HttpContext.Current.Request.Params["documentid"] != null)
        {
            int.Parse(System.Web.HttpContext.Current.Request.Params["documentid"]);
        }

        // The document is loaded again from the field set by Page_Load, so that method must run
        // first.
        DocumentDetails theDocument = new DocumentDetails(_RequestedDocumentID, true);

        if (theDocument != null)
        {
            // The display name is HTML-encoded because it goes into the HTML body. It stays "none"
            // if no document is loaded.
            contentName = Server.HtmlEncode(theDocument.DisplayName.Trim());
        }


        string userid = "";
        string fullname = "";

        // The user name and the membership Comment, used here as the full name, stay blank when
        // nobody is signed in.
        MembershipUser user = Membership.GetUser();
        if (user != null)
        {
            userid = user.UserName;
            fullname = user.Comment;
        }

        StringBuilder msgBody = new StringBuilder();

        // Builds the header block: date, time, activity, a grey separator row, then the "Name
        // (userid)" line.
        StringBuilder thedate = new StringBuilder();
        thedate.Append("<span style='font-size:10pt; font-family:Verdana;'>");
        thedate.Append("<b>Document Download<b> <br />");
        thedate.Append("<br>");
        thedate.Append("<b>Date: " + System.DateTime.Now.ToLongDateString() + "</b>");
        thedate.Append("<b>Time: " + System.DateTime.Now.ToLocalTime() + "</b>");
        thedate.Append("<br>");
        thedate.Append("&nbsp;<b>Activity: Document Download</b>");
        thedate.Append("</span><br>");


        thedate.Append("<table style='font-size:8pt; font-family:Verdana; width=500;'>");
        thedate.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
        thedate.Append("</table>");

        thedate.Append("<br />");
        thedate.Append("<b>Name:</b> ");
        thedate.Append(fullname + "(" + userid + ")");
        thedate.Append("<br />");
        thedate.Append("<br />");

        thedate.Append("<p><p>");


        try
        {
            // The SMTP host comes from the "SMTPServer" app setting. The sender and recipient are
            // fixed.
            string SMTPserver = ConfigurationManager.AppSettings["SMTPServer"];
            string MailTo = "support@portal.example";
            string MailFrom = "support@portal.example";

            MailMessage mail = new MailMessage(MailFrom, MailTo);
            mail.Subject = "BrineTec Documents - Document Download Alert";
            mail.Priority = MailPriority.Normal;
            mail.IsBodyHtml = true;

            msgBody.Append("<html><body>");
            msgBody.Append(thedate.ToString());

            msgBody.Append("<br />");

            msgBody.Append("<span style='font-size:10pt; font-family:Verdana;'>");
            msgBody.Append("<b>DOWNLOAD ALERT NOTIFICATION:</b>");
            msgBody.Append("<br />");

            msgBody.Append("This user has downloaded the following file: <i>");
            msgBody.Append(contentName);
            msgBody.Append("</i></span><br>");

            // Appends the table of client network details after the file name.
            msgBody.Append(BuildARINSection());

            msgBody.Append("</body></html>");
            msgBody.Append("");



            mail.Body = msgBody.ToString();

            SmtpClient smtp = new SmtpClient(SMTPserver);
            // The mail is sent with the credentials of the account the process runs under.
            smtp.UseDefaultCredentials = true;


            smtp.Send(mail);
            return true;
        }
        catch (SmtpException)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns an HTML table of the client's IP address, host name, user agent, browser and
    /// referrer. Each value is HTML-encoded first. If building the table throws, the method returns
    /// an empty string instead of failing the e-mail.
    /// </summary>
    private string BuildARINSection()
    {
        StringBuilder sbTable = new StringBuilder();

        string _rip = Server.HtmlEncode(Request.UserHostAddress);
        string _rhost = Server.HtmlEncode(Request.UserHostName);
        string _ragent = Server.HtmlEncode(Request.UserAgent);
        string _browser = Server.HtmlEncode(Request.Browser.Browser);
        // Only the referrer's DNS host is kept. The value is null when the request carried no
        // Referer header.
        string _referurl = Request.UrlReferrer != null ? Server.HtmlEncode(Request.UrlReferrer.DnsSafeHost) : null;

        try
        {


            sbTable.Append("<table style='font-size:8pt; font-family:Verdana;'>");

            // Each lookup link appends the encoded IP as a query parameter to a public whois or
            // DNS lookup page, so readers can trace the address.
            string arinLookup = "<a href='http://ws.arin.net/cgi-bin/whois.pl?queryinput=" + _rip + "'>ARIN Whois</a>";
            string ripeLookup = "<a href='http://ripe.net/perl/whois?form_type=simple&full_query_string=&searchtext=" + _rip + "'>RIPE Whois</a>";
            string apnicLookup = "<a href='http://www.apnic.net/apnic-bin/whois.pl?searchtext=" + _rip + "'>APNIC Whois</a>";
            string lacnicLookup = "<a href='http://www.lacnic.net/cgi-bin/lacnic/whois?lg=EN&qr=" + _rip + "'>LACNIC Whois</a>";
            string nsLookup = "<a href='http://www.zoneedit.com/lookup.html?ipaddress=" + _rip + "&server=&reverse=Look+it+up'>NSLookup</a>";

            sbTable.Append("<tr><td><b>UserHostAddress:</b></td>");
            sbTable.Append("<td>" + _rip + "&nbsp;" + arinLookup + "&nbsp;" + ripeLookup + "&nbsp;" + apnicLookup + "&nbsp;" + lacnicLookup + "&nbsp;" + nsLookup + "</td></tr><p></p>");



            sbTable.Append("<tr><td><b>UserHostName:</b></td><td>" + _rhost + "</td></tr><p></p>");

            sbTable.Append("<tr><td><b>UserAgent:</b></td><td>" + _ragent + "</td></tr><p></p>");

            sbTable.Append("<tr><td><b>Browser:</b></td><td>" + _browser + "</td></tr><p></p>");

            sbTable.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");

            if (_referurl != null)
            {
                // A referrer host of "unknown", in any letter case, is shown as a fixed label
                // without a link.
                if (_referurl.ToLower() == "unknown")
                {
                    _referurl = "Unknown or Internal Portal Request";
                    sbTable.Append("<tr><td><b>Referrer:</b></td><td>" + _referurl + "</td></tr><p></p>");

                }
                else
                {
                    // Any other host is shown as a link whose href is the bare host name.
                    sbTable.Append("<tr><td><b>Referrer:</b></td><td><a href='" + _referurl + "'>" + _referurl + "</a></td></tr><p></p>");

                }
            }
            else
            {
                // With no referrer, the row is still written with an empty cell, so the table
                // layout stays the same.
                sbTable.Append("<tr><td><b>Referrer:</b></td><td></td></tr><p></p>");
            }

            sbTable.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
            sbTable.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");



            sbTable.Append("</table>");

            return sbTable.ToString();
        }
        catch
        {
            return "";
        }

    }
}
