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

public partial class DocumentEdit : System.Web.UI.Page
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

            // Allow edit document to read in a requested ID through the querystring so the user can 
            // edit a specific document.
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
                    DisplayNameField.Text = _document.DisplayName;
                    DescriptionField.Text = _document.Description;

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
                Response.Redirect("~/Documents.aspx");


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


            if (UpdateDocument())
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
        // Exit the web form.
        Response.Redirect("~/Documents/Documents.aspx");
        
    }

    private bool UpdateDocument()
    {

        string myFileName = "";
        
        try
        {
            // Clear any previous messages from the web form...
            Status.Text = "";


            DocumentDetails myDocument = new DocumentDetails(_documentid);

            if (myDocument != null)
            {

                //** [M] As the files changes on disk, the client computer may lose visibility and its
                //** [M] ability to update the mylogitem.FileName and mylogitem.Path...
                myDocument.FileName = _document.FileName;

                // Determine a name without the extension for uploaded files.
                myFileName = DocumentManager.ExtractFileNameWithoutExtension(_document.FileName);



                // Try to update the display name for this instance...
                myDocument.DisplayName = ((DisplayNameField.Text.Trim() != "")) ? InputFiltering.AntiSQLInjectionText(DisplayNameField.Text) : myFileName;

                // Always update the web form display name with the sql injection string back to the web form...
                DisplayNameField.Text = myDocument.DisplayName;

                // Access all text through InputFiltering to prevent sql injection attacks, use defaults where appropriate...
                myDocument.Description = ((DescriptionField.Text.Trim() != "")) ? InputFiltering.AntiSQLInjectionText(DescriptionField.Text) : ("Description of: " + myFileName + " goes here");

                // Always update the web form description text with the sql injection string back to the web form...
                DescriptionField.Text = myDocument.Description;

                myDocument.AuthorUserID = _document.AuthorUserID;
                myDocument.Content = _document.Content;
                myDocument.ContentType = _document.ContentType;
                myDocument.ContentSize = _document.ContentSize;
                myDocument.Enabled = chkEnabled.Checked;
                myDocument.Encrypted = chkEncrypted.Checked;
                myDocument.Approved = chkApproved.Checked;

                //****************************************************
                // Important!
                //****************************************************
                // Users cannot set created and last accessed dates through any web form.
                // The save routine will set this on their behalf.



                // Save the changes to the database.
                DocumentDetails.Update(myDocument);


                return true;
            }

            return false;
        }
        catch (System.Data.SqlClient.SqlException x)
        {
            if (x.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Update failed. " + x.Message;
            }

            return false;
        }





    }
}
