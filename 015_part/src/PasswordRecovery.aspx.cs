/*
 * Backs the password recovery page. Apart from an empty Page_Load, its only work is Page_PreInit
 * applying a signed-in user's stored theme.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Friends_PasswordRecovery : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {

    }


    /// <summary>
    /// Applies users' website color theme selection prior to page being rendered.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated == true)
            {
                // Only authenticated requests read the profile theme. Every exception is
                // swallowed, so the page falls back to its default theme.
                this.Page.Theme = Profile.PreferredTheme;
            }

        }
        catch (System.InvalidOperationException)
        { }
        catch (System.Configuration.ConfigurationErrorsException)
        { }
        catch (System.NullReferenceException)
        { }
        catch
        {
            // Ignore secondary exceptions.
        }

    }

    /// <summary>
    /// Returns the current request's profile cast to the typed ProfileCommon.
    /// </summary>
    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
