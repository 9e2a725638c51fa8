/*
 * Collects a new shared link's title, address, description and visibility flags, and saves them as
 * a new record. The first load shows today's date and the signed-in member's comment as author.
 * Update checks that title and URL are filled, builds a LinksDAL from the form, stores it with
 * LinksDAL.Add and returns to the link list. Cancel returns without saving.
 */
using System;
using System.Configuration.Provider;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Security;
using BRIRERA.Crypto;

public partial class Admin_LinkAdd : System.Web.UI.Page
{
    protected LinksDAL NewLinksDAL;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            NewLinksDAL = new LinksDAL();
            CreatedDateField.Text = System.DateTime.Now.ToLongDateString();
            // GetUser() with no argument returns the signed-in member, so this page expects a
            // logged-in user.
            AuthorUserIDField.Text = Membership.GetUser().Comment;
        }

    }
    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // The page redirects only when the insert reports success; a false result leaves the
            // status message in view.
            if (InsertNewLink())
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
    private bool InsertNewLink()
    {
        try
        {
            // Only title and URL are checked here; the description may be left empty.
            if (TitleField.Text.Trim() == "" || URLField.Text.Trim() == "")
            {
                Status.Text = "Please enter a title, a URL and a description first before clicking the update button.";
            }
            else
            {
                Status.Text = "";
                CryptoSupport crypt = new CryptoSupport(true);
                NewLinksDAL = new LinksDAL();
                if (NewLinksDAL != null)
                {
                    NewLinksDAL.Title = TitleField.Text;
                    NewLinksDAL.Url = URLField.Text;
                    NewLinksDAL.Description = DescriptionField.Text;
                    // The mobile address is stored as the same value as the main URL.
                    NewLinksDAL.MobileUrl = URLField.Text;
                    NewLinksDAL.LinkCategoryID = "DA8910D18A7946D9A75879925";
                    // The stored author is the member's user name, while the form shows that
                    // member's comment.
                    NewLinksDAL.AuthorUserID = Membership.GetUser().UserName;
                    NewLinksDAL.CreatedDate = System.DateTime.Now;
                    NewLinksDAL.Enabled = chkEnabled.Checked;
                    NewLinksDAL.IsPublic = chkPublic.Checked;
                    // A new link starts with a click count of zero.
                    NewLinksDAL.ClickCount = 0;

                    LinksDAL.Add(NewLinksDAL);
                    return true;
                }
            }
            // Reached when validation fails, so the caller stays on the page with the prompt
            // shown.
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
