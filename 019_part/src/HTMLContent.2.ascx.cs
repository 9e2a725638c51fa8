/*
 * Shows an HTML page in an iframe written into the ApplicationPlaceHolder cell, its URL resolved
 * against the application path. Setting ContentURL renders at once, Page_Load substitutes a sample
 * page for a blank URL and renders again, and Refresh re-renders the stored URL after
 * HTML-encoding it.
 */
using System;
using System.Web;

public partial class User_Controls_HTMLContent : System.Web.UI.UserControl
{
    private string _contenturl;

    public string ContentURL
    {
        set
        {
            _contenturl = value;
            DisplayHTML(_contenturl);
        }
        get
        {
            return _contenturl;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (_contenturl == null || _contenturl.Trim() == "")
        {
            _contenturl = "/App_Content/Sample1.htm";
        }
        DisplayHTML(_contenturl);
    }

    public void Refresh()
    {
        if (_contenturl != null && _contenturl.Trim() != "")
        {
            DisplayHTML(Server.HtmlEncode(_contenturl));
        }
    }

    /// <summary>
    /// The target is the application path with its trailing slash trimmed, plus the URL: under
    /// "/app", "x.htm" and "/x.htm" both give "/app/x.htm"; at root "/" the prefix is empty, so
    /// "/x.htm".
    /// </summary>
    private void DisplayHTML(String contentURL)
    {
        String iframeHTML = "";
        String iframeTarget = "";
        String iframeHeight = "500";
        String iframeWidth = "680";
        try
        {
            // Blank values or "none" in any letter case show the no-content page.
            if (contentURL == null || contentURL.Trim() == "" || contentURL.ToLower().Trim() == "none")
            {
                // set content target
                iframeTarget = Request.ApplicationPath.TrimEnd('/') + "/App_Content/NoContentSelected.htm";
            }
            else if (contentURL.StartsWith("/"))
            {
                // set content target
                iframeTarget = Request.ApplicationPath.TrimEnd('/') + contentURL;
            }
            else
            {
                // set content target
                iframeTarget = Request.ApplicationPath.TrimEnd('/') + "/" + contentURL;
            }

            // add html iframe control to place holder control on page
            iframeHTML =
                "<IFRAME Name=ContentTarget src=\"" + iframeTarget + "\" Height="
               + iframeHeight + "px Width=" + iframeWidth +
                "px ALIGN=middle MARGINWIDTH=0 border=0 frameborder=0 allowTransparency=\"true\" STYLE=\"background-color:transparent\" background-color=\"transparent\"></IFRAME>";

            // Clearing first keeps a single iframe when the setter and Page_Load both render in
            // one request.
            ApplicationPlaceHolder.Controls.Clear();
            ApplicationPlaceHolder.Controls.Add(new System.Web.UI.LiteralControl(iframeHTML));
            ApplicationPlaceHolder.Width = "100%";

        }
        catch
        {
        }

        return;
    }
}
