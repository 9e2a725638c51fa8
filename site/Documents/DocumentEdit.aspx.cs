/*
 * Shows a document's details for editing and saves the display name, description, flags and, for
 * privileged users, friend permissions. Page_Load loads the record into _document on every request
 * and fills the form on the first request only; SetUserSecurityContext decides which controls are
 * enabled. UpdateDocument loads a fresh record for the same id, copies the file data from
 * _document and the editable values from the form, and saves it only when the roles allow. Because
 * Page_Load runs before click events, _document holds the stored values the save compares against.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using System.Security.Cryptography;
using BrineTecs;


public partial class DocumentEdit : System.Web.UI.Page
{
    /// <summary>
    /// Parsed from documentid on each request; UpdateDocument loads and saves the record with this
    /// id.
    /// </summary>
    protected int _documentid;
    /// <summary>
    /// Stored state of the document as loaded in Page_Load; UpdateDocument takes the file data from
    /// it and, for unprivileged users, the flags and permissions too.
    /// </summary>
    protected DocumentDetails _document = null;
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    protected new ProfileCommon Profile
    {
        get
        {
            return (ProfileCommon)this.Context.Profile;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (HttpContext.Current.Request.Params["documentid"] != null)
            {
                _documentid = Int32.Parse(HttpContext.Current.Request.Params["documentid"]);

                _document = new DocumentDetails(_documentid, true);
                if (_document != null)
                {
                    SetUserSecurityContext(_document);
                    if (!Page.IsPostBack)
                    {
                        TextBox1.Text = Server.HtmlEncode(_document.FileName);
                        // These two values are shown as stored, not HTML-encoded, because
                        // UpdateDocument saves the text box contents back.
                        DisplayNameField.Text = _document.DisplayName;
                        DescriptionField.Text = _document.Description;
                        TextBox3.Text = Server.HtmlEncode(_document.CreatedDate.ToLongDateString());
                        TextBox4.Text = Server.HtmlEncode(_document.LastAccessed.ToLongDateString());
                        TextBox5.Text = Server.HtmlEncode(_document.LastModified.ToLongTimeString());

                        chkEnabled.Checked = _document.Enabled;
                        chkEncrypted.Checked = _document.Encrypted;
                        chkApproved.Checked = _document.Approved;

                        chkAllowFriendsREAD.Checked = _document.AllowFriendsREAD;
                        chkAllowFriendsWRITE.Checked = _document.AllowFriendsWRITE;
                        chkAllowFriendsDELETE.Checked = _document.AllowFriendsDELETE;
                    }
                }
            }
            else
            {
                _documentid = 0;
                // Redirect raises ThreadAbortException, which the second catch handles.
                Response.Redirect("~/Documents.aspx");
            }
        }
        catch (SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                this.Status.Text = "Problem with this web page. " + ex.Message;
            }
        }
        catch (System.Threading.ThreadAbortException e1)
        {
            this.Status.Text = "";
        }
    }

    /// <summary>
    /// Administrators and owners may change the three friend permissions and update. Everyone else
    /// sees the permissions disabled, and can update only as a friends-role member when the
    /// document allows friends to write.
    /// </summary>
    private void SetUserSecurityContext(DocumentDetails _document)
    {
        if (HttpContext.Current.User.IsInRole("Administrators") || HttpContext.Current.User.IsInRole("BrineTecOwners"))
        {
            this.chkAllowFriendsREAD.Enabled = true;
            this.chkAllowFriendsWRITE.Enabled = true;
            this.chkAllowFriendsDELETE.Enabled = true;

            this.Update_Button.Enabled = true;

            return;
        }

        this.chkAllowFriendsREAD.Enabled = false;
        this.chkAllowFriendsWRITE.Enabled = false;
        this.chkAllowFriendsDELETE.Enabled = false;

        if (_document != null)
        {
            if (_document.AllowFriendsWRITE && HttpContext.Current.User.IsInRole("BrineTecFriends"))
            {
                this.Update_Button.Enabled = true;
            }
            else
            {
                this.Update_Button.Enabled = false;
            }
        }
    }

    void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated)
            {
                // A theme can only be assigned in PreInit; profile errors are swallowed and the
                // default theme stays.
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

    protected void BtnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Returns to the list only after a successful save; otherwise the page stays, with any
            // message in Status.
            if (UpdateDocument())
            {
                Response.Redirect("~/Documents/Documents.aspx");
            }
        }
        catch
        {
        }
    }

    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Response.Redirect("~/Documents/Documents.aspx");
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns true after a save, and false when the roles refuse it or the database throws a
    /// SqlException.
    /// </summary>
    private bool UpdateDocument()
    {
        string spaneditcompfilename = "";

        try
        {
            Status.Text = "";

            // A separate record is loaded with the one-argument constructor and becomes the object
            // passed to Update; this._document keeps the values from Page_Load.
            DocumentDetails _document = new DocumentDetails(_documentid);

            if (_document != null)
            {
                _document.FileName = this._document.FileName;
                spaneditcompfilename = DocumentManager.ExtractFileNameWithoutExtension(this._document.FileName);

                // Display Name
                if (this.DisplayNameField.Text.Trim() != "")
                {
                    // Non-blank input passes through the SQL text filter before being stored.
                    _document.DisplayName = InputFiltering.AntiSQLInjectionText(this.DisplayNameField.Text);
                }
                else
                {
                    // A blank display name falls back to the file name without its extension.
                    _document.DisplayName = spaneditcompfilename;
                }
                // Writing the saved values back keeps the form showing what was stored while the
                // page stays open.
                this.DisplayNameField.Text = _document.DisplayName;
                // A blank description becomes a placeholder; when the file name part is X it reads
                // "Description of: X goes here".
                _document.Description = DescriptionField.Text.Trim() != ""
                   ? InputFiltering.AntiSQLInjectionText(this.DescriptionField.Text)
                   : "Description of: " + spaneditcompfilename + " goes here";
                this.DescriptionField.Text = _document.Description;
                // Author and file content, type and size come from the loaded record, so an edit
                // here never replaces the stored file.
                _document.AuthorUserID = this._document.AuthorUserID;
                _document.Content = this._document.Content;
                _document.ContentType = this._document.ContentType;
                _document.ContentSize = this._document.ContentSize;
                _document.Enabled = this.chkEnabled.Checked;
                _document.Encrypted = this.chkEncrypted.Checked;
                _document.Approved = this.chkApproved.Checked;
                // Every saved document is marked public, and AllowRegisteredUsers is cleared
                // below, whatever their earlier values.
                _document.IsPublic = true;

                bool isPrivilegedUser = HttpContext.Current.User.IsInRole("Administrators") ||
                   HttpContext.Current.User.IsInRole("BrineTecOwners");

                // For other users, Enabled, Approved and the three friend permissions are reset to
                // their stored values, so only the display name, description and Encrypted flag
                // come from the form.
                if (!isPrivilegedUser)
                {
                    _document.Enabled = this._document.Enabled;
                    _document.Approved = this._document.Approved;
                    _document.AllowFriendsREAD = this._document.AllowFriendsREAD;
                    _document.AllowFriendsWRITE = this._document.AllowFriendsWRITE;
                    _document.AllowFriendsDELETE = this._document.AllowFriendsDELETE;
                }
                else if (this.chkAllowFriendsREAD.Checked)
                {
                    // For privileged users, write and delete permissions are kept only when read
                    // is checked; with read unchecked and delete checked, all three are saved as
                    // false.
                    _document.AllowFriendsREAD = this.chkAllowFriendsREAD.Checked;
                    _document.AllowFriendsWRITE = this.chkAllowFriendsWRITE.Checked;
                    _document.AllowFriendsDELETE = this.chkAllowFriendsDELETE.Checked;
                }
                else
                {
                    _document.AllowFriendsREAD = false;
                    _document.AllowFriendsWRITE = false;
                    _document.AllowFriendsDELETE = false;
                }

                _document.AllowRegisteredUsers = false;

                // IMPORTANT Security Rules:
                // Update can only occur if :
                // 1) User is Administrator 
                // or
                // 2) User is in the BrineTecOwners role
                // or
                // 3) AllowFriendsWRITE is set to true and a user in the BrineTecFriends role clicks update

                if (isPrivilegedUser ||
                   (this._document.AllowFriendsWRITE && HttpContext.Current.User.IsInRole("BrineTecFriends")))
                {
                    // Friend write access is judged from the flag stored before this edit, not
                    // from the form.
                    DocumentDetails.Update(_document);
                }
                else
                {
                    Status.Text = "You do not have security permissions to update this document. ";
                    return false;
                }

                return true;
            }

            return false;

        }
        catch (SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                // The database error text is shown in Status and the page does not redirect.
                this.Status.Text = "Update failed. " + ex.Message;
            }
            return false;
        }
    }            
}
