/*
 * Page_Load does nothing. PreInit applies the signed-in user's preferred profile theme and ignores
 * every error, so the page still renders with its default theme.
 */
using System;
using System.Web.Security;
using System.Configuration;

public partial class Admin_Documents
    : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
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
        catch (InvalidOperationException)
        {
            // ignore
        }
        catch (ConfigurationErrorsException)
        {
            // ignore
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

}
