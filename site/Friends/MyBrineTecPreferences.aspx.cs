/*
 * Lets a member choose a theme and a grid page size, and lets members in the Administrators or
 * BrineTecOwners roles edit the site-wide image watermark. Page_Load shows the watermark panel
 * only to those roles. On first load it fills the theme list from the App_Themes folders,
 * preselects the stored values and writes defaults into the profile where they are blank.
 * BtnUpdate_Click saves the theme and paging size and, when the role check and the panel both
 * allow it, writes the watermark through Watermark.Update before redirecting to the member home
 * page. btnApplyTheme_Click saves only the theme.
 */
using System;
using System.Web;
using System.Configuration;
using System.Collections.Specialized;
using System.IO;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BrineTecs;

public partial class MyBrineTecPreferences : System.Web.UI.Page {

    protected void Page_Load(object sender, EventArgs e) {
        Watermark MyWatermark;
        // The watermark is read before the try block, so an exception from reading it is not
        // caught by this method.
        MyWatermark = GetDefaultWatermark();
        try {
            this.Status.Text = "";
            string rps;
            rps = InputFiltering.GetSafeHTMLEncodedUserInput(ConfigurationManager.AppSettings["DefaultDataPagingSize"]);
            if ((rps == null) || (rps.Trim() == "")) {
                // Falls back to 5 rows when the setting is missing or blank.
                rps = "5";
            }
            if (Request.IsAuthenticated == true) {
                // Panel visibility is worked out again on every request, postbacks included, and
                // BtnUpdate_Click checks it before saving the watermark.
                if ((HttpContext.Current.User.IsInRole("Administrators") == true) || (HttpContext.Current.User.IsInRole("BrineTecOwners") == true)) {
                    this.WatermarkPanel.Visible = true;
                } else {
                    this.WatermarkPanel.Visible = false;
                }
            } else {
                this.WatermarkPanel.Visible = false;
            }

            // Process first-time events
            if (!this.IsPostBack) {
                // Defaults and preselection happen only on first load so that a postback keeps
                // what the user picked.
                if (Request.IsAuthenticated == true) {
                    // Blank profile values are written back with defaults, so after the first
                    // visit the profile holds a theme and a paging size.
                    if (Profile.PreferredTheme.Trim() == "") {
                        Profile.PreferredTheme = "FreshCutLawn";  // Default theme
                    }
                    this.ThemeList.DataSource = GetAvailableThemes();
                    this.ThemeList.DataBind();
                    // Setting SelectedValue to a name that is not in the list throws, and the
                    // empty catch then skips the remaining setup.
                    this.ThemeList.SelectedValue = Profile.PreferredTheme;
                    if (Profile.BrineTecPreferences.DataPagingSize.Trim() == "") {
                        Profile.BrineTecPreferences.DataPagingSize = rps;  // Default to 5 rows per page
                    }
                    // Only a stored size that is among the options can be selected.
                    if (this.optPreferredPagingSize.Items.FindByValue(Profile.BrineTecPreferences.DataPagingSize) != null) {
                        // Only a stored paging size that matches one of the options is
                        // preselected.
                        this.optPreferredPagingSize.SelectedValue = Profile.BrineTecPreferences.DataPagingSize;
                    }

                    // Do not update this watermark for users who do not have Administrator access.
                    // Retrieve the existing watermark and display it if needed.
                    if (WatermarkPanel.Visible == true) {
                        // The fields are filled from the current watermark only for users who can
                        // see the panel.
                        WatermarkCopyright.Text = MyWatermark.CopyRightMsg;
                        WatermarkText1.Text = MyWatermark.WatermarkText1;
                        WatermarkText2.Text = MyWatermark.WatermarkText2;
                        WatermarkText3.Text = MyWatermark.WatermarkText3;
                        WatermarkText4.Text = MyWatermark.WatermarkText4;
                    }
                } else {
                    // Anonymous visitors only get the configured default preselected.
                    this.optPreferredPagingSize.SelectedValue = rps;  // Default to 5 rows per page

                }
            }
        } catch {
        }
    }

    private void Page_PreInit(Object sender, EventArgs e) {
        try {
            if (Request.IsAuthenticated) {
                this.Page.Theme = Profile.PreferredTheme;
            }
        } catch (InvalidOperationException ex) {
            // Profile errors raised in PreInit are shown in the Status label.
            Status.Text = ex.Message;
        } catch (ConfigurationErrorsException ex) {
            Status.Text = ex.Message;
        } catch (NullReferenceException) {
            // Do nothing, Profile.PreferredTheme is empty because it's anonymous
        } catch {
            /* Do nothing -- Just allow the system to use the default theme */
        }
    }

