public partial class Admin_Manage
{

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
