public partial class Friends_aspx
{
    protected global::System.Web.UI.WebControls.GridView Friends;
    protected global::System.Web.UI.WebControls.CreateUserWizard CreateUserWizard1;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
