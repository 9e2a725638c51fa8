/*
 * Lists documents in a paged, sortable grid bound to the DocumentsDataSource control and offers
 * helpers that turn document values into display text, images and flags. Page_Load updates the add
 * button for the document limit and the total count on every request. It sets up paging only on
 * the first request and then binds the grid. AllowFriendsToEdit and AllowFriendsToDelete decide,
 * from the user's roles and a document's flags, whether edit and delete apply.
 */
using System;
using System.Data;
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

public partial class Documents : System.Web.UI.Page
{
    /// <summary>
    /// Kept in view state so it survives postbacks; it is set to false on the first request, and
    /// reading it before any value is stored throws because null cannot be unboxed to bool.
    /// </summary>
    public bool FilterON { get { return (bool)ViewState["FilterON"]; } set { ViewState["FilterON"] = value; } }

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

    /// <summary>
    /// Text such as "1 document in total", filled by SetTotalNumberOfDocuments on each load.
    /// </summary>
    protected string TotalBrineTecDocuments;
    protected int TotalBrineTecBytes;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Runs on every request, including postbacks, so the button state and count reflect
            // current totals.
            SetDocumentAddButtonState();

            SetTotalNumberOfDocuments();

            if (!Page.IsPostBack)
            {
                FilterON = false;
                this.InitializeDisplayGrid();
            }

