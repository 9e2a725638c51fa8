/*
 * Shows a member's account details, chosen by the username request value, and suspends the account
 * by clearing its approval flag. Each request, postbacks included, looks the member up again into
 * _friend, which the suspend step relies on. The display fields are filled only on first load. A
 * missing username, or the word none, returns to the member list. Update suspends the member and
 * returns to the list, or shows why it failed.
 */
using System;
using System.Configuration.Provider;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

public partial class Admin_FriendSuspend : System.Web.UI.Page
{
    protected string _Username = "";
    protected MembershipUser _friend;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Request.Params searches query, form, cookie and server values. The none test ignores
            // case and surrounding spaces.
            if (System.Web.HttpContext.Current.Request.Params["username"] != null && System.Web.HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
            {
                _Username = System.Web.HttpContext.Current.Request.Params["username"];
                _friend = Membership.GetUser(_Username);
                if (_friend != null && !Page.IsPostBack)
                {
                    TextBox1.Text = Server.HtmlEncode(_friend.UserName);
                    TextBox2.Text = Server.HtmlEncode(_friend.Email);
                    FullNameField.Text = Server.HtmlEncode(_friend.Comment);
                    TextBox3.Text = Server.HtmlEncode(_friend.CreationDate.ToLongDateString());
                    TextBox4.Text = Server.HtmlEncode(_friend.LastActivityDate.ToLongDateString());
                    TextBox5.Text = Server.HtmlEncode(_friend.LastLoginDate.ToLongTimeString());
                    TextBox6.Text = Server.HtmlEncode(_friend.LastPasswordChangedDate.ToLongDateString());
                    CheckBox1.Checked = _friend.IsApproved;
                    CheckBox2.Checked = _friend.IsOnline;
                }
            }
            else
            {
                _Username = "none";
                System.Web.HttpContext.Current.Response.Redirect("~/Admin/Friends.aspx");
            }
        }
        catch
        {
        }

    }

    /// <summary>
    /// Works on the _friend that Page_Load loaded, so it returns false when the request named no
    /// existing member.
    /// </summary>
    private bool SuspendThisFriend(string username)
    {
        try
        {
            if (_friend != null)
            {
                // An unapproved member fails ValidateUser and so cannot sign in, yet the account
                // and its roles remain. UpdateUser stores the change.
                _friend.IsApproved = false;
                Membership.UpdateUser(_friend);
                return true;
            }
            return false;
        }
        catch (ProviderException pe)
        {
            Status.Text = pe.Message;
            return false;
        }
    }
    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        string username = TextBox1.Text;
        Status.Text = "";
        try
        {
            // An empty name box means no member was shown, so the click does nothing.
            if (username.Trim() != "")
            {
                if (SuspendThisFriend(username))
                {
                    Response.Redirect("~/Admin/Friends.aspx");
                }
                else if (Status.Text == "")
                {
                    Status.Text = "Update failed...";
                }
            }
        }
        catch (ProviderException pe)
        {
            Status.Text = pe.Message;
        }
    }
    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("~/Admin/Friends.aspx");
    }
}
