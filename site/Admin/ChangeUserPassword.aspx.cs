/*
 * Prepares a password-change form for the member named in the "username" request value, and sends
 * the administrator back to the member list on cancel. Page_PreInit applies the signed-in user's
 * profile theme before Page_Load runs. Page_Load then binds the ChangePassword control to the
 * chosen member on every request, postbacks included.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

public partial class Admin_ChangeUserPassword
    : System.Web.UI.Page
{
    #region "Variables"
    protected string _Username = "";
    protected System.Web.Security.MembershipUser _friend;
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {

        // Request.Params searches the query string, form, cookies and server variables. The value
        // "none", in any case or with spaces around it, counts as no selection, and the control is
        // left unbound.
        if (System.Web.HttpContext.Current.Request.Params["username"] != null &&
            System.Web.HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
        {
            _Username = System.Web.HttpContext.Current.Request.Params["username"];
            ChangePassword1.UserName = _Username;
            _friend = System.Web.Security.Membership.GetUser(_Username);
        }
        Status.Text = "";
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
        catch (InvalidOperationException ioex)
        {
            Status.Text = ioex.Message;
        }
        catch (ConfigurationErrorsException ceex)
        {
            Status.Text = ceex.Message;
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
    protected void btnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            Response.Redirect("/Admin/Friends.aspx", true);
        }
        catch (Exception ex)
        {

            // Redirect with true ends the response by throwing ThreadAbortException; clearing the
            // error keeps it from being reported as a page error.
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                System.Web.HttpContext.Current.ClearError();
            }
        }
    }
}