    protected StringCollection GetAvailableThemes() {
        StringCollection ReturnSC;
        // Each subfolder of App_Themes under the physical application root becomes one theme name
        // in the list.
        string fullPath = Request.PhysicalApplicationPath + "App_Themes";
        DirectoryInfo d = new DirectoryInfo(fullPath);
        ReturnSC = new StringCollection();
        foreach (DirectoryInfo di in d.GetDirectories()) {
            ReturnSC.Add(di.Name);
        }
        return (ReturnSC);
    }

    protected void btnApplyTheme_Click(object sender, EventArgs e) {
        string NewTheme;
        this.Status.Text = "";
        try {
            NewTheme = this.ThemeList.SelectedValue;
            if ((NewTheme != null) && (NewTheme.Trim() != "")) {
                Profile.PreferredTheme = this.ThemeList.SelectedValue;
            } else {
                Profile.PreferredTheme = "FreshCutLawn"; // Default theme
            }
            // The redirect ends the response with ThreadAbortException, which the next catch
            // handles so it is not reported as a failure.
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Friends/MyBrineTec.aspx");
        } catch (System.Threading.ThreadAbortException) {
            this.Status.Text = "";  // do nothing
        } catch (Exception er) {
            this.Status.Text = "Unable to save your user preferences at this time... " + er.Message;
        }
    }

    protected void BtnUpdate_Click(Object sender, System.Web.UI.ImageClickEventArgs e) {
        Watermark MyWatermark;
        MyWatermark = GetDefaultWatermark();
        this.Status.Text = "";
        try {
            string NewTheme;
            NewTheme = this.ThemeList.SelectedValue;
            if ((NewTheme != null) && (NewTheme.Trim() != "")) {
                Profile.PreferredTheme = this.ThemeList.SelectedValue;
            } else {
                Profile.PreferredTheme = "FreshCutLawn";  // Default theme
            }
            // The paging size is stored as the selected string; the document grid page checks it
            // against 1–100 when it reads it.
            Profile.BrineTecPreferences.DataPagingSize = this.optPreferredPagingSize.SelectedValue;

            if (Request.IsAuthenticated == true) {
                // Update the site-wide watermark only if this is an administrator
                if ((HttpContext.Current.User.IsInRole("Administrators") == true) || (HttpContext.Current.User.IsInRole("BrineTecOwners") == true)) {
                    // Both the role and the panel's visibility are required, and each text is
                    // passed through InputFiltering before it is stored.
                    if (WatermarkPanel.Visible == true) {
                        MyWatermark.CopyRightMsg = InputFiltering.GetSafeHTMLEncodedUserInput(WatermarkCopyright.Text);
                        MyWatermark.WatermarkText1 = InputFiltering.GetSafeHTMLEncodedUserInput(WatermarkText1.Text);
                        MyWatermark.WatermarkText2 = InputFiltering.GetSafeHTMLEncodedUserInput(WatermarkText2.Text);
                        MyWatermark.WatermarkText3 = InputFiltering.GetSafeHTMLEncodedUserInput(WatermarkText3.Text);
                        MyWatermark.WatermarkText4 = InputFiltering.GetSafeHTMLEncodedUserInput(WatermarkText4.Text);
                        /* Update the watermark configuration for the entire BrineTec portal */
                        this.UpdateWatermarkConfiguration(MyWatermark);
                    }
                }
            }
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Friends/MyBrineTec.aspx");
        } catch (System.Threading.ThreadAbortException) {
            this.Status.Text = "";  // do nothing
        } catch (Exception er) {
            this.Status.Text = "Unable to save your user preferences at this time... " + er.Message;
        }
    }

    /// <summary>
    /// Updates the Web.Config Watermark configuration information.
    /// </summary>
    private void UpdateWatermarkConfiguration(Watermark ImageWatermark) {
        if (ImageWatermark != null) {
            // A null watermark is ignored; otherwise Watermark.Update applies it to the whole
            // portal.
            Watermark.Update(ImageWatermark);
        }
    }

    protected void BtnCancel_Click(Object sender, System.Web.UI.ImageClickEventArgs e) {
        try {
            // Every exception is swallowed here, including the one the redirect raises.
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/Friends/MyBrineTec.aspx");
        } catch {
        }
    }

    /// <summary>
    /// Gets the BrineTec Watermark configuration information.
    /// </summary>
    private Watermark GetDefaultWatermark() {
        Watermark WM;
        // The watermark settings currently in use are read through Watermark.DefaultWatermark.
        WM = Watermark.DefaultWatermark();
        return (WM);
    }


    protected new ProfileCommon Profile {
        get {
            return ((ProfileCommon)(this.Context.Profile));
        }
    }
    protected new ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

}
