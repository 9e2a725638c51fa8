/*
 * Lists stored documents in a paged grid and provides formatting helpers for the grid's markup.
 * Page_Load first stores the total document count text. It then picks a page size: signed-in users
 * get their profile preference, clamped to 1..100, and anonymous users get the config default.
 * Finally it binds the grid to its data source. PreInit applies the user's theme. The remaining
 * methods turn raw column values into display text or image URLs.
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
using System.Web.Profile ; 
using BrineTecs;

public partial class Friends_GetBrineTecFREE : System.Web.UI.Page
{
    /// <summary>
    /// Holds the formatted count text that Page_Load sets for the markup, for example "12
    /// documents in total".
    /// </summary>
    protected string TotalBrineTecDocuments;
    protected int TotalBrineTecBytes;

    #region Event Handlers

    //-----------------------------------------------------------------------------
    // Page LOAD event

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            SetTotalNumberOfDocuments();

            ObjectGrid.AllowPaging = true;
            

            // get the global user paging size
            string DataPagingSize = InputFiltering.GetSafeHTMLEncodedUserInput(ConfigurationManager.AppSettings["DefaultDataPagingSize"]);

            // A page size of 25 is used when no valid preference or setting is found.
            int globaldatapagingsize = 25 ;
            if (Request.IsAuthenticated) 
            {    
                try
                {
                    // For example, a profile value of "250" is outside 1..100, so 25 is written
                    // back to the profile and used. A value such as "abc" makes Parse throw; the
                    // inner catch keeps 25 and leaves the profile unchanged.
                    globaldatapagingsize  = int.Parse(Profile.BrineTecPreferences.DataPagingSize);

                    if ((globaldatapagingsize < 1) || (globaldatapagingsize > 100))
                    {
                        Profile.BrineTecPreferences.DataPagingSize = "25";
                        globaldatapagingsize = 25;
                    }

                }
                catch
                {
                    ; 
                }
            }
            else 
            {
                // For anonymous users, a blank setting keeps 25. A setting that is not a number
                // throws to the outer catch, which skips binding.
                if ((DataPagingSize != null) && (DataPagingSize.Trim() != ""))
                {
                    globaldatapagingsize = int.Parse(DataPagingSize);
                }
            }

         
            // PageSize is set before DataBind, so the first bind already uses the chosen size.
            ObjectGrid.PageSize = globaldatapagingsize ; 
            ObjectGrid.DataSourceID = "DocumentsDataSource";
            ObjectGrid.DataBind();
           
        }
        catch (Exception e2)
        {
            // Any failure in loading is swallowed, and the grid stays unbound with no message.
            e2.Message.ToString();

        }
    }

    //-----------------------------------------------------------------------------
    // Page PreInit event

    private void Page_PreInit(object sender, EventArgs e)
    {

        
        try
        {
            if (Request.IsAuthenticated)
            {
                Page.Theme = Profile.PreferredTheme;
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
            ;
        }
    }

    //-----------------------------------------------------------------------------
    // Document Gridview PageIndexChanging event

    protected void ObjectGrid_OnPageIndexChanging(object sender, GridViewPageEventArgs e)
    {
  
    }

    //-----------------------------------------------------------------------------
    // Document Gridview PageIndexChanged event

    protected void ObjectGrid_OnPageIndexChanged(object sender, EventArgs e)
    {
       
    }

    //-----------------------------------------------------------------------------
    // Document Gridview Http Databinding Event 

    protected void ObjectGrid_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Only data rows carry a DataItem. The cast to DocumentDetails assumes the data source
            // returns that type, and only MemberAccessException is caught here.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                //==================================
                // In this example we aren't doing anything but, by having this code
                // in place you could do a bunch of cool bells and whistles.
                DocumentDetails theItem = (DocumentDetails)e.Row.DataItem;
                
                //==================================

            }

        }
        catch (System.MemberAccessException memberAccError)
        {
            if (memberAccError.Message == "Help me")
            {
               
            }
        }

    }

    #endregion

    #region Public Properties


    //-----------------------------------------------------------------------------
    // Returns a URL pointing to the correct image representing the document.

    protected string GetDocumentStateImage(int documentid, string documenttype, bool isenabled, bool isencrypted, bool isapproved)
    {

        // The icon depends only on isencrypted. The other arguments do not change the result.
        if (isencrypted)
        {
            return "../Images/document_encrypted.png";
        }
        else
        {
            return "../Images/document_notencrypted.png";
        }

    }

    //-----------------------------------------------------------------------------
    // Returns a URL pointing to the correct image for specified document content type
    protected string GetDocumentContentTypeImage(string documenttype)
    {
        // The image URL for each content type comes entirely from DocumentContentTypes.
        string imageUrl = DocumentContentTypes.GetImage(documenttype);
        
        return imageUrl;
    }


    //-----------------------------------------------------------------------------
    // Returns the state of the document.

    protected string GetDocumentEnabledState(bool isenabled)
    {
        // The leading space is part of the returned text.
        if (isenabled)
        {
            return " Yes";
        }
        else
        {
            return " No";
        }
    }


    //-----------------------------------------------------------------------------
    // Returns document count.

    protected string GetTotalNumberOfDocuments()
    {

        // Plural is used only above 1. For example, 3 gives "3  documents in total" and 1 gives "1
        // document in total". The "####0" format prints 0 as "0".
        int count = DocumentDetails.TotalNumberOfDocuments();
        string tmpString = count.ToString("####0") + " ";

        if (count > 1)
        {
            tmpString = tmpString + " documents ";

        }
        else
        {
            tmpString = tmpString + "document ";
        }

        tmpString = tmpString + "in total";

        return tmpString;
    }


    //-----------------------------------------------------------------------------
    // Returns document storage size.

    protected string GetTotalNumberOfBytes()
    {

        // For example, 1234567 gives "1,234,567  bytes in total", with group separators from the
        // current culture.
        int count = DocumentDetails.GetBrineTecStorageBytes();
        string tmpString = count.ToString("###,###,##0") + " ";

        if (count > 1)
        {
            tmpString = tmpString + " bytes ";
        }
        else
        {
            tmpString = tmpString + " byte ";
        }

        tmpString = tmpString + "in total";

        return tmpString;
    }

    /// <summary>
    /// Builds the same text as GetTotalNumberOfDocuments, but stores it in the field for the markup
    /// instead of returning it.
    /// </summary>
    private void SetTotalNumberOfDocuments()
    {
        int count= DocumentDetails.TotalNumberOfDocuments() ;
        string tmpString = count.ToString("####0") + " ";

        if (count > 1)
        {
            tmpString = tmpString + " documents ";

        }
        else
        {
            tmpString = tmpString + "document ";
        }

        tmpString = tmpString + "in total";

        TotalBrineTecDocuments = tmpString;

    }


    //-----------------------------------------------------------------------------
    // Returns document size string.

    protected string GetDocumentSize(int contentsize)
    {
        // Only exactly 1 uses the singular, so 0 becomes "0 bytes".
        if (contentsize == 1)
        {
            return contentsize.ToString("###,###,##0") + " byte";
        }
        else
        {
            return contentsize.ToString("###,###,##0") + " bytes";
        }
    }


    //-----------------------------------------------------------------------------
    // Returns document author string.

    protected string GetDocumentAuthor(string authoruserid)
    {
        
        // Shows the author's membership Comment when it is non-blank. Otherwise, or when no user
        // matches, it shows the raw id. Both are HTML-encoded.
        MembershipUser theUser = Membership.GetUser(authoruserid);
        if (theUser != null)
        {
            if ((theUser.Comment != null) && (theUser.Comment.Trim() != string.Empty))
            {
                return Server.HtmlEncode(theUser.Comment);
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

    //-----------------------------------------------------------------------------
    // Returns document approved state string.

    protected string GetDocumentApprovedState(bool isapproved)
    {
        // The leading space is part of the returned text.
        if (isapproved)
        {
            return " Yes";
        }
        else
        {
            return " No";
        }

    }




    #endregion

}
