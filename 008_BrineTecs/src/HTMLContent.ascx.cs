/*
 * Renders an HTML page from the application's content folder inside an iframe, which is placed in
 * a table cell. The URL and frame size are held in three fields. Setting any of the public
 * properties, Page_Load and Refresh each rebuild the frame by calling DisplayHTML with the current
 * values. Page_Load fills in a default page and a 680 by 350 size for whichever values are still
 * empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

public class User_Controls_HTMLContent :
    System.Web.UI.UserControl {
    protected System.Web.UI.HtmlControls.HtmlTableCell ApplicationPlaceHolder;
    protected System.Web.UI.HtmlControls.HtmlTable t1;

    protected ProfileCommon Profile {
        get {
            return (ProfileCommon)Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance {
        get {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
    string _contenturl; // this is root to web root relative path
    string _framewidth;
    string _frameheight;

    /// <summary>
    /// Each setter redraws at once using the other two fields as they stand, so a value not yet
    /// assigned is written into the markup as an empty string.
    /// </summary>
    public string ContentURL {
        get {
            return _contenturl;
        }
        set {
            _contenturl = value;
            this.DisplayHTML(_contenturl, _framewidth, _frameheight);
        }
    }

    public string FrameWidth {
        get {
            return _framewidth;
        }
        set {
            _framewidth = value;
            this.DisplayHTML(_contenturl, _framewidth, _frameheight);
        }
    }

    public string FrameHeight {
        get {
            return _frameheight;
        }
        set {
            _frameheight = value;
            this.DisplayHTML(_contenturl, _framewidth, _frameheight);
        }
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        if ((_contenturl == null) || (_contenturl.Trim() == "")) {
            _contenturl = "/App_Content/Sample1.htm";
        }
        if ((_framewidth == null) || (_framewidth.Trim() == "")) {
            _framewidth = "680";
        }
        if ((_frameheight == null) || (_frameheight.Trim() == "")) {
            _frameheight = "350";
        }
        this.DisplayHTML(_contenturl, _framewidth, _frameheight);

    }

    //Allow the caller to call refresh after any change in URL reference
    public void Refresh() {
        // Nothing is redrawn while the URL is empty, and the three values are HTML-encoded before
        // they reach the markup.
        if ((_contenturl != null) && (_contenturl.Trim() != "")) {
            this.DisplayHTML(
                Server.HtmlEncode(_contenturl),
                Server.HtmlEncode(_framewidth),
                Server.HtmlEncode(_frameheight));
        }
    }

    private void DisplayHTML(string contentURL, string framewidth, string frameheight) {
        Control ViewContainer = this.Parent;
        string ViewType = (ViewContainer != null) ? ViewContainer.GetType().ToString() : "";
        string OutHTML = "";
        string OutSrcPath = "";
        string OutHeight = frameheight;
        string OutWidth = framewidth;
        try {
            // can only display a URL file that is in the default location
            if ((contentURL == null) || (contentURL.Trim() == "") ||
                (contentURL.ToLower().Trim() == "none")) {
                // An empty URL, or the word "none" in any letter case and with surrounding spaces,
                // shows the placeholder page instead.
                OutSrcPath = Request.ApplicationPath.TrimEnd('/') + "/App_Content/NoContentSelected.htm";
            } else if (contentURL.StartsWith("/")) {
                // ApplicationPath has its trailing slash trimmed so that the join yields a single
                // slash: "/" with "/App_Content/a.htm" gives "/App_Content/a.htm", and "/site"
                // with "docs/a.htm" gives "/site/docs/a.htm".
                OutSrcPath = Request.ApplicationPath.TrimEnd('/') + contentURL;
            } else {
                OutSrcPath = Request.ApplicationPath.TrimEnd('/') + "/" + contentURL;
            }
            OutHTML =
                "<IFRAME Name=ContentTarget " +
                "src=\"" + OutSrcPath + "\" " +
                "Height=" + OutHeight + "px " +
                "Width=" + OutWidth + "px " +
                "ALIGN=middle " +
                "MARGINWIDTH=0 " +
                "border=0 " +
                "frameborder=0 " +
                "allowTransparency=\"true\" " +
                "STYLE=\"background-color:transparent\" " +
                "background-color=\"transparent\">" +
                "</IFRAME>";
            // Clearing first makes each call replace the previous frame rather than add a second
            // one beside it.
            this.ApplicationPlaceHolder.Controls.Clear();
            this.ApplicationPlaceHolder.Controls.Add(new LiteralControl(OutHTML));
            this.ApplicationPlaceHolder.Width = "100%";
        } catch (Exception ex) {
        }

    }

}
