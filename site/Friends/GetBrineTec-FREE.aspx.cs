/*
 * Shows a paged grid of documents along with totals. Page_Load builds the document count text,
 * picks a page size and binds ObjectGrid to the DocumentsDataSource control. Signed-in users take
 * the size from their profile, reset to 25 when it falls outside 1–100. Anonymous users take the
 * DefaultDataPagingSize app setting, or 25 when it is blank. The other protected helpers format
 * values for the grid's columns: state icons, yes/no text, sizes, author names and totals.
 */
using System;
using System.Web;
using System.Configuration;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using BrineTecs;

public partial class Friends_GetBrineTecFREE : System.Web.UI.Page {
    /// <summary>
    /// Count text written by SetTotalNumberOfDocuments on each load.
    /// </summary>
    protected string TotalBrineTecDocuments;
    protected int TotalBrineTecBytes;

    protected new ProfileCommon Profile {
        get {
            return ((ProfileCommon)(this.Context.Profile));
        }
    }
    protected new ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        try {
            SetTotalNumberOfDocuments();
            ObjectGrid.AllowPaging = true;
            string dps;
            int DefaultPagingSize;
            // The setting is passed through InputFiltering and is used only for anonymous
            // requests.
            dps = InputFiltering.GetSafeHTMLEncodedUserInput(ConfigurationManager.AppSettings["DefaultDataPagingSize"]);
            DefaultPagingSize = 25;
            if (Request.IsAuthenticated == true) {
                try {
                    // A non-numeric profile value throws and is swallowed, which leaves 25.
                    // Example: a stored "250" parses, fails the 1–100 check, and is rewritten to
                    // "25" in the profile.
                    DefaultPagingSize = int.Parse(Profile.BrineTecPreferences.DataPagingSize);
                    if ((DefaultPagingSize < 1) || (DefaultPagingSize > 100)) {
                        Profile.BrineTecPreferences.DataPagingSize = "25";
                        DefaultPagingSize = 25;
                    }
                } catch {
                    // do nothing
                }
            } else {
                if ((dps != null) && (dps.Trim() != "")) {
                    // A non-numeric setting throws here, and the outer catch then skips the
                    // binding below.
                    DefaultPagingSize = int.Parse(dps);
                }
            }
            ObjectGrid.PageSize = DefaultPagingSize;
            ObjectGrid.DataSourceID = "DocumentsDataSource";
            // Binding comes after PageSize is set so that the first page already uses the chosen
            // size.
            ObjectGrid.DataBind();
        } catch (Exception) {
        }
    }

    private void Page_PreInit(Object sender, EventArgs e) {
        try {
            if (Request.IsAuthenticated) {
                this.Page.Theme = Profile.PreferredTheme;
            }
        } catch (InvalidOperationException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch (ConfigurationErrorsException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch (NullReferenceException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch {
            /* Do nothing -- Just allow the system to use the default theme */
        }
    }

    protected void ObjectGrid_OnPageIndexChanging(Object sender, GridViewPageEventArgs e) {
    }

    protected void ObjectGrid_OnPageIndexChanged(object sender, System.EventArgs e) {
    }

    protected void ObjectGrid_OnRowDataBound(object sender, GridViewRowEventArgs e) {
        try {
            if (e.Row.RowType == DataControlRowType.DataRow) {
                DocumentDetails BrineTecItem;
                BrineTecItem = (DocumentDetails)e.Row.DataItem;
            }
        } catch (System.MemberAccessException) {
        }
    }

    protected string GetDocumentStateImage(int documentid, string documenttype, bool isenabled, bool isencrypted, bool isapproved) {
        // Only the encrypted flag chooses the icon; the other arguments are not read.
        if (isencrypted) {
            return "../Images/document_encrypted.png";
        } else {
            return "../Images/document_notencrypted.png";
        }
    }

    protected string GetDocumentContentTypeImage(string documenttype) {
        string FileImage;
        // The icon path for a content type comes from DocumentContentTypes.
        FileImage = DocumentContentTypes.GetImage(documenttype);
        return (FileImage);
    }

    protected string GetDocumentEnabledState(bool isenabled) {
        if (isenabled == true) {
            return (" Yes");
        } else {
            return (" No");
        }
    }

    protected string GetTotalNumberOfDocuments() {
        int i;
        string ReturnStr;

        i = DocumentDetails.TotalNumberOfDocuments();
        ReturnStr = i.ToString("####0") + " ";

        // Counts of 0 and 1 both take the singular, e.g. "1 document in total"; a count of 5 gives
        // "5  documents in total".
        ReturnStr = ReturnStr + (i > 1 ? " documents " : "document ");

        ReturnStr = ReturnStr + "in total";
        return ReturnStr;
    }

    protected string GetTotalNumberOfBytes() {
        int i;
        string ReturnStr;
        i = DocumentDetails.GetBrineTecStorageBytes();
        // The format adds group separators, e.g. 1234567 gives "1,234,567" with the current
        // culture's separator.
        ReturnStr = i.ToString("###,###,##0") + " ";
        ReturnStr = ReturnStr + (i > 1 ? " bytes " : " byte ");
        ReturnStr = ReturnStr + "in total";
        return ReturnStr;
    }

    private void SetTotalNumberOfDocuments() {
        int i;
        string ReturnStr;
        i = DocumentDetails.TotalNumberOfDocuments();
        ReturnStr = i.ToString("####0") + " ";
        ReturnStr = ReturnStr + (i > 1 ? " documents " : "document ");
        ReturnStr = ReturnStr + "in total";
        // Builds the same text as GetTotalNumberOfDocuments but stores it in the field instead of
        // returning it.
        TotalBrineTecDocuments = ReturnStr;
    }

    protected string GetDocumentSize(int contentsize) {
        // Only exactly 1 is singular, so 0 reads "0 bytes".
        if (contentsize == 1) {
            return (contentsize.ToString("###,###,##0") + " byte");
        } else {
            return (contentsize.ToString("###,###,##0") + " bytes");
        }
    }

    protected string GetDocumentAuthor(string authoruserid) {
        MembershipUser AuthorUser;

        // The author is looked up by user name. The Comment field, which holds the full name, is
        // shown when it is not blank, and the raw id is shown otherwise; both are HTML-encoded
        // because they go into the grid.
        AuthorUser = Membership.GetUser(authoruserid);
        if (AuthorUser != null) {
            if ((AuthorUser.Comment != null) && (AuthorUser.Comment.Trim() != string.Empty)) {
                return (Server.HtmlEncode(AuthorUser.Comment));
            } else {
                return (Server.HtmlEncode(authoruserid));
            }
        } else {
            return (Server.HtmlEncode(authoruserid));
        }

    }

    protected string GetDocumentApprovedState(bool isapproved) {
        if (isapproved == true) {
            return (" Yes");
        } else {
            return (" No");
        }
    }

}  // End partial class
