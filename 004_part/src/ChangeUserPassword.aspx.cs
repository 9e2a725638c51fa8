/*
 * Lets a signed-in user change their password. On each load, the page looks up the current
 * membership user and passes that name to the ChangePassword control, with the name hidden from
 * view. PreInit applies the user's saved theme. The cancel button sends the user back to the
 * Friends home page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;

public partial class ChangeUserPassword : System.Web.UI.Page
{

    /// <summary>
    /// Holds the user returned by Membership.GetUser() on this request. It is null when nobody is
    /// signed in.
    /// </summary>
    protected MembershipUser _friend;
    protected string _Username = "";

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {

            // Starts as "none", so the control still gets a name when there is no user or the
            // lookup throws.
            _Username = "none";
            _friend = Membership.GetUser();
            if (_friend != null)
            {
                _Username = _friend.UserName;
            }


            // The control changes the password for this name, so it must match the signed-in
            // account.
            ChangePassword1.UserName = _Username;
            ChangePassword1.DisplayUserName = false;
            Status.Text = "";

        }
        catch
        {

            // The catch reports any failure from the lookup or the control setup in the Status
            // label.
            Status.Text = "Unable to determine the current user ID";
            _Username = "none";


        }


    }

    /// <summary>
    /// The theme has to be set in PreInit, because ASP.NET rejects theme changes after this stage.
    /// The two expected error types show their message in Status, and all other errors are ignored.
    /// </summary>
    private void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated)
            {
                Page.Theme = Profile.PreferredTheme;
            }

        }
        catch (System.InvalidOperationException invalidOper)
        {
            Status.Text = invalidOper.Message.ToString();

        }
        catch (System.Configuration.ConfigurationErrorsException confgError)
        {
            Status.Text = confgError.Message.ToString();

        }
        catch (System.NullReferenceException)
        {
        }
        catch
        {
            ;
        }
    }

    protected void btnCancel_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Passing true ends the response, and ASP.NET does this by raising
            // ThreadAbortException.
            Response.Redirect("/Friends/MyBrineTec.aspx", true);
        }
        catch (Exception threadException)
        {
            // The code matches the abort by its type name and clears it so it is not logged as a
            // page error. Other exceptions are silently dropped.
            if (threadException.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                HttpContext.Current.ClearError();
            }
        }
    }



}
