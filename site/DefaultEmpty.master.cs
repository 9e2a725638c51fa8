/*
 * Holds references to a master page's two menus, breadcrumb path, site map source, form and
 * content region, and exposes the current request's profile and application object as typed
 * properties by casting what the HTTP context holds.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class DefaultEmpty_master : System.Web.UI.MasterPage
{
    protected global::System.Web.UI.WebControls.Menu menua;

    protected global::System.Web.UI.WebControls.SiteMapPath SiteMapPath1;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder Main;

    protected global::System.Web.UI.WebControls.Menu menub;

    protected global::System.Web.UI.WebControls.SiteMapDataSource SiteMapDataSource1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::ProfileCommon Profile {
        get {
            // The cast throws InvalidCastException if the profile has another type, while a null
            // profile comes back as null.
            return ((global::ProfileCommon)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
