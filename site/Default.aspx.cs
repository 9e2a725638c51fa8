/*
 * Page that does nothing on load and, when its button is clicked, sends the browser to the
 * concepts page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Default_aspx : System.Web.UI.Page
{

    private void Page_Load(object sender, System.EventArgs e)
    {

    }
    protected void btnShowConcepts_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Passing true ends the response by raising ThreadAbortException, which the empty
            // catch absorbs.
            Response.Redirect("~/BrineTecConceptsNoDB.aspx", true);
        }
        catch
        {
        }
    }
}
