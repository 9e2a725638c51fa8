/*
 * Shows one membership account named by the "username" request parameter and lets an administrator
 * suspend it by clearing its approval flag, then returns to the friends list. Page_Load reloads
 * the account into _friend on every request and fills the display only on the first one, so the
 * suspend handler on postback works on a freshly loaded account. A missing name or "none" sends
 * the browser straight back to the list.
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

public partial class Admin_FriendSuspend : System.Web.UI.Page
{
    protected string _Username = "";
    protected MembershipUser _friend;
    
    //**************************************************************
    //
    protected void Page_Load(object sender, System.EventArgs e)
    {
	   try
       {
            if (HttpContext.Current.Request.Params["username"] != null && HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
            {
                _Username = HttpContext.Current.Request.Params["username"];
                // Loaded on postbacks too, because SuspendThisFriend reads _friend after
                // Page_Load.
                _friend = Membership.GetUser(_Username);
                
                if (_friend != null)
                {
                    //Is this page a POST or from a QueryString?
                    if (!this.Page.IsPostBack)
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
            }
            else
            {
                _Username = "none";
                
                // The redirect ends the request with ThreadAbortException, which the empty catch
                // below absorbs before the abort ends the request.
                Response.Redirect("~/Admin/Friends.aspx");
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
        // The theme must be set in PreInit; any failure reading the profile is swallowed and the
        // configured theme stays.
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
    private bool SuspendThisFriend(string username)
    {
        // Suspension consists only of setting IsApproved to false and saving it through
        // Membership.UpdateUser; the account and its roles remain. Returns false when no account
        // was loaded or when the provider rejects the change, leaving the provider's message in
        // Status.
        try
        {
            if (_friend != null)
            {
            	_friend.IsApproved = false;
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
    protected void BtnUpdate_Click(Object sender, ImageClickEventArgs e)
    {
        string username = TextBox1.Text;
        
        this.Status.Text = "";

        try
        {
            if (username.Trim() != "")
            {
            	if (SuspendThisFriend(username))
                {
                    // The ThreadAbortException from this redirect is not caught by the
                    // ProviderException handler, so it ends the request as the redirect intends.
                    Response.Redirect("~/Admin/Friends.aspx");
                }
                else if (Status.Text == "")
                {
                    // Written only while Status is still empty, so a provider message left by
                    // SuspendThisFriend is kept; for example, a null _friend returns false with an
                    // empty Status and shows "Update failed...".
                    Status.Text = "Update failed...";
                }
            }
        }
        catch (System.Configuration.Provider.ProviderException ex)
        {
            Status.Text =  ex.Message; 
        }
    }

    //**************************************************************
    //
    protected void BtnCancel_Click(Object sender, ImageClickEventArgs e)
    {
        // Leaves without changing the account.
        Response.Redirect("~/Admin/Friends.aspx");
    }
}
