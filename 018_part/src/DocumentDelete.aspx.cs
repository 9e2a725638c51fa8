using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BrineTecs;
using BRIRERA.Crypto;



public partial class DocumentDelete : System.Web.UI.Page
{

    //********************************************************
    //
    // Public Class & Custom Variables...
    //
    //********************************************************
    protected int _documentid;
    protected DocumentDetails _document;



    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

            // Allow delete document to read in a requested ID through the querystring so the user can 
            // delete a specific document.
            if (HttpContext.Current.Request.Params["documentid"] != null)
            {
                // Get the update request for this account by retrieving the key from the quertstring.
                _documentid = int.Parse(HttpContext.Current.Request.Params["documentid"]);

                // Create an instance of the document details busniess class for use while populating the web form.
                _document = new DocumentDetails(_documentid, true);


                if ((_document != null) && (!Page.IsPostBack))
                {
                    // Now that the record is loaded into the Record property, it can be used to update
                    // the various fields on the Member managment screen.
                    // HTML encode is an example of input filtering...
                    TextBox1.Text = Server.HtmlEncode(_document.FileName);
                    DisplayNameField.Text = Server.HtmlEncode(_document.DisplayName);
                    DescriptionField.Text = Server.HtmlEncode(_document.Description);

                    TextBox3.Text = Server.HtmlEncode(_document.CreatedDate.ToLongDateString());
                    TextBox4.Text = Server.HtmlEncode(_document.LastAccessed.ToLongDateString());
                    TextBox5.Text = Server.HtmlEncode(_document.LastModified.ToLongTimeString());
                    chkEnabled.Checked = _document.Enabled;

                    chkEncrypted.Checked = _document.Encrypted;
                    chkApproved.Checked = _document.Approved;
                }
            }
            else
            {
                _documentid = 0;

                // Force the user to go back to the Document VC.
                Response.Redirect("~/Documents/Documents.aspx");

            }

        }
        catch (System.Data.SqlClient.SqlException x)
        {
            if (x.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Problem with this web page. " + x.Message;
            }

        }
    }


    protected void BtnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {

            // Return the user to the document list once the document was deleted.
            if (DeleteDocument())
            {
                Response.Redirect("~/Documents/Documents.aspx");
            }
       
        }
        catch
        {
            // Process errors here...
        }
    }

    protected void BtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Exit and return user to previous page...
        Response.Redirect("~/Documents/Documents.aspx");
    }

    private bool DeleteDocument()
    {
        try
        {
            // Clear any previous messages from the web form...
            Status.Text = "";

            DocumentDetails.Delete(_documentid);

            return true;
        }
        catch (System.Data.SqlClient.SqlException x)
        {
            if (x.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Delete document failed. " + x.Message;
            }

            return false;
        }
    }
}
