/*
 * On first load, opens the form view at the page given by the Page query value; Convert.ToInt32
 * turns a missing value into 0, so the first page shows, and negative values are skipped.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_Details_aspx : System.Web.UI.Page
{
    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // If we have a value for the PageIndex, then display that page; otherwise default to the first page
            int pageIndex;
            int.TryParse(Request.QueryString["Page"], out pageIndex);
            if (pageIndex >= 0)
                FormView1.PageIndex = pageIndex;
        }
    }
}
