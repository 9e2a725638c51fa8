/*
 * Sets up the change-password control for the signed-in member and applies the member's theme.
 * Page_Load points the control at the current user name, or at "none" when nobody is signed in or
 * the lookup throws, and hides the name field. PreInit applies the preferred theme, and the cancel
 * button returns to the member home page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ChangeUserPassword : System.Web.UI.Page {
    protected MembershipUser _friend;
    protected string _Username = "";

    protected void Page_Load(object sender, System.EventArgs e) {
        try {
            _Username = "none";
            _friend = Membership.GetUser();
            if (_friend != null) {
                _Username = _friend.UserName;
            }
            // The control acts on this name; DisplayUserName set to false keeps the name field off
            // the page.
            ChangePassword1.UserName = _Username;
            ChangePassword1.DisplayUserName = false;
            Status.Text = "";
        } catch {
            // On any exception the control keeps whatever UserName it had, and only the label and
            // field change.
            Status.Text = "Unable to determine the current user ID";
            _Username = "none";
        }
    }

    private void Page_PreInit(Object sender, EventArgs e) {
        try {
            if (Request.IsAuthenticated) {
                this.Page.Theme = Profile.PreferredTheme;
            }
        } catch (InvalidOperationException ex) {
            // Profile errors raised in PreInit are shown in the Status label.
            Status.Text = ex.Message;
        } catch (ConfigurationErrorsException ex) {
            Status.Text = ex.Message;
        } catch (NullReferenceException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch {
            /* Do nothing -- Just allow the system to use the default theme */
        }
    }

    protected void btnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        try {
            // Passing true ends the response by raising ThreadAbortException; the catch matches it
            // by its type name and clears the error.
            Response.Redirect("/Friends/MyBrineTec.aspx", true);
        } catch (Exception ex) {
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException") {
                HttpContext.Current.ClearError();
            }
        }
    }

    protected new ProfileCommon Profile {
        get {
            return ((ProfileCommon)(this.Context.Profile));
        }
    }
    protected new ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
