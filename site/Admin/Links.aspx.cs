/*
 * Lists links in a paged grid bound to ObjectDataSource1 and caps how many can be added. Page_Load
 * runs in full on every request, postbacks included. It enables or disables the add button from
 * the current link count, stores a count summary in TotalBrineTecLinks for the markup, picks a
 * page size and rebinds the grid. The remaining helpers turn row values into the text and author
 * names shown in the grid.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using BrineTecs;

public partial class Admin_Links : System.Web.UI.Page
{
	/// <summary>
	/// Filled by SetTotalNumberOfLinks during each Page_Load, for the page markup to show.
	/// </summary>
	protected string TotalBrineTecLinks;

    
    //**************************************************************
    //
    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            SetObjectAddButtonState();

            //Get total number of links on file
            SetTotalNumberOfLinks();

            //Show paging for the Links
            ObjectGrid.AllowPaging = true;

            //Pull in default datapagingsize from web.config
            string sdefaultbrinetecpagingsize = InputFiltering.GetSafeHTMLEncodedUserInput(ConfigurationManager.AppSettings["DefaultDataPagingSize"]);
            // Default size used when neither the profile nor the configuration supplies a usable
            // one.
            int brinetecpagingsize = 25;

            //Set the BrineTecs paging to the value retrieved above
            if (Request.IsAuthenticated)
            {
                try
                {
                    // A profile value that fails to parse keeps 25, and a parsed value outside 1
                    // to 100 is reset to 25 both here and in the stored profile.
                    brinetecpagingsize = Int32.Parse(Profile.BrineTecPreferences.DataPagingSize);

                    if (brinetecpagingsize < 1 || brinetecpagingsize > 100)
                    {
                        Profile.BrineTecPreferences.DataPagingSize = "25";
                        brinetecpagingsize = 25;
                    }
                }
                catch
                {
                }
            }
            else
            {
                if (sdefaultbrinetecpagingsize != null && sdefaultbrinetecpagingsize.Trim() != "")
                {
                    // A non-numeric configured value throws to the outer catch, which skips the
                    // page size, data source and binding steps below.
                    brinetecpagingsize = Int32.Parse(sdefaultbrinetecpagingsize);
                }
            }

            //Set the selected paging size
            ObjectGrid.PageSize = brinetecpagingsize;
            
            //Set the data source
            ObjectGrid.DataSourceID = "ObjectDataSource1";

            //Bind the data
            ObjectGrid.DataBind();
        }
        catch (Exception)
        {
        }
    }

    //**********************************************************************
    //
    private void Page_PreInit(object sender, EventArgs e)
    {
        try
        {
            if (Request.IsAuthenticated)
            {
                this.Page.Theme = Profile.PreferredTheme;
            }
        }
        catch (InvalidOperationException) { }
        catch (ConfigurationErrorsException) { }
        catch (NullReferenceException) { }
        catch { }
        finally
        {
        }
    }

    
    //**************************************************************
    //
    protected void ObjectGrid_OnPageIndexChanging(object sender, GridViewPageEventArgs e)
    {
    }
    //**************************************************************
    //
    protected void ObjectGrid_OnPageIndexChanged(object sender, EventArgs e)
    {
    }
    //**************************************************************
    //
    protected void ObjectGrid_OnRowDataBound(Object sender, GridViewRowEventArgs e)
    {
        try
        {
            // If the row being bound contains the current row  
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinksDAL objectDAL = (LinksDAL)e.Row.DataItem;
            }
        }
        catch (System.MemberAccessException ex)
        {
            if (ex.Message == "Help me")
            {
            }
        }
    }

    //**************************************************************
    //
    private void SetObjectAddButtonState()
    {
    	// With 100 or more links the button is disabled and shows a limit tooltip, and with 99 it
    	// stays enabled; both branches set the same image, so only the enabled state and tooltip
    	// differ.
    	int totalnumberoflinks = LinksDAL.TotalNumberOfLinks();
    	
        if (totalnumberoflinks >= 100)
        {
            btnAdd.Enabled = false;
            btnAdd.ImageUrl = "~/Images/weblink_add.png";
            btnAdd.ToolTip = "Your DocDoc limits have been exceeded and no new links can be inserted. See your system administrator for an upgrade";
        }
        else
        {
            btnAdd.Enabled = true;
            btnAdd.ImageUrl = "~/Images/weblink_add.png";
            btnAdd.ToolTip = "Click here to insert a new BrineTec Link";
        }
    }


    //**************************************************************
    //
    protected string GetObjectEnabledState(bool isenabled)
    {
        return isenabled ? " Yes" : " No";
    }

    //**************************************************************
    //
    protected string GetTotalNumberOfLinks()
    {
        int numberofobjects = LinksDAL.TotalNumberOfLinks();
        
        // Only counts above one are plural: 1 gives "1  link in total" and 0 gives "0  links in
        // total".
        string totalobjects = numberofobjects.ToString("####0") + " ";
        totalobjects += (numberofobjects>1) ? " links " : " link ";
        totalobjects += "in total";
        
        return totalobjects;
    }

    //**************************************************************
    //
    private void SetTotalNumberOfLinks()
    {
        // Builds the same text as GetTotalNumberOfLinks but stores it in a field instead of
        // returning it.
        int numberofobjects = LinksDAL.TotalNumberOfLinks();
        
        string totalobjects = numberofobjects.ToString("####0") + " ";
        totalobjects += (numberofobjects>1) ? " links " : " link ";
        totalobjects += "in total";
        
        TotalBrineTecLinks = totalobjects;
    }
    
    
    //**************************************************************
    //
    protected string GetObjectAuthor(string authoruserid)
    {
        // Falls back to the raw author id when no account matches or the account's comment is
        // blank; every result is HTML-encoded because it goes straight into the grid.
        MembershipUser userobject = Membership.GetUser(authoruserid);

        if (userobject != null)
        {
            if (userobject.Comment != null && userobject.Comment.Trim() != string.Empty)
            {
                return Server.HtmlEncode(userobject.Comment);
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


    //**************************************************************
    //
    protected string GetObjectPublicState(bool ispublic)
    {
        return ispublic ? " Yes" : " No";
    }

    //**************************************************************
    //
    protected string GetLinkClickCount(int clickcount)
    {
        // Only exactly one click takes the singular: 1 gives "1 time", while 0 and 2 give "0
        // times" and "2 times".
        return (clickcount==1) ? clickcount.ToString("######0") + " time" : clickcount.ToString("######0") + " times";
    }
}
