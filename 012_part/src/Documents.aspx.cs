/*
 * Code-behind for the documents admin page; its load handler is empty and does no work.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_Documents : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
