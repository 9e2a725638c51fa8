/*
 * Lists every membership account in the Friends grid and lets an administrator add new ones. On
 * the first request, Page_Load makes sure the five roles used across the admin pages exist, works
 * out a page size and binds the grid. Binding each row also tops up that account's role
 * memberships, so viewing the list changes role data. Creating a user through the wizard assigns
 * the friend roles, writes a starting profile and moves on to a final setup page. The remaining
 * helpers format values for the grid markup.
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


public partial class Friends_aspx : System.Web.UI.Page
{
    protected int TotalUsers;


    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!this.Page.IsPostBack)
            {
                //Create roles as required
                if (!Roles.RoleExists("Administrators"))
                {
                    // Runs only on the first request, and each role is created only if it is
                    // missing, so repeated visits leave existing roles alone.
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

                //Disable Friends paging
                Friends.AllowPaging = false;

                //Pull in default datapagingsize from web.config
                string sdefaultbrinetecpagingsize = InputFiltering.GetSafeHTMLEncodedUserInput(ConfigurationManager.AppSettings["DefaultDataPagingSize"]);
                // Fallback page size used when neither the profile nor the configuration supplies
                // a usable one.
                int brinetecpagingsize = 5;

                //Set the BrineTecs paging to the value retrieved above
                if (Request.IsAuthenticated)
                {
                	try
                	{
                		// A profile value that fails to parse throws into the empty catch below
                		// and leaves the size at 5; a parsed value outside 1 to 100, such as "0"
                		// or "500", is replaced by 25 both here and in the stored profile.
                		brinetecpagingsize = Int32.Parse(Profile.BrineTecPreferences.DataPagingSize);
                		
                		if (brinetecpagingsize < 1 || brinetecpagingsize > 100)
                		{
                		    Profile.BrineTecPreferences.DataPagingSize = "25";
                		    brinetecpagingsize = 25;
                		}
                	}
                	catch
                	{
                	}
                }
                else
                {
	                if (sdefaultbrinetecpagingsize != null && sdefaultbrinetecpagingsize.Trim() != "")
	                {
	                    // Anonymous requests use the configured default; a non-numeric value
	                    // throws to the outer catch, which skips binding the grid for that
	                    // request.
	                    brinetecpagingsize = Int32.Parse(sdefaultbrinetecpagingsize);
	                }
                }

                // Paging was switched off above, so the grid shows all users at once whatever this
                // size is.
                Friends.PageSize = brinetecpagingsize;

                LoadData();
            }
        }
        catch{}
    }


    //******************************************************
    //
    private void Page_PreInit(object sender, EventArgs e)
    {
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

    protected void LoadData()
    {
        try
        {
            // Binds the grid straight to the full user collection from the membership provider, so
            // each row's DataItem is a MembershipUser, which Friends_OnRowDataBound relies on.
            Friends.DataSource = Membership.GetAllUsers();
            Friends.DataBind();
        }
        catch (System.MemberAccessException ex)
        {
            if (ex.Message == "Help me")
            {
            }
        }
        
    }
    

    protected bool CanBeDeleted(string username)
    {
        // Only the account named "admin.user", compared without case and surrounding spaces, is
        // protected; " Admin.User " returns false, while "friend1" returns true.
        if (!username.ToLower().Trim().Equals("admin.user"))
        {
            return true;
        }
        else
        {
            return false;
        }

    }


    protected void Friends_OnPageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }


    protected void Friends_OnPageIndexChanged(object sender, EventArgs e)
    {
    }



    protected string GetTotalUsers()
    {
        // The format "#####0 " prints at least one digit with no group separators and adds a
        // trailing space, so 0 gives "0 " and 1234 gives "1234 ".
        return Users.Count().ToString("#####0 ");
    }
    protected string GetTotalNumberOfUsers()
    {
        int numberofusers = Users.Count();
        
        string totalusers = "Currently: " + numberofusers.ToString("####0") + " ";
        // Only counts above one are plural: 1 gives "Currently: 1  user  in total on file<br />",
        // while 0 gives the "users" form.
        totalusers += (numberofusers>1) ? " users " : " user ";
        totalusers += " in total on file";
        totalusers += "<br />";

        return totalusers;
    }




    protected void Friends_OnRowDataBound(Object sender, GridViewRowEventArgs e)
    {
        try
        {
            // If the row being bound contains the current row  
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row-type test above skips header, footer and pager rows, so this cast only
                // sees data rows bound to MembershipUser.
                MembershipUser user = (MembershipUser)e.Row.DataItem;

                if (user != null)
                {
                    // Accounts outside BrineTecOwners are added to Friends, BrineTecFriends and
                    // Registered Users, while owners get only the first two; each add is guarded
                    // because Roles.AddUserToRole throws when the user is already in the role.
                    if (!Roles.IsUserInRole(user.UserName,"BrineTecOwners"))
                    {
                    	if(!Roles.IsUserInRole(user.UserName, "Friends"))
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
                	}
                        
                }
            }
        }
        catch (System.MemberAccessException ex)
        {
            if (ex.Message == "Help me")
            {
            }
        }
    }


    protected void CreateUserWizard1_CreatedUser(object sender, EventArgs e)
    {
        string username=CreateUserWizard1.UserName;

        try
        {
            //Assign this user to the friends role
            MembershipUser existinguser = Membership.GetUser(username);
            // Role assignment failures are swallowed so that the profile below is still created.
            if (existinguser != null)
            {
            	if(!Roles.IsUserInRole(existinguser.UserName, "Friends"))
                {
                    Roles.AddUserToRole(existinguser.UserName, "Friends");
                }

                if (!Roles.IsUserInRole(existinguser.UserName, "BrineTecFriends"))
                {
                    Roles.AddUserToRole(existinguser.UserName, "BrineTecFriends");
                }
            }
        }
        catch
        {
        }

        //Set up this users profile info
        ProfileCommon newProfile = (ProfileCommon)System.Web.Profile.ProfileBase.Create(username, true);
        // Every new account starts with this theme and a page size of "25", the same value
        // Page_Load falls back to when a stored size is out of range.
        newProfile.SetPropertyValue("PreferredTheme", "FreshCutLawn");
        newProfile.BrineTecPreferences.SetPropertyValue("DataPagingSize", "25");
        newProfile.Save();

        //Call the wizard to complete (in this case its just a form submit)
        try
        {
            // The name is URL-encoded because it goes into a query string; the redirect's
            // ThreadAbortException is caught and its recorded error cleared.
            Response.Redirect("~/Admin/FinalCreateUserWizardStep.aspx?username=" + Server.UrlEncode(username), true);
        }
        catch (Exception ex)
        {
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
            	HttpContext.Current.ClearError();
            }
            
        }

    }

    protected string GetUserFullName(string UserCommentData)
    {
        // Accounts with a null or blank comment show "Full name here..." instead.
        if (UserCommentData != null && UserCommentData.Trim() != "")
        {
            return UserCommentData;
        }
        else
        {
            return "Full name here...";
        }
    }

    protected string GetUserStateImage(string username, bool isapproved, bool isonline)
    {
        // Approved members of either administrator role get the admin icon and other approved
        // accounts the friend icon; unapproved accounts get the disabled icon whatever their
        // roles.
        if(isapproved==true)
        {
            if (Roles.IsUserInRole(username, "BrineTecOwners") || Roles.IsUserInRole(username, "Administrators"))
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

    protected string GetAdministratorState(string username)
    {
        // Members of either administrator role get a tick image, and everyone else a spacer image,
        // so the column keeps its layout.
        return (Roles.IsUserInRole(username, "BrineTecOwners") || Roles.IsUserInRole(username, "Administrators")) ? "../Images/check.gif":"../Images/spacer.gif";
    }
    protected string GetUserApprovedState(bool isapproved)
    {
    	if(isapproved)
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
    	if(isonline)
    	{
    		return " Yes";
    	}
        else
        {
            return " No";
        }
    }
}
