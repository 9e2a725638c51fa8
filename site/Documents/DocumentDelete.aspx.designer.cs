public partial class DocumentDelete
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.TextBox DisplayNameField;
    protected global::System.Web.UI.WebControls.TextBox DescriptionField;
    protected global::System.Web.UI.WebControls.TextBox TextBox3;
    protected global::System.Web.UI.WebControls.TextBox TextBox4;
    protected global::System.Web.UI.WebControls.TextBox TextBox5;
    protected global::System.Web.UI.WebControls.CheckBox chkEnabled;
    protected global::System.Web.UI.WebControls.CheckBox chkEncrypted;
    protected global::System.Web.UI.WebControls.CheckBox chkApproved;
    protected global::System.Web.UI.WebControls.CheckBox chkAllowFriendsREAD;
    protected global::System.Web.UI.WebControls.CheckBox chkAllowFriendsWRITE;
    protected global::System.Web.UI.WebControls.CheckBox chkAllowFriendsDELETE;
    protected global::System.Web.UI.WebControls.ImageButton Delete_Button;
    protected global::System.Web.UI.WebControls.Label Status;
}
