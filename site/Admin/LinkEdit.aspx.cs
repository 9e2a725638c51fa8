/*
 * Edits the link chosen by the "linkid" request value and saves it back. Page_Load builds a
 * LinksDAL for that id on every request, postbacks included, and fills the form from it only on
 * the first request. UpdateRecord later copies the posted fields onto that same object and calls
 * LinksDAL.Update. Without a link id the browser is sent to the link list.
 */
using System;
using System.Configuration;
using System.Web.Security;

public partial class Admin_LinkEdit
    : System.Web.UI.Page
{
    protected string _linkid;
    /// <summary>
    /// Rebuilt from the link id in every Page_Load; UpdateRecord saves nothing while it is null.
    /// </summary>
    protected LinksDAL _linksDAL;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (System.Web.HttpContext.Current.Request.Params["linkid"] != null)
            {
                this._linkid = System.Web.HttpContext.Current.Request.Params["linkid"];

                this._linksDAL = new LinksDAL(this._linkid);

                if (_linksDAL != null && this.Page.IsPostBack == false)
                {
                    TitleField.Text = _linksDAL.Title;
                    URLField.Text = _linksDAL.Url;
                    DescriptionField.Text = _linksDAL.Description;
                    CreatedDateField.Text = Server.HtmlEncode(_linksDAL.CreatedDate.ToLongDateString());
                    // The author is stored as a user name; the field shows that member's Comment,
                    // which holds the full name, or the user name when no such member exists.
                    System.Web.Security.MembershipUser author = System.Web.Security.Membership.GetUser(_linksDAL.AuthorUserID);
                    AuthorUserIDField.Text = (author != null) ? author.Comment : _linksDAL.AuthorUserID;
                    // The check boxes are set only on the first request, so the administrator's
                    // changes survive the postback.
                    chkEnabled.Checked = _linksDAL.Enabled;
                    chkPublic.Checked = _linksDAL.IsPublic;
                }
            }
            else
            {
                _linkid = "";

                // One-argument Redirect ends the response by throwing ThreadAbortException; the
                // second catch below then clears Status.
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Problem with this web page. " + ex.Message;
            }
        }
        catch (System.Threading.ThreadAbortException)
        {
            Status.Text = "";
        }
    }
    private void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated == true)
            {
                this.Page.Theme = Profile.PreferredTheme;
            }
        }
        catch (InvalidOperationException)
        {
            // ignore
        }
        catch (ConfigurationErrorsException)
        {
            // ignore
        }
        catch (NullReferenceException)
        {
            // ignore
        }
        catch
        {
            // ignore
        }
    }
    /// <summary>
    /// Saves and then returns to the link list. The catch also takes the ThreadAbortException that
    /// Redirect raises. When UpdateRecord returns false, the page stays open showing its Status
    /// message.
    /// </summary>
    protected void BtnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            if (UpdateRecord() == true)
            {
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch
        {
            // just in case we get an error during Response.Redirect...
        }

    }
    protected void BtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            Response.Redirect("~/Admin/Links.aspx", true);
        }
        catch (Exception ex)
        {

            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                System.Web.HttpContext.Current.ClearError();
            }
        }
    }
    /// <summary>
    /// Returns true only after LinksDAL.Update ran. A blank title or URL, after trimming, stops the
    /// save with a prompt; the description may be empty. Example: title "Docs" and URL "  " give
    /// the prompt and false. A SqlException is shown in Status and returns false; other exceptions
    /// reach BtnUpdate_Click, which swallows them.
    /// </summary>
    private bool UpdateRecord()
    {
        try
        {
            if (TitleField.Text.Trim() == "" || URLField.Text.Trim() == "")
            {
                Status.Text = "Please enter a title, a URL and a description first before clicking the update button.";
            }
            else
            {
                Status.Text = "";

                BRIRERA.Crypto.CryptoSupport cs = new BRIRERA.Crypto.CryptoSupport(true);

                if (this._linksDAL != null)
                {

                    _linksDAL.Title = TitleField.Text;
                    // The mobile address always copies the main URL, as the form has a single URL
                    // field.
                    _linksDAL.Url = 
                                    URLField.Text;
                    _linksDAL.Description = DescriptionField.Text;
                    _linksDAL.MobileUrl = URLField.Text;
                    // Every link saved here is put in the same fixed category, replacing the one
                    // it had.
                    _linksDAL.LinkCategoryID = "DA8910D18A7946D9A75879925";
                    _linksDAL.Enabled = chkEnabled.Checked;
                    _linksDAL.IsPublic = chkPublic.Checked;

                    LinksDAL.Update(_linksDAL);

                    return true;
                }
            }
            return false;
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                this.Status.Text = "Update failed. " + ex.Message;
            }
            return false;
        }
    }
}
