/*
 * Lets users choose a theme and a grid paging size, stored in their profile. On first load, the
 * page fills the theme list from the folders under App_Themes and preselects the saved values,
 * filling blanks with defaults. The apply, update and cancel buttons save the chosen settings as
 * needed and redirect to the Friends home page. PreInit applies the saved theme before the page
 * renders.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Specialized;
using System.Web.Profile;
using System.IO;

public partial class MyBrineTecPreferences : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            Status.Text = "";

            string DataPagingSize = BrineTecs.InputFiltering.GetSafeHTMLEncodedUserInput(ConfigurationManager.AppSettings["DefaultDataPagingSize"]);

            // A missing or blank "DefaultDataPagingSize" setting falls back to "5".
            if (DataPagingSize == null || DataPagingSize.Trim() == "")
            {
                DataPagingSize = "5";
            }


            // The lists are set only on the first request, so that a postback keeps the user's
            // current choices for the click handlers.
            if (!IsPostBack)
            {
                if (Request.IsAuthenticated)
                {
                    // A blank saved theme is replaced with the default name and written back, so
                    // the list always has a value to select.
                    if (Profile.PreferredTheme.Trim() == "")
                    {
                        Profile.PreferredTheme = "FreshCutLawn";
                    }

                    ThemeList.DataSource = GetAvailableThemes();
                    ThemeList.DataBind();
                    // SelectedValue throws when the value is not in the list, for example a theme
                    // folder that has been removed. The empty catch then hides the error.
                    ThemeList.SelectedValue = Profile.PreferredTheme;

                    // A blank paging preference is filled with the configured default.
                    if (Profile.BrineTecPreferences.DataPagingSize.Trim() == "")
                    {
                        Profile.BrineTecPreferences.DataPagingSize = DataPagingSize;
                    }

                    optPreferredPagingSize.SelectedValue = Profile.BrineTecPreferences.DataPagingSize;

                }
                else 
                {
                    // Anonymous users only see the default. Their theme list is never bound.
                    optPreferredPagingSize.SelectedValue = DataPagingSize;  
                }
            }
        }
        catch
        {
        }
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

        catch (InvalidOperationException invalidOper)
        {
            // Theme errors from PreInit are shown in Status. Other errors are ignored.
            Status.Text = invalidOper.Message;
        }
        catch (ConfigurationErrorsException confgError)
        {
            Status.Text = confgError.Message;
        }
        catch (System.NullReferenceException)
        {
        }
        catch
        {
            ;
        }
    }


    /// <summary>
    /// Returns the name of each immediate subfolder of App_Themes under the physical application
    /// root, in the order GetDirectories gives them. A missing folder throws
    /// DirectoryNotFoundException to the caller.
    /// </summary>
    protected StringCollection GetAvailableThemes()
    {
        // first get the theme dir
        string themepath = Request.PhysicalApplicationPath + "App_Themes";

        DirectoryInfo d = new DirectoryInfo(themepath);

        StringCollection themeidColl = new StringCollection();
        foreach (DirectoryInfo themedir in d.GetDirectories())
        {
            themeidColl.Add(themedir.Name);
        }

        return themeidColl;
    }


    /// <summary>
    /// Saves only the theme, or the default name if nothing is selected, then redirects.
    /// </summary>
    protected void btnApplyTheme_Click(object sender, EventArgs e)
    {
        Status.Text = "";

        try
        {
            string themeid = ThemeList.SelectedValue;
            if ((themeid != null) && (themeid.Trim() != ""))
            {
                  Profile.PreferredTheme = ThemeList.SelectedValue;
            }
            else
            {
                Profile.PreferredTheme = "FreshCutLawn";
            }


            // TrimEnd('/') stops a double slash: an app at "/" gives "/Friends/MyBrineTec.aspx",
            // while one at "/site" gives "/site/Friends/MyBrineTec.aspx".
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Friends/MyBrineTec.aspx");

        }
        catch (System.Threading.ThreadAbortException)
        {
            Status.Text = "";
        }
        catch (Exception theException)
        {
            Status.Text = "Unable to save your user preferences at this time... " + theException.Message;
        }

    }

    /// <summary>
    /// Saves both the theme and the paging size, then redirects like the apply button.
    /// </summary>
    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        Status.Text = "";

        try
        {
            string themeid = ThemeList.SelectedValue;
            if ((themeid != null) && (themeid.Trim() != ""))
            {
                Profile.PreferredTheme = ThemeList.SelectedValue;
            }
            else
            {
                Profile.PreferredTheme = "FreshCutLawn";
            }

            // The selected text is stored as is. The grid page later parses it and clamps it to
            // 1..100.
            Profile.BrineTecPreferences.DataPagingSize = optPreferredPagingSize.SelectedValue;


            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Friends/MyBrineTec.aspx");

        }
        catch (System.Threading.ThreadAbortException)
        {
            Status.Text = "";
        }
        catch (Exception theException)
        {
            Status.Text = "Unable to save your user preferences at this time... " + theException.Message;
        }


    }

    /// <summary>
    /// Leaves without saving. All exceptions, including the redirect's abort, are swallowed.
    /// </summary>
    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {

        try
        {
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Friends/MyBrineTec.aspx");
        }
        catch
        {
        }

    }


}
