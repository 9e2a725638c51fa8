/*
 * Shows the links in a paged grid bound to ObjectDataSource1 and sets up the add button and the
 * total-count text on every request. Both depend on LinksDAL.TotalNumberOfLinks(). Markup helpers
 * turn link fields and author ids into display text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Admin_Links : System.Web.UI.Page
{

    #region declarations

    protected string TotalBrineTecLinks;
    #endregion

    #region event handlers
    /// <summary>
    /// Runs on postbacks too, so the add button state and count text always reflect the current
    /// link total; any exception is swallowed.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            SetObjectAddButtonState();
            SetTotalNumberOfLinks();

            // setup your object grid
            ObjectGrid.AllowPaging = true;
            ObjectGrid.PageSize = 5;
            // Binding by DataSourceID lets the data source control supply each page of five rows.
            ObjectGrid.DataSourceID = "ObjectDataSource1";

            // manually refresh the gridview..just in case
            ObjectGrid.DataBind();

        }
        catch (System.Exception)
        {
        }

    }

    protected void ObjectGrid_OnPageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        return;
    }

    protected void ObjectGrid_OnPageIndexChanged(object sender, EventArgs e)
    {
        return;
    }

    protected void ObjectGrid_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The cast requires each bound row item to be a LinksDAL.
                LinksDAL link = (LinksDAL)e.Row.DataItem;
                return;
            }
        }
        catch (MemberAccessException)
        {
        }
        return;
    }

    #endregion

    #region support methods
    /// <summary>
    /// The limit is reached at 100 links: with 99 the button stays enabled, with 100 it is disabled
    /// and its tooltip explains why.
    /// </summary>
    private void SetObjectAddButtonState()
    {
        int NumObjects = LinksDAL.TotalNumberOfLinks();

        if (NumObjects >= 100)
        {
            // disable
            btnAdd.Enabled = false;
            btnAdd.ImageUrl = "~/Images/weblink_add.png";
            btnAdd.ToolTip = "Your DocDoc limits have been exceeded and no new links can be inserted. See your system administrator for an upgrade";
        }
        else
        {
            btnAdd.Enabled = true;
            btnAdd.ImageUrl = "~/Images/weblink_add.png";
            btnAdd.ToolTip = "Click here to insert a new BrineTec Link";
        }
    }

    protected string GetObjectEnabledState(bool isenabled)
    {
        if (isenabled == true)
        {
            return " Yes";
        }
        else
        {
            return " No";
        }
    }

    /// <summary>
    /// Builds the same text as SetTotalNumberOfLinks, but returns it for markup instead of storing
    /// it. One link gives "1  link in total", and 0 also takes the singular.
    /// </summary>
    protected string GetTotalNumberOfLinks()
    {
        int NumObjects = LinksDAL.TotalNumberOfLinks();

        string strTotalObjects = NumObjects.ToString("####0") + " ";

        strTotalObjects += NumObjects > 1 ? " links " : " link ";
        strTotalObjects += "in total";
        return strTotalObjects;
    }

    private void SetTotalNumberOfLinks()
    {
        int NumObjects = LinksDAL.TotalNumberOfLinks();

        string strTotalObjects = NumObjects.ToString("####0") + " ";

        strTotalObjects += NumObjects > 1 ? " links " : " link ";
        strTotalObjects += "in total";

        // Stored in a field so the markup can read it without another database count.
        TotalBrineTecLinks = strTotalObjects;
    }

    /// <summary>
    /// Shows the author's membership comment when it is non-blank. Otherwise it falls back to the
    /// raw id, which also covers an unknown user. All paths are HTML-encoded.
    /// </summary>
    protected string GetObjectAuthor(string authoruserid)
    {
        MembershipUser user = Membership.GetUser(authoruserid);
        if (user != null)
        {
            if (user.Comment != null && user.Comment.Trim() != String.Empty)
            {
                return Server.HtmlEncode(user.Comment);
            }
            else
            {
                return Server.HtmlEncode(authoruserid);
            }
        }
        else
        {
            return Server.HtmlEncode(authoruserid);
        }
    }

    protected string GetObjectPublicState(bool ispublic)
    {
        if (ispublic == true)
        {
            return " Yes";
        }
        else
        {
            return " No";
        }
    }

    protected string GetLinkClickCount(int clickcount)
    {
        // Only exactly 1 uses the singular, so 0 gives "0 times" and 1 gives "1 time".
        if (clickcount != 1)
        {
            return (clickcount.ToString("######0") + " times");
        }
        else
        {
            return (clickcount.ToString("######0") + " time");
        }
    }

    #endregion
}
