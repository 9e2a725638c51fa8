/*
 * Acts as a cookie-keeping HTTP client for the site at a fixed local address. Get and PostBack
 * both end in Send, which follows redirects itself and stores the final URL, status, headers, body
 * and decoded HTML. PostBack, FieldName and Shown scrape that stored page, so a page must be
 * fetched before any of them is called. SignIn chains a Get of the login page with a post-back of
 * its button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace BrineTec.Tests
{
    /// <summary>
    /// A browser's part for the tests: keeps cookies, follows redirects and posts a WebForms page
    /// back with its hidden fields, its other inputs as given and the clicked button's name.
    /// </summary>
    public class WebSession
    {
        public const string Site = "http://127.0.0.1:8080";
        /// <summary>
        /// One container serves every request, so a sign-in cookie set on one response is sent with
        /// all later requests.
        /// </summary>
        private readonly CookieContainer cookies = new CookieContainer();

        public string Url { get; private set; }
        public string Html { get; private set; }
        public int Status { get; private set; }
        public byte[] Body { get; private set; }
        public WebHeaderCollection Headers { get; private set; }

        public string Get(string path)
        {
            return Send(new Uri(new Uri(Site), path), null);
        }

        /// <summary>Posts the current page back; a button ending in ".x" is posted as an image button.</summary>
        public string PostBack(string button, IDictionary<string, string> fields = null)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // Hidden inputs carry the page state that a post-back needs. Their values are
            // HTML-decoded because the attribute text is escaped, and a hidden input without a
            // value posts an empty string.
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
                form[Attr(m.Value, "name")] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            // Given fields are keyed by their full names, so they replace a hidden field of the
            // same name.
            if (fields != null)
                foreach (KeyValuePair<string, string> f in fields)
                    form[FieldName(f.Key)] = f.Value;
            // As a browser does for an image input, it posts a click point as name.x and name.y
            // instead of the name itself.
            if (button.EndsWith(".x"))
            {
                string name = FieldName(button.Substring(0, button.Length - 2));
                form[name + ".x"] = "5";
                form[name + ".y"] = "5";
            }
            else if (button.Length > 0)
            {
                // An empty button name posts no button at all.
                form[FieldName(button)] = "submit";
            }
            StringBuilder body = new StringBuilder();
            // Pairs are URL-encoded and joined with "&", and a null value is sent as empty.
            foreach (KeyValuePair<string, string> f in form)
                body.Append(body.Length == 0 ? "" : "&").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value ?? ""));
            Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            // The first form's action is resolved against the current URL, so a relative action
            // works. If no form matches, the group is empty and the post goes back to the current
            // URL.
            Uri target = new Uri(new Uri(Url), WebUtility.HtmlDecode(action.Groups[1].Value));
            return Send(target, Encoding.UTF8.GetBytes(body.ToString()));
        }

        /// <summary>The full name of the input whose name ends with the given control ID.</summary>
        public string FieldName(string id)
        {
            // A name that already contains "$" is taken as a full name.
            if (id.Contains("$")) return id;
            // Returns the first name on the page equal to the ID or ending in "$" plus the ID, so
            // "LoginButton" matches a name like "A$B$LoginButton".
            foreach (Match m in Regex.Matches(Html, "name=\"([^\"]+)\""))
                if (m.Groups[1].Value == id || m.Groups[1].Value.EndsWith("$" + id))
                    return m.Groups[1].Value;
            // With no match the ID itself is used.
            return id;
        }

        /// <summary>The text a browser shows in the text box or text area whose name ends with the given ID.</summary>
        public string Shown(string id)
        {
            // Escaping makes the "$" in full names match literally in the pattern.
            string name = Regex.Escape(FieldName(id));
            Match m = Regex.Match(Html, "<input[^>]*name=\"" + name + "\"[^>]*>|<textarea[^>]*name=\"" + name + "\"[^>]*>([^<]*)</textarea>");
            // For a text area the captured content is used, with leading line breaks dropped as a
            // browser does. For an input the value attribute is used, and with no match at all the
            // result is "".
            return WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value.TrimStart('\r', '\n') : Attr(m.Value, "value") ?? "");
        }

        public void SignIn(string user, string password)
        {
            Get("/Login.aspx");
            // Relies on the login page's inputs and button having names that end in these IDs.
            PostBack("LoginButton", new Dictionary<string, string> { { "UserName", user }, { "Password", password } });
        }

        private static string Attr(string tag, string name)
        {
            // The leading whitespace keeps "name" from matching inside a longer attribute name.
            // Only double-quoted values are found.
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        private string Send(Uri uri, byte[] body)
        {
            bool resent = false;
            // At most ten requests are made, counting redirects and the one resend, before it
            // gives up.
            for (int hop = 0; hop < 10; hop++)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.CookieContainer = cookies;
                // Redirects are followed by the loop itself, so each hop goes through the same
                // cookie container and a posted form is dropped after a redirect.
                request.AllowAutoRedirect = false;
                request.Timeout = 120000;
                if (body != null)
                {
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse response;
                // A 4xx or 5xx still arrives as a WebException with a response, which is used like
                // any other so the status and page can be checked. Failures without a response are
                // not caught.
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
                using (response)
                {
                    Status = (int)response.StatusCode;
                    if (Status >= 300 && Status < 400)
                    {
                        // Location may be relative, so it is resolved against the address just
                        // requested.
                        uri = new Uri(uri, response.Headers["Location"]);
                        body = null;
                        continue;
                    }
                    // Url, Headers and Body are set only for the final, non-redirect response.
                    Url = uri.ToString();
                    Headers = response.Headers;
                    using (MemoryStream bytes = new MemoryStream())
                    {
                        response.GetResponseStream().CopyTo(bytes);
                        Body = bytes.ToArray();
                    }
                    // The body is decoded as UTF-8 whatever charset the response declares.
                    Html = Encoding.UTF8.GetString(Body);
                    // Mono at times fails a request in Page.ProcessRequest with this ThreadStateException
                    // from Thread.ResetAbort, a fault of the runtime, not of the page: it is sent once more.
                    if (Status == 500 && !resent && Html.Contains("Unable to reset abort because no abort was requested"))
                    {
                        // The flag allows one resend only; the request goes out again with the
                        // same body, and a second such 500 is returned as it is.
                        resent = true;
                        continue;
                    }
                    return Html;
                }
            }
            throw new InvalidOperationException("too many redirects");
        }
    }
}
