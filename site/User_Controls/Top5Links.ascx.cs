/*
 * Binds Top5GridView to one of two data sources on the page, chosen by whether the request is
 * authenticated. Page_Load and Refresh both rebind, so a Refresh after sign-in picks the other
 * source.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class User_Controls_Top5Links : System.Web.UI.UserControl
{
    public void Refresh()
    {
        LoadData();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LoadData();
    }

    private void LoadData()
    {
        if (Request.IsAuthenticated)
        {
            Top5GridView.DataSourceID = "ObjectDataSource1";
        }
        else
        {
            Top5GridView.DataSourceID = "ObjectDataSource2";
        }
        Top5GridView.DataBind();

    }





}