            // Binding on every request reloads the grid from its data source; exceptions anywhere
            // in Page_Load are swallowed and no error message is shown.
            ObjectGrid.DataBind();
        }
        catch (Exception)
        {
        }

        return;
    }

    private void InitializeDisplayGrid()
    {
        try
        {
            ObjectGrid.AllowPaging = true;

            //
            // Set the paging size
            String DefaultPagingSize =
                InputFiltering.GetSafeHTMLEncodedUserInput(ConfigurationManager.AppSettings["DefaultDataPagingSize"]);

            // 25 is used when no valid preference or setting is found.
            int PagingSize = 25;
            if (Request.IsAuthenticated)
            {
                try
                {
                    // A signed-in user's profile preference wins; a value that does not parse
                    // leaves 25.
                    PagingSize = int.Parse(Profile.BrineTecPreferences.DataPagingSize);

                    // Out-of-range sizes are also reset in the profile: "250" or "0" gives 25 and
                    // stores "25".
                    if ((PagingSize < 1) || (PagingSize > 100))
                    {                    
                        Profile.BrineTecPreferences.DataPagingSize = "25";
                        PagingSize = 25;
                    }
                }
                catch
                {
                }
            }
            else if (DefaultPagingSize != null)
            {
                if (DefaultPagingSize.Trim() != "")
                {
                    // Anonymous users get the configured default; a non-numeric value throws into
                    // the outer catch, which skips the page size, data source and sorting settings
                    // below.
                    PagingSize = int.Parse(DefaultPagingSize);
                }
            }

            ObjectGrid.PageSize = PagingSize;

            this.ObjectGrid.DataSourceID = "DocumentsDataSource";

            ObjectGrid.AllowSorting = true;
        }
        catch
        {
        }
    }

    void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated)
            {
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

    protected void btnAddDocument_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // TrimEnd avoids a double slash: an application path of "/" gives
            // "/Documents/DocumentAdd.aspx", and "/app" gives "/app/Documents/DocumentAdd.aspx".
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Documents/DocumentAdd.aspx", true);
        }
        catch (Exception eResp)
        {
            // The abort raised by the redirect is matched by type name, and ClearError clears the
            // context's recorded error; other exceptions are ignored.
            if (eResp.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                HttpContext.Current.ClearError();
            }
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
            // Only data rows carry a document as DataItem; header, footer and pager rows are
            // skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DocumentDetails documentdetails = (DocumentDetails)e.Row.DataItem;
            }
        }
        catch (System.MemberAccessException ex)
        {
            if (ex.Message == "Help me")
            {

            }
        }
    }

    protected string GetDocumentStateImage(
        int documentid,
        string documenttype,
        bool isenabled,
        bool isencrypted,
        bool isapproved
        )
    {
       // The icon path is relative to this page's folder and is chosen by the encrypted flag.
       if (isencrypted)
            return "../Images/document_encrypted.png";
        else
            return "../Images/document_notencrypted.png";
    }

    protected string GetDocumentContentTypeImage(string documenttype)
    {
        string DocimentImage = DocumentContentTypes.GetImage(documenttype);
        return DocimentImage;
    }

    protected string GetDocumentEnabledState(bool isenabled)
    {
        if (isenabled)
            return " Yes";
        else
            return " No";
    }

    protected string GetTotalNumberOfDocuments()
    {
        int totalcount = DocumentDetails.TotalNumberOfDocuments();
        // Format "####0" prints 0 as "0"; 0 gives "0 document in total", and 3 gives "3  documents
        // in total" with two spaces, since the plural text starts with a space.
        string sTotalCount = totalcount.ToString("####0") + " ";
        sTotalCount += totalcount > 1 ? " documents " : "document ";
        sTotalCount += "in total";
        return sTotalCount;
    }

    protected string GetTotalNumberOfBytes()
    {
        int _brinetecstoragebytes = DocumentDetails.GetBrineTecStorageBytes();

        // With grouping, 1234567 gives "1,234,567  bytes in total"; the separator follows the
        // current culture, and only a count above 1 uses the plural.
        string _brinetecstoragebytesstring = _brinetecstoragebytes.ToString("###,###,##0") + " ";
        _brinetecstoragebytesstring += _brinetecstoragebytes > 1 ? " bytes " : " byte ";
        _brinetecstoragebytesstring += "in total";
        return _brinetecstoragebytesstring;

    }

    /// <summary>
    /// Builds the same text as GetTotalNumberOfDocuments and stores it in TotalBrineTecDocuments
    /// for the page to show.
    /// </summary>
    private void SetTotalNumberOfDocuments()
    {
        int totalcount = DocumentDetails.TotalNumberOfDocuments();
        string sTotalCount = totalcount.ToString("####0") + " ";
        sTotalCount += totalcount > 1 ? " documents " : "document ";
        sTotalCount += "in total";
        TotalBrineTecDocuments = sTotalCount;
    }

    private void SetDocumentAddButtonState()
    {
        int _TotalNumberDocuments = DocumentDetails.TotalNumberOfDocuments();
        
        // When the limits are exceeded, the add button is disabled and shows the disabled image
        // and an explanatory tooltip; otherwise it is re-enabled with the normal image.
        if (DocumentManager.DetermineIfDocumentLimitsExceeded() == true)
        {                
            btnAdd.Enabled = false;
            btnAdd.ImageUrl = "~/Images/document_add_disabled.png";
            btnAdd.ToolTip = "Your DocDoc limits have been exceeded and no new documents can be inserted. See your system administrator for an upgrade";
        }
        else
        {
            btnAdd.Enabled = true;
            btnAdd.ImageUrl = "~/Images/document_add.png";
            btnAdd.ToolTip = "Click here to insert a new BrineTec Document";
        }
    }

    protected string GetDocumentSize(int contentsize)
    {
        // Only exactly 1 is singular, so 0 gives "0 bytes".
        if (contentsize == 1)
        {
            return contentsize.ToString("###,###,##0") + " byte";
        }
        else
        {
            return contentsize.ToString("###,###,##0") + " bytes";
        }
    }

    /// <summary>
    /// Looks the id up as a membership user name and shows the user's non-blank Comment as the
    /// author; an unknown user or a blank Comment shows the id itself. Every result is
    /// HTML-encoded.
    /// </summary>
    protected string GetDocumentAuthor(string authoruserid)
    {
        MembershipUser user = Membership.GetUser(authoruserid);
        if (user != null)
        {
            if ((user.Comment != null) && (user.Comment.Trim() != String.Empty))
            {
                return Server.HtmlEncode(user.Comment);
            }
            else
            {
                return Server.HtmlEncode(authoruserid);
            }
        }

        return Server.HtmlEncode(authoruserid);
             
    }

    protected string GetDocumentApprovedState(bool isapproved)
    {
        if(isapproved)
            return " Yes";
        else
            return " No";
    }

    protected bool AllowFriendsToEdit(bool AllowFriendsWRITE)
    {
        // Administrators and owners may always edit; for everyone else the result is the
        // document's stored write flag.
        if (HttpContext.Current.User.IsInRole("Administrators") ||
           HttpContext.Current.User.IsInRole("BrineTecOwners"))
        {
            return true;
        }

        // Allow Friends to update this document
        if (AllowFriendsWRITE)
            return true;

        return false;
    }

    protected bool AllowFriendsToDelete(bool AllowFriendsDELETE)
    {
        // Same rule as AllowFriendsToEdit, using the stored delete flag.
        if (HttpContext.Current.User.IsInRole("Administrators") ||
           HttpContext.Current.User.IsInRole("BrineTecOwners"))
        {
            return true;
        }

        // Allow Friends to delete this document
        if (AllowFriendsDELETE)
            return true;

        return false;
    }

    protected void SearchNowButton_Click(object sender, ImageClickEventArgs e)
    {
    }

}
