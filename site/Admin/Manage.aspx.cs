/*
 * Admin landing page whose only code applies the signed-in user's preferred theme before the page
 * is built.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_Manage : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {

    }
    //**********************************************************************
    //
    private void Page_PreInit(object sender, EventArgs e)
    {
        // Any failure reading the profile is swallowed, leaving the theme set by configuration.
        try
        {
            if (Request.IsAuthenticated)
            {
                this.Page.Theme = Profile.PreferredTheme;
            }
        }
        catch (InvalidOperationException) { }
        catch (ConfigurationErrorsException) { }
        catch (NullReferenceException) { }
        catch { }
        finally
        {
        }
    }
}
