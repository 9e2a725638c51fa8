/*
 * Gives the master page typed access to the current request's profile and application instance by
 * casting the matching members of its HttpContext.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Default_master : System.Web.UI.MasterPage
{
    protected ProfileCommon Profile
    {
        get
        {
            // A non-null profile of any other type makes this cast throw InvalidCastException.
            return (ProfileCommon)this.Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
}
