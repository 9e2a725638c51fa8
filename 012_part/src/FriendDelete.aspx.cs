/*
 * Shows one member's account details, named by the username request value, and lets an
 * administrator delete that member or go on to suspend them. Each request looks the member up into
 * _friend, and only the first load copies the details into the display fields. A missing username,
 * or the word none, sends the browser back to the member list. Deletion reads the name back from
 * the first text box, strips every role the member holds, deletes the account and returns to the
 * list. Suspension is passed to its own page with the name in the query string.
 */
using System;
using System.Configuration.Provider;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

public partial class Admin_FriendDelete : System.Web.UI.Page
{
    protected string _Username = "";
    protected MembershipUser _friend;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Request.Params searches the query string, form, cookies and server variables. The
            // none test ignores case and surrounding spaces, so " None " counts as no member.
            if (System.Web.HttpContext.Current.Request.Params["username"] != null && System.Web.HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
            {
                _Username = System.Web.HttpContext.Current.Request.Params["username"];
                _friend = Membership.GetUser(_Username);
            
                // Fields are filled only on first load, so a postback keeps the values the page
                // already holds. An unknown name leaves _friend null and the fields empty.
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
    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        string username = TextBox1.Text;
        Status.Text = "";
        try
        {
            if (username != null && username.Trim() != "" && username.ToLower().Trim() != "none")
            {
                //first depopulate all the roles this user may be a member of
                string[] rolearray = System.Web.Security.Roles.GetRolesForUser(username);

                // Roles are cleared first, so the member holds no role entries by the time the
                // account itself is deleted; a member without roles has none to clear.
                if (rolearray != null && rolearray.Length > 0)
                {
                    System.Web.Security.Roles.RemoveUserFromRoles(username, rolearray);
                }

                //then delete the actual username

                if (Membership.DeleteUser(username))
                {
                    // The page redirects only when DeleteUser reports success; otherwise it stays
                    // and shows the failure text.
                    Response.Redirect("~/Admin/Friends.aspx");
                }
                else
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
    protected void btnSuspend_Click(object sender, System.EventArgs e)
    {
        string username = TextBox1.Text;
        Status.Text = "";
        try
        {
            if (username != null && username.Trim() != "" && username.ToLower().Trim() != "none")
            {
                // UrlEncode keeps a name with spaces or & intact inside the query string, so the
                // suspend page reads back the same name.
                Response.Redirect("~/Admin/FriendSuspend.aspx?username=" + Server.UrlEncode(username));
            }
            else
            {
                // An empty name box means no member was shown, so nothing is passed on.
                Status.Text = "Missing current user name. Transfer cancelled";
            }
        }
        catch (ProviderException pe)
        {
            Status.Text = pe.Message;
        }
    }
}
