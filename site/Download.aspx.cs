using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Download_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ProfileCommon Profile
    {
        get
        {
            return (ProfileCommon)this.Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            int pageNo;
            if (!int.TryParse(Request.QueryString["Page"], out pageNo))
            {
                pageNo = 0;
            }
            if (pageNo >= 0)
            {
                FormView1.PageIndex = pageNo;
            }
        }
    }
    
    /// <summary>
    /// Sets the page theme based on the user's preferred theme.
    /// </summary>
    /// <param name="sender">The object instance that signaled the event (the page).</param>
    /// <param name="e">Arguments associated with the event.</param>
    protected void Page_PreInit(object sender, System.EventArgs e)
    {
        // We want to catch only exceptions that have to do with attempting to
        // apply the user's own theme. Since many of those will boil down to
        // InvalidOperationException, we'll catch that and the other
        // exceptions that may occur. Just in case the list
        // isn't complete, we'll do a default catch as well.
        try
        {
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
}
