/*
 * Shows one link, chosen by the "linkid" request parameter, and deletes it when the delete button
 * is pressed. Page_Load keeps the id in _linkid on every request but builds the LinksDAL and fills
 * the display only on the first. The delete on postback therefore works from the id alone, through
 * the static LinksDAL.Delete. Success and cancel both return to the links list, and a missing id
 * sends the browser there at once.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BrineTecs;

public partial class Admin_LinkDelete : System.Web.UI.Page
{
    protected string _linkid;
    /// <summary>
    /// Set only on the first request; on postbacks it stays null.
    /// </summary>
    protected LinksDAL _linksDAL;

    
    //**************************************************************
    //
    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            if (HttpContext.Current.Request.Params["linkid"] != null)
            {
                // Read on postbacks too, because DeleteRecord uses it after Page_Load.
                _linkid = HttpContext.Current.Request.Params["linkid"];

	            //Is this page a POST or from a QueryString?
	            if (!this.Page.IsPostBack)
	            {
	                _linksDAL = new LinksDAL(_linkid);
	                
	                if (_linksDAL != null)
	                {
	                    TitleField.Text = Server.HtmlEncode(_linksDAL.Title);
	                    URLField.Text = Server.HtmlEncode(_linksDAL.Url);
	                    DescriptionField.Text = Server.HtmlEncode(_linksDAL.Description);
	                    CreatedDateField.Text = Server.HtmlEncode(_linksDAL.CreatedDate.ToLongDateString());
	                    MembershipUser author = Membership.GetUser(_linksDAL.AuthorUserID);
	                    // The author is shown by the full name kept in the account's comment when
	                    // the stored author id matches an account, and by the raw id otherwise.
	                    AuthorUserIDField.Text = (author != null) ? author.Comment : _linksDAL.AuthorUserID;
	                    chkEnabled.Checked = _linksDAL.Enabled;
	                    chkPublic.Checked = _linksDAL.IsPublic;
	                }
	            }

            }
            else
            {
                // With no id, the page redirects to the list; that redirect's ThreadAbortException
                // is caught below and Status cleared.
                _linkid = "";

                //Its not kicking in so go back to list
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch (SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                // Database failures while loading are shown in Status with the provider's message,
                // and the page stays put.
                Status.Text = "Problem with this web page. " + ex.Message;
            }
        }
        catch (System.Threading.ThreadAbortException)
        {
            Status.Text = "";
        }
    }

    //**********************************************************************
    //
    private void Page_PreInit(object sender, EventArgs e)
    {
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
    //**************************************************************
    //
    protected void BtnUpdate_Click(Object sender, ImageClickEventArgs e)
    {
        try
        {
            // On failure, DeleteRecord has already written the reason to Status and the page stays
            // so it can be read; on success, the redirect's ThreadAbortException lands in the
            // empty catch.
            if (DeleteRecord())
            {
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch
        {
            
        }
        finally
        {

        }
    }

    //**************************************************************
    //
    protected void BtnCancel_Click(Object sender, ImageClickEventArgs e)
    {
        try
        {
            Response.Redirect("~/Admin/Links.aspx", true);
        }
        catch (Exception ex)
        {
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
            	HttpContext.Current.ClearError();
            }
        }
        finally
        {
        }

    }

    //**************************************************************
    //
    private bool DeleteRecord()
    {
        try
        {
            Status.Text = "";

            // Only SqlException is caught here; any other exception leaves this method and is
            // swallowed by the empty catch in BtnUpdate_Click, with Status left blank.
            LinksDAL.Delete(_linkid);

            return true;
        }
        catch (SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Delete record failed. " + ex.Message;
            }
            
            return false;
        }
    }
}
