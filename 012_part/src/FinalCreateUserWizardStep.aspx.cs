/*
 * Finishes setting up a new member named by the username request value. The page shows the
 * account, lets the administrator edit the full name held in the member's comment, and sets role
 * memberships from two check boxes. Each request looks the member up again into _friend, which
 * both update steps use. Update saves the comment first and only then the roles, stops with a
 * message at the first failure, and returns to the member list once both succeed.
 */
using System;
using System.Configuration.Provider;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

public partial class Admin_FinalCreateUserWizardStep : System.Web.UI.Page
{
    protected string _Username = "";
    protected MembershipUser _friend;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (System.Web.HttpContext.Current.Request.Params["username"] != null && System.Web.HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
            {
                _Username = System.Web.HttpContext.Current.Request.Params["username"];
                _friend = Membership.GetUser(_Username);

                if (_friend != null && !Page.IsPostBack)
                {
                    TextBox1.Text = Server.HtmlEncode(_friend.UserName);
                    TextBox2.Text = _friend.Email;
                    FullNameField.Text = _friend.Comment;
                    TextBox3.Text = Server.HtmlEncode(_friend.CreationDate.ToLongDateString());
                    // The owners box is ticked from BrineTecOwners or Administrators membership, as
                    // ticking it grants both and clearing it removes both.
                    CheckBox3.Checked = Roles.IsUserInRole(_friend.UserName, "BrineTecOwners") || Roles.IsUserInRole(_friend.UserName, "Administrators");
                    // The friends box is forced on and disabled, so every member set up here is
                    // meant to gain the friend roles.
                    CheckBox4.Checked = true;
                    CheckBox4.Enabled = false;

                }
            }
            else
            {
                _Username = "none";
                Response.Redirect("~/Admin/Friends.aspx");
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
            // An empty name box means no member was shown, so the click does nothing.
            if (username.Trim() != "")
            {
                if (UpdateThisFriend(username))
                {
                    if (UpdateRoleMemberships())
                    {
                        Response.Redirect("~/Admin/Friends.aspx");
                    }
                    else
                    {
                        Status.Text = "Update Role Membership failed...";
                    }
                }
                else
                {
                    Status.Text = "Update user failed...";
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
    private bool UpdateThisFriend(string username)
    {
        try
        {
            if (_friend != null)
            {
                // The full name lives in the membership Comment field, which the other pages read
                // as full name or author.
                _friend.Comment = FullNameField.Text;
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
    /// <summary>
    /// The two boxes each stand for a pair of roles. The owners box grants or removes both
    /// Administrators and BrineTecOwners, and the friends box does the same for Friends and
    /// BrineTecFriends. Each call is guarded by IsUserInRole, because AddUserToRole throws when the
    /// user already holds the role and RemoveUserFromRole throws when they do not.
    /// </summary>
    protected bool UpdateRoleMemberships()
    {
        try
        {
            if (_friend != null)
            {
                //if this role checkbox is checked
                if (CheckBox3.Checked)
                {
                    //add user to Administrators table
                    if (!Roles.IsUserInRole(_friend.UserName, "Administrators"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "Administrators");
                    }
                    //add user to BrineTecOwners table
                    if (!Roles.IsUserInRole(_friend.UserName, "BrineTecOwners"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "BrineTecOwners");
                    }
                }
                else
                {
                    if (Roles.IsUserInRole(_friend.UserName, "Administrators"))
                    {
                        //delete user from Administrators table
                        Roles.RemoveUserFromRole(_friend.UserName, "Administrators");
                    }
                    if (Roles.IsUserInRole(_friend.UserName, "BrineTecOwners"))
                    {
                        //delete user from BrineTecOwners table
                        Roles.RemoveUserFromRole(_friend.UserName, "BrineTecOwners");
                    }
                }
                if (CheckBox4.Checked)
                {
                    if (!Roles.IsUserInRole(_friend.UserName, "Friends"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "Friends");
                    }
                    if (!Roles.IsUserInRole(_friend.UserName, "BrineTecFriends"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "BrineTecFriends");
                    }

                }
                else
                {
                    if (Roles.IsUserInRole(_friend.UserName, "Friends"))
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "Friends");
                    }
                    if (Roles.IsUserInRole(_friend.UserName, "BrineTecFriends"))
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "BrineTecFriends");
                    }

                }
                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }
}
