using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ApplicationRequirements : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {        
        HTMLContent1.FrameWidth = "680";
        HTMLContent1.FrameHeight = "350";
        HTMLContent1.ContentURL = "/App_Content/Application_Requirements.htm";
        HTMLContent1.Refresh();
    }
    private void Page_PreInit(object sender, System.EventArgs e)
    {
        try
        {
            // Set the profile on each page.
            // A theme value saved in the profile will be applied to 
            // the page every time a page is loaded.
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
    protected void BtnContinue_Click(object sender, ImageClickEventArgs e)
    {       
        try
        {
            Response.Redirect(Request.ApplicationPath + "/Default.aspx", true);
        }
        catch (System.Exception ex)
        {
            // This catch statement is necessary so EndResponse handler will work.

            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                // Clear the error so it's not passed to Application_Error event handler.
                System.Web.HttpContext.Current.ClearError();
            }
        }
    }
    protected void btnCancel_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Response.Redirect(Request.ApplicationPath + "/DownloadNow.aspx", true);
        }
        catch (System.Exception ex)
        {
            // This catch statement is necessary so EndResponse handler will work.

            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                // Clear the error so it's not passed to Application_Error event handler.
                System.Web.HttpContext.Current.ClearError();
            }
        }
    }
}
