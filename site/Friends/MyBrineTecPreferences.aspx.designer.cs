public partial class MyBrineTecPreferences
{
    protected global::System.Web.UI.WebControls.DropDownList ThemeList;
    protected global::System.Web.UI.WebControls.RadioButtonList optPreferredPagingSize;
    protected global::System.Web.UI.WebControls.Label Status;
    protected global::System.Web.UI.WebControls.Panel WatermarkPanel;
    protected global::System.Web.UI.WebControls.TextBox WatermarkCopyright;
    protected global::System.Web.UI.WebControls.TextBox WatermarkText1;
    protected global::System.Web.UI.WebControls.TextBox WatermarkText2;
    protected global::System.Web.UI.WebControls.TextBox WatermarkText3;
    protected global::System.Web.UI.WebControls.TextBox WatermarkText4;
}
