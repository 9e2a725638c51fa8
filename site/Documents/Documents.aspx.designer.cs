public partial class Documents
{
    protected global::System.Web.UI.WebControls.GridView ObjectGrid;
    protected global::System.Web.UI.WebControls.ImageButton btnAdd;
}
