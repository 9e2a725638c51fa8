/*
 * Shows one member's account details and lets an administrator delete the member, open the suspend
 * page for them, or go back to the member list. Page_Load resolves the member from the "username"
 * request value and fills the detail fields only on the first request. BtnUpdate_Click deletes by
 * the user name shown in the form: it strips the member's roles first, then deletes the account. A
 * missing or "none" user name redirects to the list.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

public partial class Admin_FriendDelete
    : System.Web.UI.Page
{
    #region "Variables"
    protected string _Username = "";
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
                    this.TextBox2.Text = Server.HtmlEncode(_friend.Email);

                    this.FullNameField.Text = Server.HtmlEncode(_friend.Comment);

                    this.TextBox3.Text = Server.HtmlEncode(
                        _friend.CreationDate.ToLongDateString());
                    this.TextBox4.Text = Server.HtmlEncode(
                        _friend.LastActivityDate.ToLongDateString());
                    this.TextBox5.Text = Server.HtmlEncode(
                        _friend.LastLoginDate.ToLongTimeString());
                    this.TextBox6.Text = Server.HtmlEncode(
                        _friend.LastPasswordChangedDate.ToLongDateString());

                    // Both flags come from the membership record at load; nothing on this page
                    // saves them back.
                    this.CheckBox1.Checked = _friend.IsApproved;
                    this.CheckBox2.Checked = _friend.IsOnline;
                }
            }
            else
            {
                _Username = "none";
                try
                {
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
        string username = TextBox1.Text;

        Status.Text = "";

        try
        {
            // The name from the form is checked again because this handler does not depend on
            // Page_Load having found a member; "none" in any case is rejected, as in Page_Load.
            if (username != null && username.Trim() != "" && username.ToLower().Trim() != "none")
            {
                // Roles are stripped first, then the account is deleted; RemoveUserFromRoles runs
                // only when the member holds a role.
                string [] roleNames = System.Web.Security.Roles.GetRolesForUser(username);

                if (roleNames != null && roleNames.Length > 0)
                {
                    System.Web.Security.Roles.RemoveUserFromRoles(username, roleNames);
                }

                // DeleteUser returns false when the provider deleted nothing, for example for an
                // unknown name; the failure text then appears in Status.
                if (System.Web.Security.Membership.DeleteUser(username) == true)
                {
                    Response.Redirect("~/Admin/Friends.aspx");
                }
                else
                {
                    Status.Text = "Update failed...";
                }
            }
        }
        catch (System.Threading.ThreadAbortException)
        {
            // A ThreadAbortException is rethrown automatically at the end of its catch, so the
            // redirect still completes after this text is set.
            Status.Text = "Moving to selected page";

        }
        catch (System.Configuration.Provider.ProviderException pex)
        {
            Status.Text = pex.Message;
        }
    }
    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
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
    /// <summary>
    /// Passes the shown user name to the suspend page in the query string. The redirect's
    /// ThreadAbortException lands in the first catch and is rethrown, so the transfer completes.
    /// </summary>
    protected void btnSuspend_Click(object sender, EventArgs e)
    {
        string username = TextBox1.Text;

        Status.Text = "";

        try
        {
            if (username != null && username.Trim() != "" && username.ToLower().Trim() != "none")
            {
                Response.Redirect("~/Admin/FriendSuspend.aspx?username=" + username);
            }
            else
            {
                Status.Text = "Missing current user name. Transfer cancelled";
            }
        }
        catch (System.Threading.ThreadAbortException)
        {
            Status.Text = "Moving to selected page";

        }
        catch (System.Configuration.Provider.ProviderException pex)
        {
            Status.Text = pex.Message;
        }
    }    
}
