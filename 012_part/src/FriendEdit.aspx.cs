using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration.Provider;

public partial class Admin_FriendEdit : System.Web.UI.Page
{

    #region declarations
    protected string _Username = "";
    protected MembershipUser _friend;
    #endregion

    #region event handlers
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // get the currently loaded username which has passed in from the default page
            if ((HttpContext.Current.Request.Params["username"] != null) && (HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none"))
            {

                _Username = HttpContext.Current.Request.Params["username"];

                _friend = Membership.GetUser(_Username);
                if (_friend != null)
                {
                    // we have a friend object. So load the details of each object member into the data entry controls
                    if (!Page.IsPostBack)
                    {
                        TextBox1.Text = Server.HtmlEncode(_friend.UserName);
                        TextBox2.Text = _friend.Email;
                        FullNameField.Text = _friend.Comment;
                        TextBox3.Text = Server.HtmlEncode(_friend.CreationDate.ToLongDateString());
                        TextBox4.Text = Server.HtmlEncode(_friend.LastActivityDate.ToLongDateString());
                        TextBox5.Text = Server.HtmlEncode(_friend.LastLoginDate.ToLongTimeString());
                        TextBox6.Text = Server.HtmlEncode(_friend.LastPasswordChangedDate.ToLongDateString());
                        CheckBox1.Checked = _friend.IsApproved;
                        CheckBox2.Checked = _friend.IsOnline;
                        CheckBox3.Checked = Roles.IsUserInRole(_friend.UserName, "BrineTecOwners") || Roles.IsUserInRole(_friend.UserName, "Administrators");
                        CheckBox4.Checked = Roles.IsUserInRole(_friend.UserName, "BrineTecFriends");
                        CheckBox4.Enabled = false;
                    }
                }
            }
            else
            {
                _Username = "none";
                // return to the view page - if we have got here then someting is wrong by which no user id 
                // was selected - so just return to the friends list
                Response.Redirect("~/Admin/Friends.aspx");
            }
        }
        catch
        {
        }
    }

    private bool UpdateThisFriend(string username)
    {
        // updates a friends details
        try
        {
            if (_friend != null)
            {
                _friend.Email = TextBox2.Text;
                _friend.IsApproved = CheckBox1.Checked;
                _friend.Comment = FullNameField.Text;

                Membership.UpdateUser(_friend);
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (ProviderException pEx)
        {
            Status.Text = pEx.Message;
            return false;
        }
    }

    public void ObjectDataSource1_OnSelecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {

        if ((_Username != null) && (_Username.ToLower().Trim() != "none") && (_Username.Trim() != ""))
        {
            // set the component var first, this is for the class to use
            e.InputParameters["username"] = _Username;
        }
    }

    public void ObjectDataSource1_OnUpdating(Object source, ObjectDataSourceMethodEventArgs e)
    {
        try
        {
            e.InputParameters["username"] = "A";
            e.InputParameters["email"] = "B";
            e.InputParameters["isapproved"] = true;
        }
        catch
        {
        }
    }

    protected void btnResetPassword_Click(object sender, EventArgs e)
    {
        string username = TextBox1.Text;
        Status.Text = "";

        try
        {
            if (username.Trim() != "")
            {
                Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Admin/ChangeUserPassword.aspx?username=" + username);
            }
            else
            {
                Status.Text = "No current user available...";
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
            if (username.Trim() != "")
            {
                // Then we update the administrator's rights in our separate RoleProvider
                if (UpdateRoleMemberships() == true)
                {
                    // then we update the users member profile
                    if (UpdateThisFriend(username) == true)
                    {
                        // return to the view page
                        Response.Redirect("~/Admin/Friends.aspx");
                    }
                    else
                    {
                        Status.Text = "Update User Profile failed...";
                    }
                }
                else
                {
                    Status.Text = "Update Role Membership failed...";
                }
            }
        }
        catch (ProviderException pEx)
        {
            Status.Text = pEx.Message;
        }
    }

    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // just cancel and return to parent control
        Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Admin/Friends.aspx");
    }

    protected bool UpdateRoleMemberships()
    {
        // There are 2 roles that a friend/user can belong to. 
        // 1. BrineTecOwner or Administrator: This role permits each user to have access to the admin/profile webpages
        // 2. BrineTecFriend: this role permits a user access to the other webpages in the app.
        // Each user can belong to one or both roles but a user who isnt in either role is limited to ONLY being about to
        // logon. 

        try
        {
            if (_friend != null)
            {
                if (CheckBox3.Checked == true)
                {
                    // add this friend to the Administrators and BrineTecOwners roles
                    if (Roles.IsUserInRole(_friend.UserName, "Administrators") == false)
                    {
                        Roles.AddUserToRole(_friend.UserName, "Administrators");
                    }

                    if (Roles.IsUserInRole(_friend.UserName, "BrineTecOwners") == false)
                    {
                        Roles.AddUserToRole(_friend.UserName, "BrineTecOwners");
                    }
                }
                else
                {
                    // remove this friend from the Administrators and BrineTecOwners roles
                    if (Roles.IsUserInRole(_friend.UserName, "Administrators") == true)
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "Administrators");
                    }

                    if (Roles.IsUserInRole(_friend.UserName, "BrineTecOwners") == true)
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "BrineTecOwners");
                    }
                }

                if (CheckBox4.Checked == true)
                {
                    // add this friend to the Friends and BrineTecFriends roles
                    if (Roles.IsUserInRole(_friend.UserName, "Friends") == false)
                    {
                        Roles.AddUserToRole(_friend.UserName, "Friends");
                    }

                    if (Roles.IsUserInRole(_friend.UserName, "BrineTecFriends") == false)
                    {
                        Roles.AddUserToRole(_friend.UserName, "BrineTecFriends");
                    }
                }
                else
                {
                    // remove this friend from the Friends and BrineTecFriends roles
                    if (Roles.IsUserInRole(_friend.UserName, "Friends") == true)
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "Friends");
                    }

                    if (Roles.IsUserInRole(_friend.UserName, "BrineTecFriends") == true)
                    {

                        Roles.RemoveUserFromRole(_friend.UserName, "BrineTecFriends");
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }

    }

    protected void btnSuspend_Click(object sender, EventArgs e)
    {
        string username = TextBox1.Text;
        Status.Text = "";

        try
        {
            if ((username != null) && (username.Trim() != "") && (username.ToLower().Trim() != "none"))
            {
                Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Admin/FriendSuspend.aspx?username=" + username);
            }
            else
            {
                Status.Text = "Missing current user name. Transfer cancelled";
            }
        }
        catch (ProviderException pEx)
        {
            Status.Text = pEx.Message;
        }
    }
    #endregion
}
