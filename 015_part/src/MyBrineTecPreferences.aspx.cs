/*
 * Lets a signed-in user choose a site theme. On the first request, Page_Load fills ThemeList with
 * the folder names under App_Themes and selects the stored theme. btnApplyTheme_Click saves the
 * choice to the profile and redirects, so the next request's Page_PreInit applies it.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.IO;
using System.Collections.Specialized;


public class MyBrineTecPreferences : System.Web.UI.Page
{
    protected DropDownList ThemeList;
    protected Button Button1;
    protected Label Status;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

            if (!IsPostBack)
            {

                // A profile without a theme gets FreshCutLawn first, so SelectedValue below is not
                // given null.
                if (Profile.PreferredTheme == null)
                    Profile.PreferredTheme = "FreshCutLawn";

                ThemeList.DataSource = this.GetAvailableThemes();
                ThemeList.DataBind();
                // If no theme folder matches the stored name, this assignment throws and the catch
                // below hides the error.
                ThemeList.SelectedValue = Profile.PreferredTheme;
            }

        }
        catch
        {
            // Ignore secondary exceptions.
        }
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
                // Themes must be set in PreInit. Configuration and invalid-operation errors are
                // shown in Status; others are ignored.
                this.Page.Theme = Profile.PreferredTheme;
            }

        }
        catch (System.InvalidOperationException ioe)
        {
            Status.Text = ioe.Message;
        }
        catch (System.Configuration.ConfigurationErrorsException ce)
        {
            Status.Text = ce.Message;
        }
        catch (System.NullReferenceException)
        { }
        catch
        {
            // Ignore secondary exceptions.
        }

    }

    /// <summary>
    /// Builds a collection of strings descibing the available themes.
    /// </summary>
    /// <returns>StringCollection of available theme names.</returns>
    protected StringCollection GetAvailableThemes()
    {
        // Each subfolder of App_Themes under the application's physical path counts as one theme,
        // named by its folder name.
        string applicationPath = Request.PhysicalApplicationPath + @"App_Themes";
        DirectoryInfo themeDirectoryInfo = new DirectoryInfo(applicationPath);

        StringCollection availableThemes = new StringCollection();
        foreach (DirectoryInfo subDirectory in themeDirectoryInfo.GetDirectories())
        {
            availableThemes.Add(subDirectory.Name);
        }

        return availableThemes;
    }


    protected void btnApplyTheme_Click(object sender, EventArgs e)
    {
        try
        {


            string theme = ThemeList.SelectedValue;

            // An empty or whitespace-only selection falls back to FreshCutLawn.
            if ((theme != null) && (theme.Trim() != ""))
            {
                Profile.PreferredTheme = ThemeList.SelectedValue;
            }
            else
            {
                Profile.PreferredTheme = "FreshCutLawn";
            }

            // The redirect is needed because a theme only takes effect in the PreInit of a later
            // request.
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Friends/MyBrineTec.aspx");

        }
        catch
        {

        }
    }

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
