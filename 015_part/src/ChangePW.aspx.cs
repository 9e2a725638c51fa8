/*
 * Sets up a change-password form for whoever is signed in. Page_PreInit applies the user's stored
 * theme before the page builds. Page_Load fills the form's user name from the membership user and
 * hides that field. The cancel button sends the user back to the member home page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class ChangeUserPassword : System.Web.UI.Page
{
    protected ChangePassword ChangePassword1;
    protected Label Status;
    protected MembershipUser _friend;

    protected string _Username = "";

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {

            // Holds "none" until a membership user is found, so the form is never given a null
            // name.
            _Username = "none";


            _friend = Membership.GetUser();
            if (_friend != null)
                _Username = _friend.UserName;

            ChangePassword1.UserName = _Username;
            // With the name field hidden, the form works on the name set above rather than one the
            // user types.
            ChangePassword1.DisplayUserName = false;
            Status.Text = "";



        }
        catch
        {
            Status.Text = "Unable to determine the current user ID";
            _Username = "none";
        }

    }

    /// <summary>
    /// Applies users' website color theme selection prior to page being rendered.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e)
    {
        try
        {
            // A theme can only be set during PreInit, so a signed-in user's profile theme is read
            // here. Any exception leaves the page's default theme.
            if (Request.IsAuthenticated == true)
            {
                this.Page.Theme = Profile.PreferredTheme;
            }

        }
        catch (System.InvalidOperationException ioe)
        {
            Status.Text = ioe.Message;
        }
        catch (System.Configuration.ConfigurationErrorsException ce)
        {
            Status.Text = ce.Message;
        }
        catch (System.NullReferenceException)
        { }
        catch
        {
            // Ignore secondary exceptions.
        }

    }


    protected void btnCancel_Click(object sender, ImageClickEventArgs e)

    {
        try
        {
            Response.Redirect("/Friends/MyBrineTec.aspx", true);
        }
        catch (Exception ex)
        {
            // Redirect with true ends the response by throwing ThreadAbortException. That case is
            // matched by the type's full name, and the pending error is cleared.
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
                System.Web.HttpContext.Current.ClearError();
        }
    }

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
