/*
 * Shows a document's stored details read-only and lets the current user delete it when their roles
 * allow. Page_Load reads the documentid parameter, loads the record into _document, decides which
 * controls are enabled and, on the first request only, fills the fields. A click on the delete
 * image runs DeleteDocument. DeleteDocument checks the roles again against the loaded record,
 * deletes by id and sends the user back to the document list. Page_PreInit applies the user's
 * profile theme before the page is built.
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


public partial class DocumentDelete : System.Web.UI.Page
{
    /// <summary>
    /// Parsed from the request in each Page_Load; DeleteDocument deletes by this value, which works
    /// because ASP.NET runs Page_Load before postback click events.
    /// </summary>
    protected int _documentid;
    protected DocumentDetails _document = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (HttpContext.Current.Request.Params["documentid"] != null)
            {
                // A value that is not an integer makes Int32.Parse throw a FormatException, which
                // neither catch below handles.
                _documentid = Int32.Parse(HttpContext.Current.Request.Params["documentid"]);

                _document = new DocumentDetails(_documentid, true);
                if (_document != null)
                {
                    SetUserSecurityContext(_document);
                    // Fields are filled only on the first request; on postbacks the controls keep
                    // their posted or saved values.
                    if (!Page.IsPostBack)
                    {
                        TextBox1.Text = Server.HtmlEncode(_document.FileName);
                        DisplayNameField.Text = Server.HtmlEncode(_document.DisplayName);
                        DescriptionField.Text = Server.HtmlEncode(_document.Description);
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
                // Response.Redirect ends the request by raising ThreadAbortException, which the
                // second catch handles by clearing the status text.
                Response.Redirect("~/Documents/Documents.aspx");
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
    /// The friend-permission checkboxes are disabled for every user, since this page never saves
    /// them. The delete button is enabled for the Administrators and owners roles. A member of the
    /// friends role gets it only when the document allows friends to delete.
    /// </summary>
    private void SetUserSecurityContext(DocumentDetails _document)
    {
        if (HttpContext.Current.User.IsInRole("Administrators") || HttpContext.Current.User.IsInRole("BrineTecOwners"))
        {
            this.chkAllowFriendsREAD.Enabled = false;
            this.chkAllowFriendsWRITE.Enabled = false;
            this.chkAllowFriendsDELETE.Enabled = false;

            this.Delete_Button.Enabled = true;

            return;
        }

        this.chkAllowFriendsREAD.Enabled = false;
        this.chkAllowFriendsWRITE.Enabled = false;
        this.chkAllowFriendsDELETE.Enabled = false;

        if (_document != null)
        {
            if (_document.AllowFriendsDELETE && HttpContext.Current.User.IsInRole("BrineTecFriends"))
            {
                this.Delete_Button.Enabled = true;
            }
            else
            {
                this.Delete_Button.Enabled = false;
            }
        }
    }

    void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated)
            {
                // A theme can only be assigned during PreInit; any failure reading the profile is
                // swallowed and the page keeps its default theme.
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
            // Redirects to the list only after a successful delete; on refusal or SqlException the
            // page stays, with the message in Status, and other exceptions end in the empty catch
            // without a message.
            if (DeleteDocument())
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
    /// Returns true after deleting, and false when the roles do not allow it or the database call
    /// throws a SqlException.
    /// </summary>
    private bool DeleteDocument()
    {
        try
        {
            Status.Text = "";

            // IMPORTANT Security Rules:
            // Delete can only occur if :
            // 1) User is Administrator 
            // or
            // 2) User is in the BrineTecOwners role
            // or
            // 3) AllowFriendsDELETE is set to true and a user in the BrineTecFriends role clicks delete

            if (HttpContext.Current.User.IsInRole("Administrators") ||
               HttpContext.Current.User.IsInRole("BrineTecOwners") ||
               (_document != null && _document.AllowFriendsDELETE && HttpContext.Current.User.IsInRole("BrineTecFriends")))
            {
                // The role check repeats the one in SetUserSecurityContext, so deletion rests on
                // the user's roles at the moment of the click and not only on the button state.
                DocumentDetails.Delete(_documentid);
                return true;
            }
            else
            {
                Status.Text = "You do not have security permissions to delete this document. ";
                return false;
            }

        }
        catch (SqlException ex)
        {
            if (ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                this.Status.Text = "Delete document failed. " + ex.Message;
            }
            return false;
        }
    }

    /// <summary>
    /// Typed access to the profile class generated from the site's profile settings; it hides the
    /// base property so PreferredTheme can be read without a cast.
    /// </summary>
    protected new ProfileCommon Profile
    {
        get
        {
            return (ProfileCommon)this.Context.Profile;
        }
    }

    /// <summary>
    /// Typed access to the application instance built from Global.asax; it hides the base property.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
}
