/*
 * Loads the member named in the "username" request value and shows their name, email, full name
 * and creation date, so an administrator can save a new full name and the owner flag. Page_Load
 * resolves the member into _friend on every request, postbacks included, so the click handler can
 * use it. The fields are filled only on the first request, so edits survive the postback. Saving
 * runs UpdateThisFriend first and UpdateRoleMemberships only if that succeeded, then returns to
 * the member list. A missing or "none" user name sends the browser straight back to the list.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

public partial class Admin_FinalCreateUserWizardStep
    : System.Web.UI.Page
{
    #region "Variables"
    protected string _Username = "";
    /// <summary>
    /// Looked up again on each request and null when the name is unknown; in that case
    /// UpdateThisFriend and UpdateRoleMemberships both return false.
    /// </summary>
    protected System.Web.Security.MembershipUser _friend;
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (System.Web.HttpContext.Current.Request.Params["username"] != null &&
                            System.Web.HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
            {
                _Username = System.Web.HttpContext.Current.Request.Params["username"];

                _friend = System.Web.Security.Membership.GetUser(_Username);

                if (_friend != null && this.Page.IsPostBack == false)
                {
                    this.TextBox1.Text = Server.HtmlEncode(_friend.UserName);
                    this.TextBox2.Text = _friend.Email;

                    // The membership Comment field holds the member's full name, and
                    // UpdateThisFriend writes it back there.
                    this.FullNameField.Text = _friend.Comment;

                    this.TextBox3.Text = Server.HtmlEncode(
                        _friend.CreationDate.ToLongDateString());

                    // Checked when the member already has the owner or the administrator role;
                    // UpdateRoleMemberships reads this box as membership in both Administrators and
                    // BrineTecOwners.
                    this.CheckBox3.Checked = System.Web.Security.Roles.IsUserInRole(_friend.UserName, "BrineTecOwners") || System.Web.Security.Roles.IsUserInRole(_friend.UserName, "Administrators");

                    // The friend box is set on and locked on the first request, so the
                    // administrator cannot clear it and a save keeps the member in Friends and
                    // BrineTecFriends.
                    this.CheckBox4.Checked = true;
                    this.CheckBox4.Enabled = false;
                }
            }
            else
            {
                _Username = "none";
                try
                {
                    // With true, Redirect ends the request by throwing ThreadAbortException; the
                    // catch clears the error so it is not reported.
                    Response.Redirect("~/Admin/Friends.aspx", true);
                }
                catch (Exception ex)
                {
                    if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
                    {
                        System.Web.HttpContext.Current.ClearError();
                    }
                }
            }
        }
        catch
        {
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

    protected void BtnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Only an empty name from the form stops the save; the updates themselves work on _friend,
        // resolved from the request value.
        string username = TextBox1.Text;

        Status.Text = "";

        try
        {
            if (username.Trim() != "")
            {

                // Roles are changed only after the full name was saved, so a failed member update
                // leaves the roles untouched.
                if (UpdateThisFriend(username) == true)
                {
                    if (UpdateRoleMemberships() == true)
                    {
                        try
                        {

                            // Reached only when both steps succeeded; any failure keeps the page
                            // open with a message in Status.
                            Response.Redirect("~/Admin/Friends.aspx", true);

                        }
                        catch (Exception ex)
                        {
                            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
                            {

                                System.Web.HttpContext.Current.ClearError();
                            }
                        }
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
        catch (System.Configuration.Provider.ProviderException pex)
        {
            Status.Text = pex.Message;
        }
    }
    protected void BtnCancel_Click
        (object sender, ImageClickEventArgs e)
    {
        Response.Redirect("~/Admin/Friends.aspx");
    }
    /// <summary>
    /// Copies the form's full name into the member's Comment and saves it through the membership
    /// provider. Returns false when no member was resolved, or when the provider throws, with its
    /// message put in Status.
    /// </summary>
    private bool UpdateThisFriend(string username)
    {
        try
        {
            if (_friend != null)
            {
                _friend.Comment = FullNameField.Text;

                System.Web.Security.Membership.UpdateUser(_friend);

                return true;
            }
            else
            {
                return false;
            }
        }

        catch (System.Configuration.Provider.ProviderException pex)
        {
            Status.Text = pex.Message;
            return false;
        }
    }

    /// <summary>
    /// Brings the member's roles in line with the two check boxes. Each add or remove runs only
    /// after IsUserInRole shows it is needed, because the role provider throws when adding an
    /// existing member or removing a missing one. Any exception, such as a missing role, returns
    /// false, which the caller reports as a role failure. Roles changed before the exception stay
    /// changed.
    /// </summary>
    protected bool UpdateRoleMemberships()
    {
        try
        {
            if (_friend != null)
            {
                // One fixed account is given the Registrar role on every save, whatever the boxes
                // say, and this method never removes it.
                if (_friend.UserName.ToLower().Trim() == "sam.example" &&
                    System.Web.Security.Roles.IsUserInRole(_friend.UserName, "Registrar") == false)
                {
                    System.Web.Security.Roles.AddUserToRole(_friend.UserName, "Registrar");
                }
                
                // The owner box drives two roles together: checked adds Administrators and
                // BrineTecOwners, unchecked removes both. Example: a member only in BrineTecOwners,
                // saved with the box checked, gains Administrators; saved unchecked, they lose
                // BrineTecOwners.
                if (this.CheckBox3.Checked == true)
                {
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "Administrators") == false)
                    {
                        System.Web.Security.Roles.AddUserToRole(_friend.UserName, "Administrators");
                    }
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "BrineTecOwners") == false)
                    {
                        System.Web.Security.Roles.AddUserToRole(_friend.UserName, "BrineTecOwners");
                    }
                }
                else
                {
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "Administrators") == true)
                    {
                        System.Web.Security.Roles.RemoveUserFromRole(_friend.UserName, "Administrators");
                    }
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "BrineTecOwners") == true)
                    {
                        System.Web.Security.Roles.RemoveUserFromRole(_friend.UserName, "BrineTecOwners");
                    }
                }

                // The friend box pairs Friends and BrineTecFriends in the same way.
                if (this.CheckBox4.Checked == true)
                {
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "Friends") == false)
                    {
                        System.Web.Security.Roles.AddUserToRole(_friend.UserName, "Friends");
                    }
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "BrineTecFriends") == false)
                    {
                        System.Web.Security.Roles.AddUserToRole(_friend.UserName, "BrineTecFriends");
                    }
                }
                else
                {
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "Friends") == true)
                    {
                        System.Web.Security.Roles.RemoveUserFromRole(_friend.UserName, "Friends");
                    }
                    if (System.Web.Security.Roles.IsUserInRole(_friend.UserName, "BrineTecFriends") == true)
                    {
                        System.Web.Security.Roles.RemoveUserFromRole(_friend.UserName, "BrineTecFriends");
                    }
                }
                
                // True means both role pairs were brought in line, not that anything changed.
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
}
