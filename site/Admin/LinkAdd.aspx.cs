/*
 * Creates a new link from the form and returns to the link list. The first request shows today's
 * date and the signed-in member's full name as author. On save, InsertNewLink builds a fresh
 * LinksDAL, fills it from the form plus fixed values, and passes it to LinksDAL.Add.
 */
using System;
using System.Web.Security;
using System.Configuration;

public partial class Admin_LinkAdd
    : System.Web.UI.Page
{
    /// <summary>
    /// Only the instance that InsertNewLink builds is saved; the one made in Page_Load does not
    /// carry into the postback, since page fields do not survive between requests.
    /// </summary>
    protected LinksDAL NewLinksDAL;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (this.Page.IsPostBack == false)
        {
            NewLinksDAL = new LinksDAL();

            CreatedDateField.Text = DateTime.Now.ToLongDateString();

            // GetUser() with no name returns the signed-in member, whose Comment holds the full
            // name shown as author.
            AuthorUserIDField.Text = System.Web.Security.Membership.GetUser().Comment;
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
    /// Saves and then returns to the link list; the catch also takes the ThreadAbortException from
    /// Redirect. When InsertNewLink returns false, its Status message stays on the page.
    /// </summary>
    protected void BtnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            if (InsertNewLink() == true)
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
    /// Needs a non-blank title and URL and returns true once Add has run. The author saved is the
    /// signed-in member's user name, not the full name shown. The date saved is the server time at
    /// save, not the date shown at load. The click count starts at zero.
    /// </summary>
    private bool InsertNewLink()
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

                NewLinksDAL = new LinksDAL();

                if (NewLinksDAL != null)
                {
                    NewLinksDAL.Title = TitleField.Text;
                    NewLinksDAL.Url =                                     URLField.Text;
                    NewLinksDAL.Description = DescriptionField.Text;
                    // The mobile URL copies the main URL, and the category is the same fixed id
                    // that the edit page uses.
                    NewLinksDAL.MobileUrl = URLField.Text;
                    NewLinksDAL.LinkCategoryID = "DA8910D18A7946D9A75879925";
                    NewLinksDAL.AuthorUserID = System.Web.Security.Membership.GetUser().UserName;
                    NewLinksDAL.CreatedDate = DateTime.Now;
                    NewLinksDAL.Enabled = chkEnabled.Checked;
                    NewLinksDAL.IsPublic = chkPublic.Checked;
                    NewLinksDAL.ClickCount = 0;

                    LinksDAL.Add(NewLinksDAL);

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
