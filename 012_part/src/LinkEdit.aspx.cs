/*
 * Loads one link record, chosen by the linkid request value, into an edit form and writes the
 * edited fields back. Every request, postbacks included, rebuilds the record into _linksDAL, so
 * the update handler changes a freshly loaded record. The form is filled from it only on first
 * load, so the user's edits survive the postback. Without a linkid the page returns to the link
 * list. Update checks title and URL, copies the form onto the record and saves it with
 * LinksDAL.Update. The created date and author are left as stored.
 */
using System;
using System.Configuration.Provider;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using BRIRERA.Crypto;
using System.Web.Security;

public partial class Admin_LinkEdit : System.Web.UI.Page
{
    protected string _linkid;
    protected LinksDAL _linksDAL;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Request.Params also looks in form and cookie values, so linkid need not come from
            // the query string.
            if (System.Web.HttpContext.Current.Request.Params["linkid"] != null)
            {
                _linkid = System.Web.HttpContext.Current.Request.Params["linkid"];
                _linksDAL = new LinksDAL(_linkid);
                if (_linksDAL != null && !Page.IsPostBack)
                {
                    TitleField.Text = _linksDAL.Title;
                    URLField.Text = _linksDAL.Url;
                    DescriptionField.Text = _linksDAL.Description;
                    CreatedDateField.Text = Server.HtmlEncode(_linksDAL.CreatedDate.ToLongDateString());
                    // The author shown is the Comment of the member whose user name is stored on
                    // the link, or that user name when no such member exists.
                    MembershipUser author = Membership.GetUser(_linksDAL.AuthorUserID);
                    AuthorUserIDField.Text = (author != null) ? author.Comment : _linksDAL.AuthorUserID;
                    chkEnabled.Checked = _linksDAL.Enabled;
                    chkPublic.Checked = _linksDAL.IsPublic;
                }
            }
            else
            {
                _linkid = "";
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch (SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Problem with this web page. " + ex.Message;
            }
        }
    }
    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {

        try
        {
            // The page redirects only when UpdateRecord reports a save.
            if (UpdateRecord())
            {
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch
        {
        }
    }
    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("~/Admin/Links.aspx");

    }
    /// <summary>
    /// Returns true only after LinksDAL.Update has run. It returns false when validation fails,
    /// when no record was loaded, or when a database error occurs.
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
                CryptoSupport crypt = new CryptoSupport(true);
                // _linksDAL stays null when Page_Load found no linkid or the load threw, and then
                // nothing is saved.
                if (_linksDAL != null)
                {
                    _linksDAL.Title = TitleField.Text;
                    _linksDAL.Url = URLField.Text;
                    _linksDAL.Description = DescriptionField.Text;
                    _linksDAL.MobileUrl = URLField.Text;
                    // Every saved link gets the same fixed category id, whatever it held before.
                    _linksDAL.LinkCategoryID = "DA8910D18A7946D9A75879925";
                    _linksDAL.Enabled = chkEnabled.Checked;
                    _linksDAL.IsPublic = chkPublic.Checked;

                    LinksDAL.Update(_linksDAL);

                    return true;
                }
            }
            return false;
        }
        catch (SqlException e)
        {
            if (e.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Update failed. " + e.Message;
            }
            return false;
        }

    }
}
