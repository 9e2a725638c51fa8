public partial class Admin_Links
{
    protected global::System.Web.UI.WebControls.GridView ObjectGrid;
    protected global::System.Web.UI.WebControls.HyperLink btnAdd;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
