/*
 * Applies a signed-in visitor's preferred theme from their profile before the page builds, and
 * sends users who click the download button to the admin management page; Profile and
 * ApplicationInstance cast the request context's objects to the site's generated types.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Web.SessionState;

public class Upgrade_aspx : System.Web.UI.Page, IRequiresSessionState
{
    protected ImageButton btnDownloadPersonal;
    protected Label Status;

    protected ProfileCommon Profile
    {
        get
        {
            return (ProfileCommon)Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// ASP.NET only accepts a Page.Theme change up to PreInit, so the theme must be set here; every
    /// exception is swallowed, leaving the page on its default theme.
    /// </summary>
    private void Page_PreInit(object sender, System.EventArgs e)
    {
        try
        {
            /** Using the profile for the current visitor, set
            * the theme for the page based on their selected
            * preference. */
            if (Request.IsAuthenticated)
            {
                this.Page.Theme = Profile.PreferredTheme;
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
        }
    }

    protected void btnDownloadPersonal_Click(object sender, ImageClickEventArgs e)
    {
        // The "~" is resolved against the application root.
        Response.Redirect("~/Admin/Manage.aspx");
    }
}
