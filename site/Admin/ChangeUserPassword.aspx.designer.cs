public partial class Admin_ChangeUserPassword
{
    protected global::System.Web.UI.WebControls.ChangePassword ChangePassword1;
    protected global::System.Web.UI.WebControls.Label Status;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
