/*
 * Lists documents in a paged grid together with totals. Page_Load stores a document-count sentence
 * in TotalBrineTecDocuments and binds ObjectGrid to the DocumentsDataSource control, five rows per
 * page. The helper methods turn row values into image paths, yes/no text, byte counts and author
 * names, and read totals from DocumentDetails.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;


using BrineTecs;

public class Friends_GetBrineTecFREE : System.Web.UI.Page
{
    protected GridView ObjectGrid;
    protected ObjectDataSource DocumentsDataSource;

    protected string TotalBrineTecDocuments;
    protected int TotalBrineTecBytes;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Runs before the grid setup, so if the count throws, the catch below also skips
            // binding and the page shows no rows.
            this.SetTotalNumberOfDocuments();

            ObjectGrid.AllowPaging = true;
            ObjectGrid.PageSize = 5;
            ObjectGrid.DataSourceID = "DocumentsDataSource";
            ObjectGrid.DataBind();
        }
        catch (Exception)
        {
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

    protected void ObjectGrid_OnPageIndexChanging(Object sender, GridViewPageEventArgs e)
    {

    }

    protected void ObjectGrid_OnPageIndexChanged(Object sender, EventArgs e)
    {

    }

    protected void ObjectGrid_OnRowDataBound(Object sender, GridViewRowEventArgs e)
    {

        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                // Only data rows carry a DocumentDetails item; header, footer and pager rows are
                // skipped by the check above.
                DocumentDetails docsettings = (DocumentDetails)e.Row.DataItem;



            }
        }
        catch (System.MemberAccessException)
        {
        }


    }

    protected string GetDocumentStateImage(int documentid, string documenttype, bool isenabled, bool isencrypted, bool isapproved)
    {

        // Only isencrypted decides the icon. The id, type, enabled and approved arguments do not
        // change the result.
        if (isencrypted == true)
        {
            return @"../Images/document_encrypted.png";
        }
        else
        {
            return @"../Images/document_notencrypted.png";
        }
    }

    protected string GetDocumentContentTypeImage(string documenttype)
    {
        // The image lookup for the content type is done by DocumentContentTypes.
        string imageurl = DocumentContentTypes.GetImage(documenttype);
        return imageurl;
    }

    protected string GetDocumentEnabledState(bool isenabled)
    {
        if (isenabled == true)
        {
            // The leading space is part of the returned text.
            return " Yes";
        }
        else
        {
            return " No";
        }

    }


    protected string GetTotalNumberOfDocuments()
    {
        int doccount = DocumentDetails.TotalNumberOfDocuments();

        // Only counts above 1 get the plural. For example, 3 gives "3  documents in total" with
        // two spaces, 1 gives "1 document in total", and 0 gives "0 document in total".
        string totalstr = doccount.ToString("####0") + " ";

        if (doccount > 1)
            totalstr += " documents ";
        else
            totalstr += "document ";

        totalstr += "in total";

        return totalstr;
    }



    protected string GetTotalNumberOfBytes()
    {

        int docBytes = DocumentDetails.GetBrineTecStorageBytes();

        // The format adds group separators: 1234567 becomes "1,234,567  bytes in total", using the
        // current culture's separator. 0 and 1 take the singular "byte".
        string totalStr = docBytes.ToString("###,###,##0") + " ";

        if (docBytes > 1)
            totalStr += " bytes ";
        else
            totalStr += " byte ";

        totalStr += "in total";

        return totalStr;
    }


    private void SetTotalNumberOfDocuments()
    {
        // Builds the same sentence as GetTotalNumberOfDocuments, but stores it in
        // TotalBrineTecDocuments rather than returning it.
        int doccount = DocumentDetails.TotalNumberOfDocuments();

        string totalstr = doccount.ToString("####0") + " ";

        if (doccount > 1)
            totalstr += " documents ";
        else
            totalstr += "document ";

        totalstr += "in total";


        this.TotalBrineTecDocuments = totalstr;

    }


    protected string GetDocumentSize(int contentsize)
    {

        // Only exactly 1 is singular, so 0 gives "0 bytes" and 2048 gives "2,048 bytes".
        if (contentsize == 1)
        {
            return contentsize.ToString("###,###,##0") + " byte";
        }
        else
        {
            return contentsize.ToString("###,###,##0") + " bytes";

        }
    }

    protected string GetDocumentAuthor(string authoruserid)
    {

        // The id string is passed to Membership.GetUser as a user name.
        MembershipUser author = Membership.GetUser(authoruserid);

        if (author != null)
        {
            // A non-blank membership comment is preferred as the display name. Otherwise, or when
            // no user is found, the id itself is shown; either way the result is HTML-encoded.
            if ((author.Comment != null) && (author.Comment.Trim() != string.Empty))
            {
                string usercomment = author.Comment;
                return Server.HtmlEncode(usercomment);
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

    protected string GetDocumentApprovedState(bool isapproved)
    {
        if (isapproved == true)
        {
            return " Yes";
        }
        else
        {
            return " No";
        }

    }

}
