/*
 * Points the page's ChangePassword control at the member named by the username request value on
 * every request, postbacks included, so the password change targets that member. The status label
 * is cleared on each load, and cancel returns to the member list.
 */
using System;
using System.Configuration.Provider;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

public partial class Admin_ChangeUserPassword : System.Web.UI.Page
{

    protected string _Username = "";
    protected MembershipUser _friend;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (System.Web.HttpContext.Current.Request.Params["username"] != null && System.Web.HttpContext.Current.Request.Params["username"].ToLower().Trim() != "none")
        {
            _Username = System.Web.HttpContext.Current.Request.Params["username"];
            ChangePassword1.UserName = _Username;
            _friend = Membership.GetUser(_Username);
        }
        Status.Text = "";
    }
    protected void btnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Admin/Friends.aspx");
    }
}
