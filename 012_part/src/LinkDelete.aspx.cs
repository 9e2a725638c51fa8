using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class Admin_LinkDelete : System.Web.UI.Page
{
    #region declarations

    protected string _linkid;
    protected LinksDAL _linksDAL;
    #endregion

    #region event handlers
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // get the current id which has passed in from the default page
            if (HttpContext.Current.Request.Params["linkid"] != null)
            {

                _linkid = HttpContext.Current.Request.Params["linkid"];

                // load and display the current link...
                if (!Page.IsPostBack)
                {
                    // we pass in the current link id..
                    _linksDAL = new LinksDAL(_linkid);
                    if (_linksDAL != null)
                    {
                        TitleField.Text = Server.HtmlEncode(_linksDAL.Title);
                        URLField.Text = Server.HtmlEncode(_linksDAL.Url);
                        DescriptionField.Text = Server.HtmlEncode(_linksDAL.Description);
                        CreatedDateField.Text = Server.HtmlEncode(_linksDAL.CreatedDate.ToLongDateString());
                        MembershipUser author = Membership.GetUser(_linksDAL.AuthorUserID);
                        AuthorUserIDField.Text = (author != null) ? author.Comment : _linksDAL.AuthorUserID;
                        chkEnabled.Checked = _linksDAL.Enabled;
                        chkPublic.Checked = _linksDAL.IsPublic;
                    }
                }
            }
            else
            {
                _linkid = "";

                // return to the view page - if we have got here then something is wrong by which no link id 
                // was selected - so just return to the links page
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch (SqlException sqlEx)
        {
            string strErrorType = sqlEx.GetType().ToString();
            if (strErrorType != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Problem with this web page. " + sqlEx.Message;
            }
        }
    }

    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            if (DeleteRecord() == true)
            {
                // then if ok, return to parent control. This will refresh
                // the data in the grid.
                Response.Redirect("~/Admin/Links.aspx");
            }
        }
        catch
        {
        }


    }

    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // just cancel and return to parent control
        Response.Redirect("~/Admin/Links.aspx");

    }


    private bool DeleteRecord()
    {
        try
        {
            Status.Text="";
          
            // delete the record...
            LinksDAL.Delete(_linkid);

            return true;
        }
        catch (SqlException sqlEx)
        {
            string strErrorType = sqlEx.GetType().ToString();
            if (strErrorType != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Delete record failed. " + sqlEx.Message;
            }
            return false;
        }
    }
    #endregion
}
