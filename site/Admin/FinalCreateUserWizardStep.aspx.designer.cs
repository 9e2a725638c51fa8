public partial class Admin_FinalCreateUserWizardStep
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.TextBox TextBox2;
    protected global::System.Web.UI.WebControls.TextBox FullNameField;
    protected global::System.Web.UI.WebControls.TextBox TextBox3;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox3;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox4;
    protected global::System.Web.UI.WebControls.Label Status;

    protected ProfileCommon Profile
    {
        get { return (ProfileCommon)this.Context.Profile; }
    }
}
