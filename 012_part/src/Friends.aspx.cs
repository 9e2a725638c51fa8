/*
 * Lists every membership user in a grid, offers a create-user wizard while the user count is below
 * its limit, and formats per-row values for the page markup. On first load, Page_Load creates any
 * missing roles before LoadData binds the grid. Binding that grid then fires
 * Friends_OnRowDataBound for each row, which adds the user to the standard roles. The Get* helpers
 * are called from the markup to turn membership flags and role checks into text or image paths.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Friends_aspx : System.Web.UI.Page
{
    #region declarations
    protected int TotalUsers;
    #endregion

    #region event handlers

    /// <summary>
    /// Any exception is swallowed, so a failure in role setup or binding leaves the page partly
    /// filled with no message.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Roles are created here, before LoadData, because binding adds users to these roles
            // through Friends_OnRowDataBound.
            if (!Page.IsPostBack)
            {
                // Ensure the roles are set up properly
                if (!Roles.RoleExists("Administrators"))
                {
                    Roles.CreateRole("Administrators");
                }

                if (!Roles.RoleExists("Friends"))
                {
                    Roles.CreateRole("Friends");
                }

                if (!Roles.RoleExists("BrineTecOwners"))
                {
                    Roles.CreateRole("BrineTecOwners");
                }

                if (!Roles.RoleExists("BrineTecFriends"))
                {
                    Roles.CreateRole("BrineTecFriends");
                }

                if (!Roles.RoleExists("Registered Users"))
                {
                    Roles.CreateRole("Registered Users");
                }

                // Fill users info
                Friends.AllowPaging = false;
                Friends.PageSize = 4;
                LoadData();
            }
            
            // This runs on postbacks too, so the wizard's visibility is rechecked on every
            // request.
            Page_SetupUI();
        }
        catch
        {
        }
    }

    /// <summary>
    /// The match ignores case and surrounding spaces, so " Admin.User " is also refused.
    /// </summary>
    protected bool CanBeDeleted(string username)
    {
        string commonname = username.ToLower().Trim();
        if (commonname == "admin.user")
        {
            // delete is not permitted for a user called admin.user
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Only MemberAccessException is caught here; other errors reach the catch-all in Page_Load.
    /// </summary>
    protected void LoadData()
    {
        try
        {
            this.Friends.DataSource = Membership.GetAllUsers();
            Friends.DataBind();
        }
        catch (MemberAccessException)
        {
        }
    }

    protected void Friends_OnPageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        return;
    }

    protected void Friends_OnPageIndexChanged(object sender, EventArgs e)
    {
        return;
    }

    #endregion

    #region support methods

    /// <summary>
    /// The wizard is hidden whenever Users.AtUserLimit() returns true.
    /// </summary>
    private void Page_SetupUI()
    {
        if (!Users.AtUserLimit())
        {
            CreateUserWizard1.Visible =true;
        }
        else
        {
            CreateUserWizard1.Visible =false;
        }
    }

    /// <summary>
    /// Builds the count text plus an HTML fragment; the local TotalUsers hides the field of the
    /// same name. With 3 users and a limit of 10, the text starts "3  users  out of an 10   user
    /// limit.". A count of 0 or 1 takes the singular "user". The format "####0" always prints at
    /// least one digit.
    /// </summary>
    protected string GetTotalNumberOfUsers()
    {
        // fetch the total number of users
        int TotalUsers = Users.Count();
        int UserLimit = Users.GetUserLimit();

        string strTotalUsers = TotalUsers.ToString("####0") + " ";
        string strUserLimit = UserLimit.ToString("####0") + " ";

        strTotalUsers += TotalUsers > 1 ? " users " : " user ";
        strTotalUsers += " out of an ";
        strTotalUsers = strTotalUsers + strUserLimit + "  user limit.";

        strTotalUsers += "<br />";
        strTotalUsers += "NO Limit Professional Edition: ";
        strTotalUsers += "<br />";
        strTotalUsers += "Only $149/yr.";
        strTotalUsers += "<br />";

        return strTotalUsers;
    }

    protected string GetTotalUsers()
    {
        int TotalUsers = Users.Count();
        return (TotalUsers.ToString("#####0 "));
    }

    protected void Friends_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The cast needs the grid's data source to yield MembershipUser items, as LoadData
                // supplies through Membership.GetAllUsers().
                MembershipUser user = (MembershipUser)e.Row.DataItem;
                if (user != null)
                {
                    // Both branches add the same three roles, so every listed user ends up in
                    // Friends, BrineTecFriends and Registered Users whether or not they are a
                    // BrineTecOwner.
                    if (!Roles.IsUserInRole(user.UserName, "BrineTecOwners"))
                    {
                        if (!Roles.IsUserInRole(user.UserName, "Friends"))
                        {
                            Roles.AddUserToRole(user.UserName, "Friends");

                        }
                        if (!Roles.IsUserInRole(user.UserName, "BrineTecFriends"))
                        {
                            Roles.AddUserToRole(user.UserName, "BrineTecFriends");
                        }
                        if (!Roles.IsUserInRole(user.UserName, "Registered Users"))
                        {
                            Roles.AddUserToRole(user.UserName, "Registered Users");
                        }
                    }
                    else
                    {
                        if (!Roles.IsUserInRole(user.UserName, "Friends"))
                        {
                            Roles.AddUserToRole(user.UserName, "Friends");

                        }
                        if (!Roles.IsUserInRole(user.UserName, "BrineTecFriends"))
                        {
                            Roles.AddUserToRole(user.UserName, "BrineTecFriends");
                        }
                        if (!Roles.IsUserInRole(user.UserName, "Registered Users"))
                        {
                            Roles.AddUserToRole(user.UserName, "Registered Users");
                        }
                    }
                }
            }
        }
        catch (MemberAccessException)
        {
        }
        return;
    }

    protected void CreateUserWizard1_CreatedUser(object sender, EventArgs e) 
    { 
        // Get the name of the created user
        string newname = CreateUserWizard1.UserName;

        // Add the new user to the Friends and BrineTecFriends roles
        try
        {

            // Each role is checked before it is added, so repeated runs do not try to add a
            // duplicate membership.
            MembershipUser newuser = Membership.GetUser(newname);
            if (newuser != null)
            {
                if (!Roles.IsUserInRole(newuser.UserName, "Friends"))
                {
                    Roles.AddUserToRole(newuser.UserName, "Friends");

                }
                if (!Roles.IsUserInRole(newuser.UserName, "BrineTecFriends"))
                {
                    Roles.AddUserToRole(newuser.UserName, "BrineTecFriends");
                }
            }
        }
        catch
        {
        }

        // redirect to manage user profile
        Response.Redirect("~/Admin/FinalCreateUserWizardStep.aspx?username=" + Server.UrlEncode(newname));
    }

    /// <summary>
    /// An unapproved user gets the disabled image even if they hold an admin role, because approval
    /// is tested first.
    /// </summary>
    protected string GetUserStateImage(string username, bool isapproved, bool isonline)
    {
        if (isapproved == true)
        {
            if ( Roles.IsUserInRole(username, "BrineTecOwners") == true || Roles.IsUserInRole(username, "Administrators") == true)
            {
                return "../Images/AdminUser.png";
            }
            else
            {
                return "../Images/AFriend.png";
            }
        }
        else
        {
            return "../Images/ADisabledFriend.png";
        }
    }

    /// <summary>
    /// Holding either BrineTecOwners or Administrators counts as admin, matching the test in
    /// GetUserStateImage.
    /// </summary>
    protected string GetAdministratorState(string username)
    {
        if (Roles.IsUserInRole(username, "BrineTecOwners") == true || Roles.IsUserInRole(username, "Administrators") == true)
        {
            return "../Images/check.gif";
        }
        else
        {
            return "../Images/spacer.gif";
        }
    }

    protected string GetUserApprovedState(bool isapproved)
    {
        if (isapproved == true)
        {
            return " Yes";
        }
        else
        {
            return " No";
        }
    }

    protected string GetUserOnlineState(bool isonline)
    {
        if (isonline == true)
        {
            return " Yes";
        }
        else
        {
            return " No";
        }
    }
    #endregion
}
