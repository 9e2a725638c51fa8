/*
 * Its only code applies the signed-in user's preferred profile theme in PreInit, the stage where
 * Page.Theme may still be set. Any failure reading the profile is ignored and the default theme
 * stays.
 */
using System;
using System.Configuration;

public partial class Admin_Albums_aspx
    : System.Web.UI.Page
{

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
