public partial class ChangeUserPassword
{
    protected global::System.Web.UI.WebControls.ChangePassword ChangePassword1;
    protected global::System.Web.UI.WebControls.Label Status;
}
