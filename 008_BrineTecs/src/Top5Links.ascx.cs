/*
 * Binds a grid of links from one of two object data sources, chosen by whether the current request
 * is authenticated. Binding happens on every page load, postbacks included, and again whenever a
 * host calls Refresh.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Data.SqlClient;

public class User_Controls_Top5Links :
    System.Web.UI.UserControl {
    protected System.Web.UI.WebControls.GridView Top5GridView;
    protected System.Web.UI.WebControls.Panel Top5LinksPanel;
    protected System.Web.UI.WebControls.ObjectDataSource ObjectDataSource1;
    protected System.Web.UI.WebControls.ObjectDataSource ObjectDataSource2;

    protected ProfileCommon Profile {
        get {
            return (ProfileCommon)Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance {
        get {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    public void Refresh() {
        LoadData();
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        LoadData();
    }
    private void LoadData() {
        if (Request.IsAuthenticated) {
            // Signed-in users get ObjectDataSource1 and anonymous visitors get ObjectDataSource2;
            // the ID must match a data source control declared on this control.
            this.Top5GridView.DataSourceID = "ObjectDataSource1";
        } else {
            this.Top5GridView.DataSourceID = "ObjectDataSource2";
        }
        this.Top5GridView.DataBind();
    }
}
