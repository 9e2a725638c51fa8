/*
 * Master page code-behind that declares its controls as fields and adds no logic of its own.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Default_master : System.Web.UI.MasterPage
{
    /// <summary>
    /// ASP.NET fills each of these fields from the markup control whose ID matches the field's
    /// name.
    /// </summary>
    protected Menu menua;
    protected SiteMapPath SiteMapPath1;
    protected LoginStatus LoginStatus1;
    protected ContentPlaceHolder Main;
    protected Menu menub;
    protected SiteMapDataSource SiteMapDataSource1;
    protected HtmlForm form1;

    public Default_master()
    {
    }
}
