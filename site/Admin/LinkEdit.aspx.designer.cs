public partial class Admin_LinkEdit
{
    protected global::System.Web.UI.WebControls.TextBox TitleField;
    protected global::System.Web.UI.WebControls.TextBox URLField;
    protected global::System.Web.UI.WebControls.TextBox DescriptionField;
    protected global::System.Web.UI.WebControls.TextBox CreatedDateField;
    protected global::System.Web.UI.WebControls.TextBox AuthorUserIDField;
    protected global::System.Web.UI.WebControls.CheckBox chkEnabled;
    protected global::System.Web.UI.WebControls.CheckBox chkPublic;
    protected global::System.Web.UI.WebControls.Label Status;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
