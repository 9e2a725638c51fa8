public partial class Friends_GetBrineTecFREE
{
    protected global::System.Web.UI.WebControls.GridView ObjectGrid;
}
