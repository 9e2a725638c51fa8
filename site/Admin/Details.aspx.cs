/*
 * Opens a FormView at the record index given in the "Page" query value, after PreInit has applied
 * the signed-in user's profile theme.
 */
using System;
using System.Configuration;

public partial class Admin_Details_aspx
    : System.Web.UI.Page
{
    private void Page_Load(object sender, EventArgs e)
    {

        // Runs only on the first request, so FormView paging on postbacks is not reset by the
        // query string. A missing or unreadable Page value gives 0, the first record, and negative
        // values keep the FormView default.
        if (!IsPostBack)
        {
            // get the index of the requested page from the querystring
            int pageIndex;
            int.TryParse(Request.QueryString["Page"], out pageIndex);

            // set the FormView1 to the required page
            if (pageIndex >= 0)
                FormView1.PageIndex = pageIndex;


        }
    }

    /// <summary>
    /// The theme must be set in PreInit; profile errors are ignored and the default theme stays.
    /// </summary>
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
