using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BrineTecs;
using BRIRERA.Crypto;

public partial class Documents : System.Web.UI.Page
{

    protected string TotalBrineTecDocuments;
    protected int TotalBrineTecBytes;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            
            //Determine if the ADD button is enabled or disabled based on this number of documents.
            SetDocumentAddButtonState();

            // Set our total number of documents string.
            SetTotalNumberOfDocuments();

            // Set the grid's customer paging values.
            ObjectGrid.AllowPaging = true;
            ObjectGrid.PageSize = 5;

            // Associate the grid with the data source and start the data binding.
            ObjectGrid.DataSourceID = DocumentsDataSource.ID;
            ObjectGrid.DataBind();

        }
        catch (Exception)
        {
            // Process errors here...
        }
    }

    protected void ObjectGrid_OnPageIndexChanging(Object sender, GridViewPageEventArgs E)
    {

    }

    protected void ObjectGrid_OnPageIndexChanged(object sender, EventArgs e)
    {        
    }

    protected void ObjectGrid_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        //
        //Row eventually contains cell, which contains content.
        //The content can be a Control, or a string.
        //If not the header or a footer, then...
        //row type could also be a NewRow type which is the data entry template at the bottom of the GridView.
        //
        try
        {
            // Make sure we are not messing with the headers or footers, only the data rows.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Get the business object bound to this row.
            DocumentDetails myDocument = ((DocumentDetails)(e.Row.DataItem));


            }


        }
        catch (MemberAccessException)
        {
        }

    }



    private void SetDocumentAddButtonState()
    {
        DocumentDetails.TotalNumberOfDocuments();

        // Determine if the ADD button is enabled or disabled based on the total number of documents.
        if (DocumentManager.DocumentUploadLimitsExceeded)
        {
            btnAdd.Enabled = false;
            btnAdd.ImageUrl = "~/Images/document_add_disabled.png";
            btnAdd.ToolTip  = "Your DocDoc limits have been exceeded and no new documents can be inserted. See your system administrator for an upgrade";
        }
        else
        {
            btnAdd.Enabled = true;
            btnAdd.ImageUrl = "~/Images/document_add.png";
            btnAdd.ToolTip = "Click here to insert a new BrineTec Document";
        }


    }

    protected string GetDocumentStateImage(int documentid, string documenttype, bool isenabled, bool isencrypted, bool isapproved)
    {
        // Inner function is only responsible for encryption states...
        // Let the main outer method handle the other icons...
        if (isencrypted)
        {
            return "../Images/document_encrypted.png";
        }
        else
        {
            return "../Images/document_notencrypted.png";
        }

    }

    protected string GetDocumentContentTypeImage(string documenttype)
    {
        string sRetVal;

        // Default the return value to the type of file icon supplied.
        sRetVal = DocumentContentTypes.GetImage(documenttype);

        return sRetVal;

    }

    protected string GetDocumentEnabledState(bool isenabled)
    {
        string sRetVal;

        if (isenabled)
        {
            sRetVal = " Yes";
        }
        else
        {
            sRetVal = " No";
        }

        return sRetVal;

    }

    //*************************************************************************
    //
    // Used with the pager so the user has some sense of how many rocords there are total
    //
    //*************************************************************************
    protected string GetTotalNumberOfDocuments()
    {
        int iNumberOfDocs;
        string sNumberOfDocs;
        string sMaxDocs;
        string sMsg;


        iNumberOfDocs = DocumentDetails.TotalNumberOfDocuments();
        sNumberOfDocs = iNumberOfDocs.ToString("####0") + " ";

        sMaxDocs = DocumentManager.MaxNumberOfDocuments.ToString("####0") + " ";

        sMsg = sNumberOfDocs + ((iNumberOfDocs > 1) ? " documents /" : "document /");

        sMsg = sMsg + sMaxDocs + " document limit ";

        sMsg = sMsg + "<br />";

        sMsg = sMsg + "<br />";
        sMsg = sMsg + "Need more?";

        sMsg = sMsg + "<br />";
        sMsg = sMsg + "Consider the NO limit";

        sMsg = sMsg + "<br />";
        sMsg = sMsg + "<b>Professional Edition</b>";

        sMsg = sMsg + "<br />";

        return sMsg;

    }

    protected string GetTotalNumberOfBytes()
    {
        int iNumberOfBytes;
        string sNumberOfBytes;
        string sRetVal;

        iNumberOfBytes = DocumentDetails.GetBrineTecStorageBytes();

        sNumberOfBytes = iNumberOfBytes.ToString("###,###,##0") + " ";

        sRetVal = sNumberOfBytes + ((iNumberOfBytes > 1) ? " bytes " : " byte ");

        sRetVal = sRetVal + "in total";

        return sRetVal;

    }

    private void SetTotalNumberOfDocuments()
    {
        int iNumberOfDocs;
        string sNumberOfDocs;
        string sRetVal;

        iNumberOfDocs = DocumentDetails.TotalNumberOfDocuments();

        sNumberOfDocs = iNumberOfDocs.ToString("####0") + " ";

        sRetVal = sNumberOfDocs + ((iNumberOfDocs > 1) ? " documents " : "document ");

        sRetVal = sRetVal + "in total";

        TotalBrineTecDocuments = sRetVal;

    }

    //*************************************************************************
    //
    // Formats the size of a single document for display
    //
    //*************************************************************************
    protected string GetDocumentSize(int contentsize)
    {
        string sRetVal;

        if (contentsize != 1)
        {
            sRetVal = contentsize.ToString("###,###,##0") + " bytes";
        }
        else
        {
            sRetVal = contentsize.ToString("###,###,##0") + " byte";
        }

		return sRetVal;
		
    }

    protected string GetDocumentAuthor(string authoruserid)
    {

        string sRetVal = "";

        MembershipUser oUser;

        oUser = Membership.GetUser(authoruserid);

        if (oUser != null)
        {
            if ((oUser.Comment != null) && (oUser.Comment.Trim() != String.Empty))
            {
                sRetVal = Server.HtmlEncode(oUser.Comment);
            }
            else
            {
                sRetVal = Server.HtmlEncode(authoruserid);
            }
        }
        else
        {
            sRetVal = Server.HtmlEncode(authoruserid);
        }

        return sRetVal;

    }

    protected string GetDocumentApprovedState(bool isapproved)
    {
        string sRetVal;

        if (isapproved)
        {
            sRetVal = " Yes";
        }
        else
        {
            sRetVal = " No";
        }

        return sRetVal;

    }

}
