/*
 * Edits one membership account chosen by the "username" request parameter. Page_Load looks the
 * account up on every request and keeps it in _friend, but fills the form only on the first
 * request. The update button first syncs role memberships from the checkboxes, then writes the
 * email, approval flag and full name back to the account. Both update steps read _friend, so they
 * depend on Page_Load having found the account on the same postback. The reset-password and
 * suspend buttons go to other admin pages with the name shown in TextBox1, and Cancel returns to
 * the friends list.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BrineTecs;

public partial class Admin_FriendEdit : System.Web.UI.Page
{
    /// <summary>
    /// Holds the requested user name, or "none" when the parameter is missing;
    /// ObjectDataSource1_OnSelecting passes it on only when it is a real name.
    /// </summary>
    protected string _Username = "";
    /// <summary>
    /// The account being edited, reloaded from the membership store on each request; it stays null
    /// when the name matches no account, and then both update helpers return false.
    /// </summary>
    protected MembershipUser _friend;
    
    //**************************************************************
    //
    protected void Page_Load(object sender, System.EventArgs e)
    {
	   try
       {
            // A missing parameter, or one equal to "none" in any case and with surrounding spaces
            // such as " None ", sends the browser back to the list instead.
            if (HttpContext.Current.Request.Params["username"] != null && HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
            {
                _Username = HttpContext.Current.Request.Params["username"];
                // Loaded on postbacks as well, because the update handlers run after Page_Load and
                // need the account.
                _friend = Membership.GetUser(_Username);
            
                if (_friend != null)
                {
                    //Is this page a POST or from a QueryString?
                    if (!this.Page.IsPostBack)
                    {
                        // Fields are filled only on the first request, so values edited and posted
                        // back are not overwritten by the stored ones before the click handlers
                        // read them.
                        TextBox1.Text = Server.HtmlEncode(_friend.UserName);
                        TextBox2.Text = _friend.Email;
                        // The account's comment field holds the full name, and UpdateThisFriend
                        // writes this box back to it.
                        FullNameField.Text = _friend.Comment;
                        TextBox3.Text = Server.HtmlEncode(_friend.CreationDate.ToLongDateString());
                        TextBox4.Text = Server.HtmlEncode(_friend.LastActivityDate.ToLongDateString());
                        TextBox5.Text = Server.HtmlEncode(_friend.LastLoginDate.ToLongTimeString());
                        TextBox6.Text = Server.HtmlEncode(_friend.LastPasswordChangedDate.ToLongDateString());
                        CheckBox1.Checked = _friend.IsApproved;
                        CheckBox2.Checked = _friend.IsOnline;
                        // The box is ticked when the account is in either administrator role;
                        // UpdateRoleMemberships turns a tick into membership of both roles.
                        CheckBox3.Checked = Roles.IsUserInRole(_friend.UserName,"BrineTecOwners") || Roles.IsUserInRole(_friend.UserName, "Administrators");
                        CheckBox4.Checked = Roles.IsUserInRole(_friend.UserName, "BrineTecFriends");
                        //This checkbox is not to ever be enabled as it is granted to all BrineTecFriends
                        CheckBox4.Enabled = false;
                    }
                }
            }
            else
            {
                _Username = "none";

                try
                {
                    // Redirect with true ends the request by raising ThreadAbortException; the
                    // catch clears the error recorded for it, and the abort still ends the
                    // request, so the checkbox code below does not run.
                    Response.Redirect("~/Admin/Friends.aspx",true);
                }
                catch (Exception ex)
                {
                    if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
                    {
                    	HttpContext.Current.ClearError();
                    }
                    
                }
            }

            //Lock down the administrator role based on whether the current user has the right to add/remove admins
            if (HttpContext.Current.User.IsInRole("Administrators") || HttpContext.Current.User.IsInRole("BrineTecOwners"))
            {
                // Runs on every request, postbacks included, so only a signed-in member of
                // Administrators or BrineTecOwners can change the administrator box;
                // UpdateRoleMemberships repeats the same test before touching those roles.
                CheckBox3.Enabled = true;
            }
            else
            {
                CheckBox3.Enabled = false;
            }
	   }
	   catch
	   {
	   }
    }



    //**********************************************************************
    //
    private void Page_PreInit(object sender, EventArgs e)
    {
        // The theme is set in PreInit because ASP.NET applies page themes at that stage; any
        // failure reading the profile is swallowed and the page keeps the theme from its
        // configuration.
        try
        {
            if (Request.IsAuthenticated)
            {
                this.Page.Theme = Profile.PreferredTheme;
            }
        }
        catch (InvalidOperationException) { }
        catch (ConfigurationErrorsException) { }
        catch (NullReferenceException) { }
        catch { }
        finally
        {
        }
    }

    
    //**************************************************************
    //
    private bool UpdateThisFriend(string username)
    {
        // Returns false when no account was loaded, or when the provider rejects the update, in
        // which case the provider's message is put in Status.
        try
        {
            if (_friend != null)
            {
                _friend.Email = TextBox2.Text;
                _friend.IsApproved = CheckBox1.Checked;
                _friend.Comment = FullNameField.Text;

                // Only the email, approval flag and comment are saved here; role changes are made
                // separately by UpdateRoleMemberships.
                Membership.UpdateUser(_friend);

                return true;
            }

            return false;
        }
        catch(System.Configuration.Provider.ProviderException ex)
        {
            Status.Text = ex.Message;

            return false;
        }
    }



    //**************************************************************
    //
    public void ObjectDataSource1_OnSelecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        // Null, blank and "none" leave the select parameter unset by this handler.
        if (_Username != null && _Username.ToLower().Trim() != "none" && _Username.Trim() != "")
        {

            e.InputParameters["username"] = _Username;
        }
    }
    public void ObjectDataSource1_OnUpdating(object source, ObjectDataSourceMethodEventArgs e)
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
        finally
        {
        }
    }


    //**************************************************************
    //
    protected void btnResetPassword_Click(object sender, EventArgs e)
    {
        // The name comes from the form field filled on the first load rather than from the request
        // parameter.
        string username = TextBox1.Text;

        this.Status.Text = "";

        try
        {
            if (username.Trim() != "")
            {
                // The application path is trimmed of its trailing slash so a site at the root,
                // whose path is "/", gives "/Admin/ChangeUserPassword.aspx" and one at "/app"
                // gives "/app/Admin/ChangeUserPassword.aspx"; the redirect's ThreadAbortException
                // lands in the empty catch.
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

    //**************************************************************
    //
    protected void BtnUpdate_Click(Object sender, ImageClickEventArgs e)
    {
        string username = TextBox1.Text;
        
        this.Status.Text = "";

        try
        {
            if (username.Trim() != "")
            {
                // Roles are changed before the account fields; if role syncing fails nothing else
                // is saved, and if it succeeds but the account save fails, the role changes stay
                // in place.
                if (UpdateRoleMemberships())
                {
                    if (UpdateThisFriend(username))
                    {
                        // This redirect ends the request with ThreadAbortException, which is
                        // caught below, where Status is cleared.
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
        catch (System.Configuration.Provider.ProviderException ex)
        {
            Status.Text =  ex.Message; 
        }
        catch (System.Threading.ThreadAbortException) { Status.Text = ""; }
        

    }

    //**************************************************************
    //
    protected void BtnCancel_Click(Object sender, ImageClickEventArgs e)
    {
        try
        {
            // Same redirect and error clearing as in Page_Load; the account is left unchanged.
            Response.Redirect("~/Admin/Friends.aspx", true);
        }
        catch (Exception ex)
        {
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
            	HttpContext.Current.ClearError();
            }
        }
    }

    //**************************************************************
    //
    protected bool UpdateRoleMemberships()
    {
        // Makes the account's role memberships match the two checkboxes, adding or removing a role
        // only where membership differs. Returns false when no account is loaded or any role call
        // throws; roles already changed before the failure stay changed.
        try
        {
            if (_friend != null)
            {
            	// Administrators role (checkbox3)
            	// Only changed when the current user has the right to add/remove admins
            	bool canmanageadmins = HttpContext.Current.User.IsInRole("Administrators") || HttpContext.Current.User.IsInRole("BrineTecOwners");
            	// Has it been marked to assign this user to this role?
            	if (canmanageadmins && CheckBox3.Checked)
                {
            		// Example: a signed-in owner ticks the box for a plain friend, who is then
            		// added to both Administrators and BrineTecOwners; for a user without that
            		// right, neither branch runs and both roles stay as they are, whatever the box
            		// shows.
            		if(!Roles.IsUserInRole(_friend.UserName, "Administrators"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "Administrators");
                    }
            		if(!Roles.IsUserInRole(_friend.UserName, "BrineTecOwners"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "BrineTecOwners");
                    }
            	}
            	else if (canmanageadmins)
                // It has not been marked so remove this user from this role
            	{
            		// Clearing the box removes the account from both administrator roles, each
            		// only if it is a member.
            		if(Roles.IsUserInRole(_friend.UserName, "Administrators"))
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "Administrators");
                    }
            		if(Roles.IsUserInRole(_friend.UserName, "BrineTecOwners"))
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "BrineTecOwners");
                    }
            	}
            	
            	
            	
                // Friends role (checkbox4)
            	// Has it been marked to assign this user to this role?
            	if (CheckBox4.Checked)
                {
            		// A tick grants both Friends and BrineTecFriends, while the first-load display
            		// reads only BrineTecFriends.
            		if(!Roles.IsUserInRole(_friend.UserName, "Friends"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "Friends");
                    }
            		if(!Roles.IsUserInRole(_friend.UserName, "BrineTecFriends"))
                    {
                        Roles.AddUserToRole(_friend.UserName, "BrineTecFriends");
                    }
            	}
            	else
                // It has not been marked so remove this user from this role
            	{
            		// An empty box removes both friend roles, each only if held.
            		if(Roles.IsUserInRole(_friend.UserName, "Friends"))
                    {
                        Roles.RemoveUserFromRole(_friend.UserName, "Friends");
                    }
            		if(Roles.IsUserInRole(_friend.UserName, "BrineTecFriends"))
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
    //**************************************************************
    //
    protected void btnSuspend_Click(Object sender, EventArgs e)
    {
        string fcurrentusername = TextBox1.Text;
        
        Status.Text = "";

        try
        {
            // Uses the same tests as the request parameter check in Page_Load, so a blank or
            // "none" name shows a message instead of leaving the page.
            if (fcurrentusername != null && fcurrentusername.Trim() != "" && fcurrentusername.ToLower().Trim() != "none")
            {
                // The redirect's ThreadAbortException is caught below and Status cleared.
                Response.Redirect("~/Admin/FriendSuspend.aspx?username=" + fcurrentusername);
            }
            else
            {
                Status.Text = "Missing current user name. Transfer cancelled";
            }
        }
        catch (System.Configuration.Provider.ProviderException ex)
        {
            Status.Text =  ex.Message; 
        }
        catch (System.Threading.ThreadAbortException) { Status.Text = ""; }
        
    }
}
