/*
 * Streams a stored document to the browser as a file download. Page_Load reads the document id
 * from the request and loads the DocumentDetails record. It replaces the page output with the
 * document bytes, decrypting them first when the record is marked encrypted, and ends the
 * response. SendDownloadAlertEMail composes an HTML alert naming the downloader and the document,
 * appends the request-details table built by BuildARINSection, and sends it over SMTP. It reads
 * the _RequestedDocumentID field that Page_Load sets, so it depends on Page_Load having run first.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BrineTecs;
using BRIRERA.Crypto;

using System.Net.Mail;


public class DocumentDownload : System.Web.UI.Page
{
    /// <summary>
    /// Set by Page_Load from the query value, or 0 when none was given. SendDownloadAlertEMail also
    /// looks the document up by this field.
    /// </summary>
    protected int _RequestedDocumentID;

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {


            CryptoSupport _encryptor = new CryptoSupport(true);

            //== Retrieve the Document Id based on the query argument
            if (System.Web.HttpContext.Current.Request.Params["documentid"] != null)
            {
                // A value that is not an integer, such as "abc", makes int.Parse throw
                // FormatException. The catch below does not handle it, so it leaves the page.
                _RequestedDocumentID = int.Parse(System.Web.HttpContext.Current.Request.Params["documentid"]);
            }
            else
            {
                _RequestedDocumentID = 0;
            }

            DocumentDetails docDetails = new DocumentDetails(_RequestedDocumentID, true); // Retrieve the document

            // Add the documents to the page response

            if (docDetails != null)
            {
                // Discards any buffered headers and markup so the response carries only the file
                // bytes.
                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();

                // "attachment" makes the browser save the file under the record's file name
                // instead of showing it inline.
                Response.AddHeader("content-Disposition", "attachment; filename=" + docDetails.FileName);

                // Records without a content type are served as a Word document.
                if (docDetails.ContentType == null)
                    docDetails.ContentType = "application/msword";


                Response.ContentType = docDetails.ContentType;
                // Sends the headers now, before the body is written.
                Response.Flush();

                if (docDetails.Encrypted == true)
                {

                    if (_encryptor != null)
                    {
                        // The stored bytes are wrapped in a stream and decrypted by CryptoSupport
                        // into a new MemoryStream. The result is then copied out as one array for
                        // BinaryWrite.
                        MemoryStream encrypteddocstream = new MemoryStream(docDetails.Content);
                        MemoryStream decrypteddocstream = _encryptor.DecryptStream(encrypteddocstream);

                        byte[] buffer = decrypteddocstream.ToArray();


                        Response.BinaryWrite(buffer);

                    }
                    else
                    {
                        Response.Write("Vault: Unable to decrypt file stream.");
                    }
                }
                else
                {
                    Response.BinaryWrite(docDetails.Content);
                }

                // Stops processing here so no page markup is appended after the file bytes.
                Response.End();
            }

        }
        catch (System.Threading.ThreadAbortException)
        {
            // The thread abort exception raised by Response.End is ignored;
            // any other failure reaches the caller.
        }


    }


    /// <summary>
    /// Applies users' website color theme selection prior to page being rendered.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated == true)
            {

                // Themes can only be applied in PreInit. Every exception here is swallowed,
                // leaving the page's default theme.
                this.Page.Theme = Profile.PreferredTheme;
            }

        }
        catch (System.InvalidOperationException)
        { }
        catch (System.Configuration.ConfigurationErrorsException)
        { }
        catch (System.NullReferenceException)
        { }
        catch
        {
            // Ignore secondary exceptions.
        }

    }

    private bool SendDownloadAlertEMail()
    {

        string documentname = "none";
        int documentid = 0;


        //== Retrieve the Document Id based on the query argument
        if (System.Web.HttpContext.Current.Request.Params["documentid"] != null)
        {
            documentid = int.Parse(System.Web.HttpContext.Current.Request.Params["documentid"]);
        }

        // The lookup uses the field filled by Page_Load, so the id is 0 if this runs before
        // Page_Load.
        DocumentDetails docDetails = new DocumentDetails(_RequestedDocumentID, true); // Retrieve the document

        if (docDetails != null)
        {
            // The display name is trimmed and HTML-encoded before it goes into the mail body.
            documentname = Server.HtmlEncode(docDetails.DisplayName.Trim());
        }

        string username = "";
        string usercomment = "";

        // With no signed-in user, the name line shows an empty comment and user name, rendered as
        // "()".
        MembershipUser currentUser = Membership.GetUser();

        if (currentUser != null)
        {
            username = currentUser.UserName;
            usercomment = currentUser.Comment;
        }

        // dataSection holds the header block: date, time, activity and user name. sb wraps it with
        // the alert text and the request table to form the full HTML body.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        System.Text.StringBuilder dataSection = new System.Text.StringBuilder();

        dataSection.Append("<span style='font-size:10pt; font-family:Verdana;'>");
        dataSection.Append("<b>Document Download<b> <br />");
        dataSection.Append("<br>");
        dataSection.Append("<b>Date: " + System.DateTime.Now.ToLongDateString() + "</b>");
        dataSection.Append("<b>Time: " + System.DateTime.Now.ToLocalTime() + "</b>");
        dataSection.Append("<br>");
        dataSection.Append("&nbsp;<b>Activity: Document Download</b>");
        dataSection.Append("</span><br>");
        dataSection.Append("<table style='font-size:8pt; font-family:Verdana; width=500;'>");
        dataSection.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");
        dataSection.Append("</table>");
        dataSection.Append("<br />");
        dataSection.Append("<b>Name:</b> ");
        dataSection.Append(usercomment + "(" + username + ")");
        dataSection.Append("<br />");
        dataSection.Append("<br />");
        dataSection.Append("<p><p>");

        try
        {

            //-- Retrieve the smtp server from web.config
            string mailServer = System.Configuration.ConfigurationManager.AppSettings["SMTPServer"];
            string toAddress = "support@portal.example";
            string fromAddress = "support@portal.example";

            MailMessage mailmsg = new MailMessage(fromAddress, toAddress);

            mailmsg.Subject = ("BrineTec Documents - Document Download Alert");
            mailmsg.Priority = System.Net.Mail.MailPriority.Normal;
            mailmsg.IsBodyHtml = true;

            sb.Append("<html><body>");
            sb.Append(dataSection.ToString());
            sb.Append("<br />");

            sb.Append("<span style='font-size:10pt; font-family:Verdana;'>");
            sb.Append("<b>DOWNLOAD ALERT NOTIFICATION:</b>");
            sb.Append("<br />");
            sb.Append("This user has downloaded the following file: <i>");
            sb.Append(documentname);
            sb.Append("</i></span><br>");

            sb.Append(BuildARINSection());

            sb.Append("</body></html>");
            sb.Append("");

            mailmsg.Body = sb.ToString();

            SmtpClient smtp = new SmtpClient(mailServer);
            // The SMTP server is reached with the application's default credentials.
            smtp.UseDefaultCredentials = true;

            smtp.Send(mailmsg);
        }
        catch (SmtpException)
        {
            // Only SmtpException is turned into false; any other exception propagates to the
            // caller.
            return false;
        }

        return true;

    }


    private string BuildARINSection()
    {

        System.Text.StringBuilder sbTable = new System.Text.StringBuilder();
        // Every request value is HTML-encoded before it is placed in the markup.
        string hostaddress = Server.HtmlEncode(Request.UserHostAddress);
        string hostname = Server.HtmlEncode(Request.UserHostName);
        string useragent = Server.HtmlEncode(Request.UserAgent);
        string browser = Server.HtmlEncode(Request.Browser.Browser);
        // Only the referrer's host name is kept. With no referrer the value is null and an empty
        // Referrer row is written.
        string referrer = (Request.UrlReferrer != null) ? Server.HtmlEncode(Request.UrlReferrer.DnsSafeHost) : null;

        string outputStr;

        try
        {

            sbTable.Append("<table style='font-size:8pt; font-family:Verdana;'>");

            // Each lookup link passes the encoded client address to a public whois or name lookup
            // service as a query parameter.
            string arinLookup = "<a href='http://ws.arin.net/cgi-bin/whois.pl?queryinput=" + hostaddress + "'>ARIN Whois</a>";
            string ripeLookup = "<a href='http://ripe.net/perl/whois?form_type=simple&full_query_string=&searchtext=" + hostaddress + "'>RIPE Whois</a>";
            string apnicLookup = "<a href='http://www.apnic.net/apnic-bin/whois.pl?searchtext=" + hostaddress + "'>APNIC Whois</a>";
            string lacnicLookup = "<a href='http://www.lacnic.net/cgi-bin/lacnic/whois?lg=EN&qr=" + hostaddress + "'>LACNIC Whois</a>";
            string nsLookup = "<a href='http://www.zoneedit.com/lookup.html?ipaddress=" + hostaddress + "&server=&reverse=Look+it+up'>NSLookup</a>";

            sbTable.Append("<tr><td><b>UserHostAddress:</b></td><td>" + hostaddress);
            sbTable.Append("&nbsp;" + arinLookup + "&nbsp;" + ripeLookup + "&nbsp;" + apnicLookup + "&nbsp;" + lacnicLookup + "&nbsp;" + nsLookup + "</td></tr><p></p>");
            sbTable.Append("<tr><td><b>UserHostName:</b></td><td>" + hostname + "</td></tr><p></p>");
            sbTable.Append("<tr><td><b>UserAgent:</b></td><td>" + useragent + "</td></tr><p></p>");
            sbTable.Append("<tr><td><b>Browser:</b></td><td>" + browser + "</td></tr><p></p>");
            sbTable.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");


            if (referrer != null)
            {
                // A host of "unknown", in any letter case, is shown as plain text. For example,
                // "Unknown" becomes "Unknown or Internal Portal Request" with no link.
                if (referrer.ToLower() == "unknown")
                {
                    referrer = "Unknown or Internal Portal Request";
                    sbTable.Append("<tr><td><b>Referrer:</b></td><td>" + referrer + "</td></tr><p></p>");
                }
                else
                {
                    // Other hosts are shown as a link whose href is the bare host name.
                    sbTable.Append("<tr><td><b>Referrer:</b></td><td><a href='" + referrer + "'>" + referrer + "</a></td></tr><p></p>");
                }
            }
            else
            {
                sbTable.Append("<tr><td><b>Referrer:</b></td><td></td></tr><p></p>");
            }



            sbTable.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");

            sbTable.Append("<tr height=1 bgcolor=#CCCCCC><td></td><td></td></tr><p></p>");

            sbTable.Append("</table>");

            outputStr = sbTable.ToString();
        }
        catch
        {
            // Any failure while building yields an empty string, so the alert mail is still sent
            // without the table.
            outputStr = "";

        }

        return outputStr;
    }

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
