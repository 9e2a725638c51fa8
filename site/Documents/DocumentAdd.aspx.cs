/*
 * Uploads one file as a new document record. Every load sets the add image and ImageButton4 from
 * the document quota, and PreInit applies the signed-in user's profile theme, ignoring any
 * failure. The update click calls InsertNewDocument, which reads the whole upload into memory,
 * encrypts it when the box is checked, fills a DocumentDetails from the file and form fields and
 * stores it with DocumentDetails.Add. Only when that returns true does the page redirect to the
 * listing; cancel redirects there at once.
 */
using System;
using System.Web;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class DocumentAdd : System.Web.UI.Page
{
    protected DocumentDetails NewDocument;

    protected ProfileCommon Profile
    {
        // Casts the request's profile to the generated ProfileCommon type so that PreferredTheme
        // can be read in PreInit.
        get {return (ProfileCommon)this.Context.Profile;}
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on postbacks too, so the add controls reflect the quota as it stands on each
        // request.
        SetDocumentAddButtonState();
        // IMPORTANT - DO NOT CREATE NEW INSTANCE OF NewDocument in POSTBACK
        if (!this.Page.IsPostBack)
        {
            NewDocument = new DocumentDetails();
        }
    }

    /// <summary>
    /// When the quota is exceeded, the add image shows its disabled picture and ImageButton4 is
    /// hidden; otherwise both are restored.
    /// </summary>
    private void SetDocumentAddButtonState()
    {
        // SET FILE SIZE CONTROL STATE
        if (DocumentManager.GetQuotaExceeded())
        {
            btnAdd.Enabled = false;
            btnAdd.ImageUrl = "~/Images/document_add_disabled.png";
            ImageButton4.Visible = false;
        }
        else
        {
            btnAdd.Enabled = true;
            btnAdd.ImageUrl = "~/Images/document_add.png";
            ImageButton4.Visible = true;
        }
    }

    /// <summary>
    /// The theme has to be set here, because ASP.NET throws InvalidOperationException if Page.Theme
    /// is assigned after PreInit.
    /// </summary>
    private void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated == true)
            {
                // Anonymous visitors keep the default theme; only authenticated users have a
                // profile theme to read.
                this.Page.Theme = Profile.PreferredTheme;
            }
        }
        catch (System.InvalidOperationException)
        {
            //not in a page request.this.Page is therefore nothing - do nothing
        }
        catch (System.Configuration.ConfigurationErrorsException)
        { 
            // reading the profile theme can fail with a configuration error - ignore it
        }
        catch (System.NullReferenceException)
        {
            // ignore this exception
        }
        catch
        {
            // ignore all exceptions
        }
    }

    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // InsertNewDocument returns false when no file was chosen or the database rejected the
            // insert, so the page stays and shows Status.
            if (InsertNewDocument())
            {
                try
                {
                    // Redirect with endResponse true ends the response by throwing
                    // ThreadAbortException, which is caught below.
                    Response.Redirect("~/Documents/Documents.aspx", true);
                }
                catch (Exception ex)
                {
                    // Compares the exception's full type name as a string; other exception types
                    // caught here are dropped without a message.
                    if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
                    {
                        HttpContext.Current.ClearError();
                    }
                }
            }
        }
        catch
        {
        }
    }

    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        //IMPORTANT  to go back to document listing page
        try
        {
            Response.Redirect("~/Documents/Documents.aspx", true);
        }
        catch (Exception ex)
        {
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                HttpContext.Current.ClearError();
            }
        }
    }
            
    private bool InsertNewDocument()
    {
        try
        {
            // An empty posted file name means nothing was selected in the upload control.
            if (BlobFile.PostedFile.FileName.Length == 0)
            {
                Status.Text = "Please select a document or file to upload first before clicking the update button.";
            }
            else
            {
                Status.Text = "";
                BRIRERA.Crypto.CryptoSupport FileEncryptDecryptOBJ = new BRIRERA.Crypto.CryptoSupport(true);
                string FileNameStrippedOfExtension = "";
                DocumentDetails NewDoc = new DocumentDetails();
                System.IO.Stream MyFileStream = BlobFile.PostedFile.InputStream;
                // Sized to the upload, so a 2048-byte file gives a 2048-byte buffer.
                byte[] Data = new byte[BlobFile.PostedFile.ContentLength];
                // This zero-filled array is replaced with the encrypted bytes at 141 and is stored
                // only when Encrypted is set.
                byte[] MyEncryptedData = new byte[BlobFile.PostedFile.ContentLength];
                MyFileStream.Read(Data, 0, BlobFile.PostedFile.ContentLength);
                if (chkEncrypted.Checked == true)
                {
                    System.IO.MemoryStream NewMemoryStream = new System.IO.MemoryStream(Data);
                    // The encrypted length may differ from the original, while ContentSize at 154
                    // still records the plain upload length.
                    System.IO.MemoryStream EncryptedFileStream = FileEncryptDecryptOBJ.EncryptStream(NewMemoryStream);
                    MyEncryptedData = EncryptedFileStream.ToArray();
                }
                if (NewDoc != null)
                {
                    FileNameStrippedOfExtension = DocumentManager.ExtractFileNameWithoutExtension(BlobFile.PostedFile.FileName);
                    NewDoc.FileName = DocumentManager.ExtractFileName(BlobFile.PostedFile.FileName);
                    // A blank or whitespace-only field falls back to the extension-stripped name;
                    // non-blank text is kept untrimmed.
                    NewDoc.DisplayName = (DisplayNameField.Text.Trim() != "") ? DisplayNameField.Text : FileNameStrippedOfExtension;
                    // Writing the chosen values back into the text boxes lets the form show what
                    // was actually saved.
                    DisplayNameField.Text = NewDoc.DisplayName;
                    // For a stripped name X, the default reads "Description of: X goes here".
                    NewDoc.Description = (DescriptionField.Text.Trim() != "") ? DescriptionField.Text : "Description of: " + FileNameStrippedOfExtension + " goes here";
                    NewDoc.Description = BrineTecs.InputFiltering.AntiSQLInjectionText(NewDoc.Description);
                    DescriptionField.Text = NewDoc.Description;
                    NewDoc.AuthorUserID = Membership.GetUser().UserName;
                    NewDoc.ContentType = BlobFile.PostedFile.ContentType;
                    NewDoc.ContentSize = BlobFile.PostedFile.ContentLength;
                    NewDoc.Encrypted = chkEncrypted.Checked;
                    // Content holds ciphertext when this flag is true, so readers must check
                    // Encrypted before using the bytes.
                    if (NewDoc.Encrypted)
                    {
                        NewDoc.Content = MyEncryptedData;
                    }
                    else
                    {
                        NewDoc.Content = Data;
                    }
                    NewDoc.Enabled = true;
                    NewDoc.Approved = chkApproved.Checked;
                    NewDoc.IsPublic = true;  // MUST BE PUBLIC
                    NewDoc.AllowFriendsREAD = chkAllowFriendsREAD.Checked;
                    NewDoc.AllowFriendsWRITE = chkAllowFriendsWRITE.Checked;
                    NewDoc.AllowFriendsDELETE = chkAllowFriendsDELETE.Checked;
                    NewDoc.AllowRegisteredUsers = false;  // MUST BE FALSE
                    // A SqlException raised here is caught below, and its message is shown in
                    // Status.
                    DocumentDetails.Add(NewDoc);
                    return true;
                }
            }
            return false;
        }
        catch (System.Data.SqlClient.SqlException dbEx)
        {
            if (dbEx.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                Status.Text = "Update failed. " + dbEx.Message;
            }
            return false;
        }
    }
}
