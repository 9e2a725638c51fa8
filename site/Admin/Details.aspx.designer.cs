public partial class Admin_Details_aspx
{
    protected global::System.Web.UI.WebControls.FormView FormView1;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
