using System;
using System.Web;
using System.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Contains the code-behind code for the Friends/MyBrineTec.aspx user member HOME PAGE.
/// </summary>
public partial class MyBrineTec : System.Web.UI.Page {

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

    /// <summary>
    /// Loads the MyBrineTec.aspx page.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
    }

    private void Page_PreInit(Object sender, EventArgs e) {
        try {
            if (Request.IsAuthenticated) {
                this.Page.Theme = Profile.PreferredTheme;
            }
        } catch (InvalidOperationException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch (ConfigurationErrorsException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch (NullReferenceException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch {
            /* Do nothing -- Just allow the system to use the default theme */
        }
    }
}   // End partial class
