/*
 * Applies the signed-in member's preferred theme during PreInit; Page_Load does nothing.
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

public partial class Friends_PasswordRecovery : System.Web.UI.Page {

    protected void Page_Load(object sender, EventArgs e) {

    }

    private void Page_PreInit(Object sender, EventArgs e) {
        try {
            if (Request.IsAuthenticated) {
                // Any exception raised while reading the profile is swallowed, so the page falls
                // back to the default theme.
                this.Page.Theme = Profile.PreferredTheme;
            }
        } catch (InvalidOperationException) {
        } catch (ConfigurationErrorsException) {
        } catch (NullReferenceException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch {
            /* Do nothing -- Just allow the system to use the default theme */
        }
    }

    /// <summary>
    /// Typed view of Context.Profile so that PreferredTheme can be read.
    /// </summary>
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
