public partial class ApplicationRequirements
{
    protected global::User_Controls_HTMLContent HTMLContent1;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
