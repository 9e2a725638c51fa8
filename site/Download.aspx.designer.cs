public partial class Download_aspx
{
    protected global::System.Web.UI.WebControls.FormView FormView1;
}
