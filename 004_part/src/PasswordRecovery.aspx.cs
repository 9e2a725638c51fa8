/*
 * Hosts the password recovery page. It has no load logic of its own. In PreInit, which is the last
 * stage where a theme can be set, it applies the signed-in user's profile theme. Every error from
 * that step is ignored, leaving the page's default theme in place.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


public partial class Friends_PasswordRecovery : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    private void Page_PreInit(object sender, EventArgs e)
    {

        try
        {
            if (Request.IsAuthenticated)
            {
                Page.Theme = Profile.PreferredTheme;
            }

        }
        catch (System.InvalidOperationException)
        {
        }
        catch (System.Configuration.ConfigurationErrorsException)
        {
        }
        catch (System.NullReferenceException)
        {
        }
        catch
        {
            ;
        }
    }




}
