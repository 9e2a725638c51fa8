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


public partial class DocumentAdd : System.Web.UI.Page
{

    protected DocumentDetails NewDocument;


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Create an instance of the document details busniess class for use while populating the web form.
            NewDocument = new DocumentDetails();

        }
    }

    protected void BtnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {

            // Exit after we have finished uploading this new document...
            // Only return to the document list when the upload succeeded.
            if (InsertNewDocument())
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
        // Exit after we have finished uploading this new document...
        Response.Redirect("~/Documents/Documents.aspx");
    }

    private bool InsertNewDocument()
    {
        //************************************
        // Inserts a new stored document
        //************************************
        
        try
        {

            if (BlobFile.PostedFile.FileName.Length == 0)
            {
                Status.Text = "Please select a document or file to upload first before clicking the update button.";
                return false;
            }

            Status.Text = "";
            
            // Instantiate a crypto class for use later on...
            CryptoSupport myEncryption;

            myEncryption = new CryptoSupport(true);


            // Local variables...
            string myFileName = "";


            // Return the NEW document back to the call stack.
            DocumentDetails myDocument;

            // Create record instance based on business object.
            myDocument = new DocumentDetails();


            // Temporary stream used to hold file stream right after the file input switches to the input stream property.            
            System.IO.Stream FileStream = BlobFile.PostedFile.InputStream;

            // BrineTec file content is stored in two passes, one temporary and the other final.
            byte[] ContentStream = new byte[BlobFile.PostedFile.ContentLength];

            // BrineTec file content is stored in two passes, one temporary and the other final.
            byte[] MyDocumentContentStream = new byte[BlobFile.PostedFile.ContentLength];


            // First pass is to read the file stream (posted file) into our temporary file stream.
            FileStream.Read(ContentStream, 0, BlobFile.PostedFile.ContentLength);

            // Process encryption when encryption is selected...
            // Second pass is to use this temporary content to create our final document file stream.
            if (chkEncrypted.Checked)
            {
                // Copy the local temporary content file stream into a memory stream that we can encrypt.
                System.IO.MemoryStream MyDocumentMemoryStream = new System.IO.MemoryStream(ContentStream);

                //  Pass the unencrypted memory stream into the encryption process and get the encrypted results back.
                System.IO.MemoryStream MyEncryptedDocumentMemoryStream = myEncryption.EncryptStream(MyDocumentMemoryStream);

                // Copy the encrypted bytes into our local memory byte array and free our memory streams up (garbage collected anyway).
                MyDocumentContentStream = MyEncryptedDocumentMemoryStream.ToArray();

            }
            else
            {
                // No special processing or encryption necessary, only a simple copy of the temporary document file
                // stream to the final document file stream is necessary here.

            }






            if (myDocument != null)
            {
                // Determine a name without the extension for uploaded files.
                myFileName = DocumentManager.ExtractFileNameWithoutExtension(BlobFile.PostedFile.FileName);


                myDocument.FileName = DocumentManager.ExtractFileName(BlobFile.PostedFile.FileName);

                // Try to update the display name for this instance...
                myDocument.DisplayName = ((DisplayNameField.Text.Trim() != "")) ? DisplayNameField.Text : myFileName;

                // Always update the web form display name with the sql injection string back to the web form...
                DisplayNameField.Text = myDocument.DisplayName;

                // Access all text through InputFiltering to prevent sql injection attacks, use defaults where appropriate...
                myDocument.Description = ((DescriptionField.Text.Trim() != "")) ? DescriptionField.Text : ("Description of: " + myFileName + " goes here");

                // Always update the web form description text with the sql injection string back to the web form...
                DescriptionField.Text = InputFiltering.AntiSQLInjectionText(myDocument.Description);

                myDocument.AuthorUserID = (Membership.GetUser()).UserName;
                myDocument.ContentType = BlobFile.PostedFile.ContentType;
                myDocument.ContentSize = BlobFile.PostedFile.ContentLength;

                // Set the encryption flag follower for the users eyes only...
                myDocument.Encrypted = chkEncrypted.Checked;

                //****************************************************
                // Important!
                //****************************************************
                // Notice here that we are setting the encryption status first before we
                // attempt to assign any content or byte stream (here business class will
                // decrypt the content when asked).

                // Content!
                if (myDocument.Encrypted)
                {
                    myDocument.Content = MyDocumentContentStream;
                }
                else
                {
                    myDocument.Content = ContentStream;
                }

                myDocument.Enabled = true;

                myDocument.Approved = chkApproved.Checked;

                //****************************************************
                // Important!
                //****************************************************
                // Users cannot set created and last accessed dates on a new document.
                // The save routine will set this on their behalf.


                //****************************************************
                // Important!
                //****************************************************
                // Add the new record to the database.
                DocumentDetails.Add(myDocument);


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
