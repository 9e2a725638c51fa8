/*
 * Shows an HTML page inside an iframe that is placed in ApplicationPlaceHolder, sized in pixels.
 * Each property setter redraws the frame at once using whatever the other two fields hold at that
 * moment. Page_Load then fills in defaults for any value still blank and draws the frame again.
 * Refresh draws it once more with HTML-encoded values. Every draw replaces the placeholder's
 * contents, so the most recent call decides what is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class User_Controls_HTMLContent : System.Web.UI.UserControl
{
    public string ContentURL { get { return _contenturl; } set { _contenturl = value; DisplayHTML(_contenturl, _framewidth, _frameheight); } }
    public string FrameWidth { get { return _framewidth; } set { _framewidth = value; DisplayHTML(_contenturl, _framewidth, _frameheight); } }
    public string FrameHeight { get { return _frameheight; } set { _frameheight = value; DisplayHTML(_contenturl, _framewidth, _frameheight); } }

    private string _contenturl;
    private string _framewidth;
    private string _frameheight;



    protected void Page_Load(object sender, EventArgs e)
    {
        // Only values still blank at load get defaults, so values set earlier through the
        // properties are kept; a value of only whitespace counts as blank.
        if (_contenturl == null || _contenturl.Trim() == "")
            _contenturl = "/App_Content/Sample1.htm";
        if (_framewidth == null || _framewidth.Trim() == "")
            _framewidth = "680";
        if (_frameheight == null || _frameheight.Trim() == "")
            _frameheight = "350";
        DisplayHTML(_contenturl, _framewidth, _frameheight);
    }

    public void Refresh()
    {
        // With no URL set, Refresh leaves the current frame as it is.
        if (_contenturl != null && _contenturl.Trim() != "")
            DisplayHTML(Server.HtmlEncode(_contenturl), Server.HtmlEncode(_framewidth), Server.HtmlEncode(_frameheight));
    }

    private void DisplayHTML(string contentURL, string framewidth, string frameheight)
    {
        System.Web.UI.Control viewContainer = this.Parent;
        string viewType = viewContainer.GetType().ToString();
        string sFrameHTML = "";
        string sFilePath = "";
        string sHeight = frameheight;
        string sWidth = framewidth;

        try
        {
            // A blank URL, or "none" in any letter case, shows the NoContentSelected page.
            if (contentURL == null || contentURL.Trim() == "" || contentURL.ToLower().Trim() == "none")
                sFilePath = Request.ApplicationPath.TrimEnd('/') + "/App_Content/NoContentSelected.htm";
            else
            {
                // Paths are built from the application root: under "/site", "page.htm" becomes
                // "/site/page.htm"; under "/", the root trims to "" and "/App_Content/x.htm" stays
                // unchanged.
                if (contentURL.StartsWith("/"))
                    sFilePath = this.Request.ApplicationPath.TrimEnd('/') + contentURL;
                else
                    sFilePath = this.Request.ApplicationPath.TrimEnd('/') + "/" + contentURL;
            }

            // "px" is appended here, so width and height must be bare numbers such as "680".
            sFrameHTML = "<IFRAME Name=ContentTarget src=\"" + sFilePath + "\" Height=" + sHeight + "px Width=" + sWidth + "px ALIGN=middle MARGINWIDTH=0 border=0 frameborder=0 allowTransparency=\"true\" STYLE=\"background-color:transparent\" background-color=\"transparent\"></IFRAME>";
            // Clearing first keeps a single iframe after repeated calls.
            ApplicationPlaceHolder.Controls.Clear();
            ApplicationPlaceHolder.Controls.Add(new LiteralControl(sFrameHTML));
            ApplicationPlaceHolder.Width = "100%";

        }
        catch
        {

        }
    }
}
