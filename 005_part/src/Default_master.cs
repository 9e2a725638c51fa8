/*
 * Mirrors the layout without a login link but adds a login status control, and reads the profile
 * and application object from the HTTP context on every access, with nothing cached.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Default_master : System.Web.UI.MasterPage
{

    protected global::System.Web.UI.WebControls.Menu menua;

    protected global::System.Web.UI.WebControls.SiteMapPath SiteMapPath1;

    /// <summary>
    /// LoginStatus renders a log in or log out link depending on whether the current request is
    /// authenticated.
    /// </summary>
    protected global::System.Web.UI.WebControls.LoginStatus LoginStatus1;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder Main;

    protected global::System.Web.UI.WebControls.Menu menub;

    protected global::System.Web.UI.WebControls.SiteMapDataSource SiteMapDataSource1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::ProfileCommon Profile {
        get {
            return ((global::ProfileCommon)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance {
        get {
            // The cast throws if the running application object is not an ASP.global_asax.
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
