/*
 * Loads one portal's configuration from SQL Server through stored procedures, with the connection
 * string taken from the appSettings key "connectionString". The constructor runs GetPortalSettings
 * once and walks its result sets in fixed order: portal row, active tab, desktop tabs, module
 * rows, policy rows, filling the public fields as it goes. The static methods each open their own
 * connection for one lookup. Those returning SqlDataReader open it with CloseConnection, so the
 * caller owns the reader and closing it releases the connection.
 */
using System;
using System.Web;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Configuration;
using Humanity.Utilities;
using BRIRERA.ExceptionManagement;

namespace PriveRia
{
	/// <summary>
	/// Exposes the settings for one portal
	/// </summary>
	public class PortalSettings
	{
		/// <summary>PortalId</summary>
		public String PortalId;
		/// <summary>TabIndex</summary>
		public int TabIndex;
		/// <summary>PortalName</summary>
		public string PortalName;
		/// <summary>PortalBannerURL</summary>
		public string PortalBannerURL;
		/// <summary>TitleHTML</summary>
		public string TitleHTML;
		/// <summary>MenuInModule</summary>
		public bool MenuInModule;
		/// <summary>LocalizeContent</summary>
		public bool LocalizeContent;
		/// <summary>CurrentUICulture</summary>
		public string CurrentUICulture;
		/// <summary>UseSystemIV</summary>
		public bool UseSystemIV;
		/// <summary>TrackUserActivity</summary>
		public bool TrackUserActivity;
		/// <summary>AuditDefaultPage</summary>
		public bool AuditDefaultPage;
		/// <summary>SMTPServer</summary>
		public string SMTPServer;
		/// <summary>AlertEmailPrimary</summary>
		public string AlertEmailPrimary;
		/// <summary>AlertEmailSecondary</summary>
		public string AlertEmailSecondary;
		/// <summary>EmailAlertSessionStart</summary>
		public bool EmailAlertSessionStart;
		/// <summary>EmailAlertSessionEnd</summary>
		public bool EmailAlertSessionEnd;
		/// <summary>EmailAlertLogon</summary>
		public bool EmailAlertLogon;
		/// <summary>EmailAlertFailedLogon</summary>
		public bool EmailAlertFailedLogon;
		/// <summary>EmailAlertLogoff</summary>
		public bool EmailAlertLogoff;
		/// <summary>EmailAlertModuleAccess</summary>
		public bool EmailAlertModuleAccess;
		/// <summary>EmailAlertModuleLoadFailure</summary>
		public bool EmailAlertModuleLoadFailure;
		/// <summary>EmailAlertSystemError</summary>
		public bool EmailAlertSystemError;
		/// <summary>EmailAlertUserDownload</summary>
		public bool EmailAlertUserDownload;
		/// <summary>PolicyLocalizeContent</summary>
		public bool PolicyLocalizeContent;
		/// <summary>PolicyCurrentUICulture</summary>
		public string PolicyCurrentUICulture;
		/// <summary>PolicyPortalHelpURL</summary>
		public string PolicyPortalHelpURL;
		/// <summary>PolicyPortalName</summary>
		public string PolicyPortalName;
		/// <summary>PolicyDefaultPagingSize</summary>
		public string PolicyDefaultPagingSize;
		/// <summary>PolicyAllowPortalCloning</summary>
		public bool PolicyAllowPortalCloning;
		/// <summary>PolicyPortalMode</summary>
		public string PolicyPortalMode;
		/// <summary>PolicyPrivacyEnabled</summary>
		public bool PolicyPrivacyEnabled;
		/// <summary>PolicyPrivacyXMLFileURL</summary>
		public string PolicyPrivacyXMLFileURL;
		/// <summary>PolicyPrivacyHTMLFileURL</summary>
		public string PolicyPrivacyHTMLFileURL;
		/// <summary>PolicyPrivacyXMLCodesFileURL</summary>
		public string PolicyPrivacyXMLCodesFileURL;
		/// <summary>PolicyPrivacyCompactPolicy</summary>
		public string PolicyPrivacyCompactPolicy;
		/// <summary>PolicyPrivacyCreateP3PHeaders</summary>
		public bool PolicyPrivacyCreateP3PHeaders;
		/// <summary>PolicyPrimaryAuthenticator</summary>
		public string PolicyPrimaryAuthenticator;
		/// <summary>PolicyPrimaryAuthMechanism</summary>
		public string PolicyPrimaryAuthMechanism;
		/// <summary>PolicyMaxAllowedLoginAttempts</summary>
		public string PolicyMaxAllowedLoginAttempts;
		/// <summary>PolicySplashImageURL</summary>
		public string PolicySplashImageURL;
		/// <summary>PolicySplashPageURL</summary>
		public string PolicySplashPageURL;
		/// <summary>PolicyUseSplashImage</summary>
		public bool PolicyUseSplashImage;
		/// <summary>PolicyDisplayPortalSplash</summary>
		public bool PolicyDisplayPortalSplash;
		/// <summary>PolicyFooterImageURL</summary>
		public string PolicyFooterImageURL;
		/// <summary>PolicyFooterPageURL</summary>
		public string PolicyFooterPageURL;
		/// <summary>PolicyUseFooterImage</summary>
		public bool PolicyUseFooterImage;
		/// <summary>PolicyFooterVisible</summary>
		public bool PolicyFooterVisible;
		/// <summary>PolicyDisplayInfoLinks</summary>
		public bool PolicyDisplayInfoLinks;
		/// <summary>PolicyCurrentPortalSkin</summary>
		public string PolicyCurrentPortalSkin;
		/// <summary>DesktopTabs</summary>
		public ArrayList DesktopTabs = new ArrayList();
		/// <summary>MasterTabs</summary>
		public ArrayList MasterTabs = new ArrayList();
		/// <summary>ActiveTab</summary>
		public TabSettings ActiveTab = new TabSettings();
		
		/// <summary>
		/// The result sets must arrive in the order read below, because each NextResult advances
		/// exactly one set; a reordered procedure would feed columns to the wrong block.
		/// </summary>
		public PortalSettings(int TabIndex, String tabId)
		{
			SqlConnection myConnection = null;
			try {
				// Nothing is opened here; the connection opens just before the reader runs, and
				// the finally block closes it on every path.
				myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
            
				SqlCommand myCommand = new SqlCommand("GetPortalSettings", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				// TAB ID
				SqlParameter paraTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
				paraTabID.Value = tabId;
				myCommand.Parameters.Add(paraTabID);

				myConnection.Open();
				SqlDataReader dr = myCommand.ExecuteReader();
            
				// read portal information
				while (dr.Read()) {
					// portal settings
					this.PortalId			= (string)dr["PortalID"];
					// With several portal rows, the last row's values remain. A NULL in any cast
					// column throws and ends the load in the catch blocks.
					this.PortalName			= (string)dr["PortalName"];
					this.PortalBannerURL	= (string)dr["PortalBannerURL"];
					this.TitleHTML			= (string)dr["TitleHTML"];
					this.MenuInModule		= (bool)dr["MenuInModule"];
				}
				
				// read active tab information
				dr.NextResult();
				while (dr.Read()) {
					// The tab id comes from the argument, not the row, so "DEFAULT" stays here
					// until it is replaced below.
					this.ActiveTab.TabIndex				= TabIndex;
					this.ActiveTab.TabId				= tabId;
					this.ActiveTab.TabOrder				= (int)dr["TabOrder"];
					this.ActiveTab.BreadCrumbText		= (string)dr["BreadCrumbText"];

					// A NULL parent becomes "", so a top-level active tab has an empty ParentTabID
					// rather than null.
					if (dr["ParentTabID"] != DBNull.Value) {
						this.ActiveTab.ParentTabID		= (string)dr["ParentTabID"];
					} else {
						this.ActiveTab.ParentTabID		= "";
					}
					this.ActiveTab.BranchID				= (string)dr["BranchID"];
					this.ActiveTab.TabName				= (string)dr["TabName"];
					this.ActiveTab.DisplayOnTabBar		= (bool)dr["DisplayOnTabBar"];
					this.ActiveTab.IsSystemDefault		= (bool)dr["IsSystemDefault"];
					this.ActiveTab.Enabled				= (bool)dr["Enabled"];
					// No hash column is read here; "n/a" fills the field.
					this.ActiveTab.AttributeHash		= "n/a";
				}

				// read desktop tab list
				dr.NextResult();
				while (dr.Read()) {
					TabStripDetails tab = new TabStripDetails();

					tab.TabId							= (string)dr["TabId"];
					tab.BranchID						= (string)dr["BranchID"];
					tab.TabName							= (string)dr["TabName"];
					tab.TabOrder						= (int)dr["TabOrder"];
					// ToString on DBNull gives "", so a missing parent becomes "" just as on the
					// active tab, and surrounding spaces are trimmed.
					tab.ParentTabID						= (dr["ParentTabID"].ToString().Trim());
					tab.IsSystemDefault					= (bool)dr["IsSystemDefault"];
					tab.Enabled							= (bool)dr["Enabled"];
					tab.BreadCrumbText					= (dr["BreadCrumbText"].ToString().Trim());
					tab.DisplayOnTabBar					= (bool)dr["DisplayOnTabBar"];
					tab.AttributeHash					= "n/a";
					
					// Every tab goes into DesktopTabs; those whose trimmed BranchID equals the
					// literal are also added to MasterTabs as the same object, so a change to one
					// is seen in both lists.
					this.DesktopTabs.Add(tab);

					if (tab.BranchID.Trim() == "0000000000A") {
						this.MasterTabs.Add(tab);
					}
				}

				// if the default tab was requested, set the active tab to the first tab
				if (this.ActiveTab.TabId == "DEFAULT" || this.ActiveTab.TabId == "C8142FA245DE4565AA221A61D") {
					// Either of the two default ids is replaced by the first desktop tab's id in
					// the order the procedure returned. Only the id changes; the active tab's
					// name, order and other fields stay as read above. With no desktop tabs the
					// index throws, the general catch publishes it, and module and policy fields
					// are left unset.
					this.ActiveTab.TabId = ((TabStripDetails)this.DesktopTabs[0]).TabId;
				}
				
				// read desktop module list
				dr.NextResult();
				while (dr.Read()) {
					// Each module row is added to the active tab; the code does not filter by the
					// TabID column.
					ModuleSettings module				= new ModuleSettings();
                    
					module.ModuleInstanceID				= (string)dr["ModuleInstanceID"];
					module.ModuleTemplateID				= (string)dr["ModuleTemplateID"];
					module.TabId						= (string)dr["TabID"];
					module.PaneName						= (string)dr["PaneName"];
					module.ModuleTitle					= (string)dr["ModuleTitle"];
					module.CacheTime					= (int)dr["CacheTime"];
					module.ModuleOrder					= (int)dr["ModuleOrder"];
					module.ShowMobile					= (bool)dr["ShowMobile"];
					module.ContentHidden				= (bool)dr["ContentHidden"];
					module.Borderless					= (bool)dr["Borderless"];
					module.DisplayTitle					= (bool)dr["DisplayTitle"];
					module.DesktopSrc					= (string)dr["DesktopSrc"];
					module.MobileSrc					= (string)dr["MobileSrc"];
					module.EditText						= (string)dr["EditText"];
					module.EditURL						= (string)dr["EditURL"];
					module.IsSystemDefault				= (bool)dr["IsSystemDefault"];
					module.AttributeHash				= "n/a";

					ActiveTab.Modules.Add(module);
				}

				// read portal settings
				dr.NextResult();
				// Each policy row is matched on PolicyID. An id with no case is ignored, and an id
				// returned twice leaves the later value. A policy missing from the set leaves its
				// field at the type default (false or null), not at the fallback written in its
				// case.
				string tempPolicyValue = "";
				
				while (dr.Read()) {
					switch((string)dr["PolicyID"]) {
						case "C1D88F6C44244432BAA87F951": //PolicyDisplayInfoLinks
							// The as-cast yields null for DBNull or a non-string value, which
							// selects the else branch. A flag is true only when the lowercased
							// text equals "true": "True" gives true, while "1", "yes" or " true"
							// give false.
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyDisplayInfoLinks = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyDisplayInfoLinks = false;
							}
							break;
						case "E91588A5089A466EACF6946C5": // UseSystemIV
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.UseSystemIV = tempPolicyValue.ToLower() == "true";
							} else {
								this.UseSystemIV = false;
							}
							break;
						case "EAB698369B724CDF85C6BF07B": // TrackUserActivity
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.TrackUserActivity = tempPolicyValue.ToLower() == "true";
							} else {
								this.TrackUserActivity = false;
							}
							break;
						case "F18E383455AB4425821EFA273": //AuditDefaultPage
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.AuditDefaultPage = tempPolicyValue.ToLower() == "true";
							} else {
								this.AuditDefaultPage = false;
							}
							break;
						// Text policies keep the stored text as is; a NULL becomes the fallback
						// given in the else branch.
						case "EFE0FF0E6D5145759936AF5DB" : //SMTPServer
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.SMTPServer = tempPolicyValue;
							} else {
								this.SMTPServer = "";
							}
							break;
						case "F7440E4C6FBE481EA49123FF8": //AlertEmailPrimary
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.AlertEmailPrimary = tempPolicyValue;
							} else {
								this.AlertEmailPrimary = "";
							}
							break;
						case "B5930033286843399B2D1682B": //AlertEmailSecondary
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.AlertEmailSecondary = tempPolicyValue;
							} else {
								this.AlertEmailSecondary = "";
							}
							break;
						case "A8DD4B8729DD42A5A7AAD6FAF": // EmailAlertSessionStart
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertSessionStart = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertSessionStart = false;
							}
							break;
						case "BC83FB4FC5724BA6BCA5BED52": // EmailAlertSessionEnd
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertSessionEnd = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertSessionEnd = false;
							}
							break;
						case "FA580A917A0C46A49822E43A8": // EmailAlertLogon
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertLogon = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertLogon = false;
							}
							break;
						case "F2BC7B64860C4B22A8083532B": // EmailAlertFailedLogon
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertFailedLogon = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertFailedLogon = false;
							}
							break;
						case "BDE43296B04E4D8585321CF1E": // EmailAlertLogoff
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertLogoff = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertLogoff = false;
							}
							break;
						case "B53D01DF10114475A3805B538": // EmailAlertModuleAccess
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertModuleAccess = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertModuleAccess = false;
							}
							break;
						case "C9F606680C9E4F1F8604ECF70": // EmailAlertModuleLoadFailure
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertModuleLoadFailure = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertModuleLoadFailure = false;
							}
							break;
						case "B365A089B1744592977451C4A": // EmailAlertSystemError
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertSystemError = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertSystemError = false;
							}
							break;
						case "DC328C8DCA8F444EBA9DAD091": // EmailAlertUserDownload
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.EmailAlertUserDownload = tempPolicyValue.ToLower() == "true";
							} else {
								this.EmailAlertUserDownload = false;
							}
							break;
						case "E5D593A83E594884827F44D1F": //PolicyLocalizeContent
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyLocalizeContent = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyLocalizeContent = false;
							}
							// LocalizeContent follows the policy only when this row is present;
							// without it the field stays false.
							this.LocalizeContent = this.PolicyLocalizeContent;
							break;
						case "E2220E89BA1E44E88052E8A5B" : //PolicyCurrentUICulture
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyCurrentUICulture = tempPolicyValue;
							} else {
								this.PolicyCurrentUICulture = "en";
							}
							// CurrentUICulture is copied from the policy, so a NULL culture gives
							// "en" in both fields.
							this.CurrentUICulture = this.PolicyCurrentUICulture;
							break;
						case "B0D9FE780D8849969957CD1EA" : //PolicyPortalHelpURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPortalHelpURL = tempPolicyValue;
							} else {
								this.PolicyPortalHelpURL = "http://www.helpdesk.example/help";
							}
							break;
						case "D22AC14AEA0B46059FB7F733A" : //PolicyPortalName
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPortalName = tempPolicyValue;
							} else {
								this.PolicyPortalName = "en";
							}
							break;
						case "DF8FDB743DC24ED998F3CA66A" : //PolicyDefaultPagingSize
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyDefaultPagingSize = tempPolicyValue;
							} else {
								// The paging size stays text; a NULL becomes "100", and the text
								// is not checked to be a number.
								this.PolicyDefaultPagingSize = "100";
							}
							break;
						case "D9E6B3EB85574366BE3A4ED28" : //PolicyAllowPortalCloning
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyAllowPortalCloning = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyAllowPortalCloning = false;
							}
							break;
						case "ECED689E08284800962DEF884" : //PolicyPortalMode
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPortalMode = tempPolicyValue;
							} else {
								// A NULL portal mode becomes "ENTERPRISE".
								this.PolicyPortalMode = "ENTERPRISE";
							}
							break;
						case "C5ABDF0813B94C9F8E8842CD7": //PolicyPrivacyEnabled
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrivacyEnabled = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyPrivacyEnabled = false;
							}
							break;
						case "C6C0931F795F4F2DBBFAB8FC8" : //PolicyPrivacyCompactPolicy
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrivacyCompactPolicy = tempPolicyValue;
							} else {
								this.PolicyPrivacyCompactPolicy = "";
							}
							break;
						case "AF57442C7DF1462CAEFE26EA7": //PolicyPrivacyCreateP3PHeaders
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrivacyCreateP3PHeaders = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyPrivacyCreateP3PHeaders = false;
							}
							break;
						case "FC5C6B6F85E143EFA5C50264E" : //PolicyPrivacyXMLFileURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrivacyXMLFileURL = tempPolicyValue;
							} else {
								this.PolicyPrivacyXMLFileURL = "w3c/p3p.xml";
							}
							break;
						case "CD2FA0E063AB4AACBFD650D62": //PolicyPrivacyHTMLFileURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrivacyHTMLFileURL = tempPolicyValue;
							} else {
								this.PolicyPrivacyHTMLFileURL = "w3c/privacy.htm";
							}
							break;
						case "CC40E6D56138428E80CFA037D" : //PolicyPrivacyXMLCodesFileURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrivacyXMLCodesFileURL = tempPolicyValue;
							} else {
								this.PolicyPrivacyXMLCodesFileURL = "w3c/p3pcodes.xml";
							}
							break;
						case "A0B48EEC9F91434A96E5EC352" : //PolicyPrimaryAuthenticator
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrimaryAuthenticator = tempPolicyValue;
							} else {
								this.PolicyPrimaryAuthenticator = "";
							}
							break;
						case "D57BF2D322B0477583A01D719" : //PolicyPrimaryAuthMechanism
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyPrimaryAuthMechanism = tempPolicyValue;
							} else {
								this.PolicyPrimaryAuthMechanism = "";
							}
							break;
						case "CB4D34DED2CF44E3B0CDBE3F1" : //PolicyMaxAllowedLoginAttempts
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyMaxAllowedLoginAttempts = tempPolicyValue;
							} else {
								this.PolicyMaxAllowedLoginAttempts = "";
							}
							break;
						case "BD31AEB2BA404AB7A09F0AC01": //PolicyUseSplashImage
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyUseSplashImage = tempPolicyValue.ToLower() == "true";
							} else {
								// A NULL here gives true, like the footer image and portal splash
								// flags, while the other flags fall back to false.
								this.PolicyUseSplashImage = true;
							}
							break;
						case "B2B087E02E4943ADBACA97B1F" : //PolicySplashImageURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicySplashImageURL = tempPolicyValue;
							} else {
								// A NULL splash image becomes this relative image path.
								this.PolicySplashImageURL = "images/HumanitySplash.jpg";
							}
							break;
						case "EC141895EB4E4826B7ADDEFD9" : //PolicySplashPageURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicySplashPageURL = tempPolicyValue;
							} else {
								this.PolicySplashPageURL = "";
							}
							break;
						case "B16DD85E4A954B23977E38D4C": //PolicyUseFooterImage
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyUseFooterImage = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyUseFooterImage = true;
							}
							break;
						case "F2CE2F7099B84DBD99ADBDC79": //PolicyDisplayPortalSplash
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyDisplayPortalSplash = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyDisplayPortalSplash = true;
							}
							break;
						case "DD11711488FD4918961C3A8AB": //PolicyFooterVisible
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyFooterVisible = tempPolicyValue.ToLower() == "true";
							} else {
								this.PolicyFooterVisible = false;
							}
							break;
						case "F4E3C5C80B004987BCD78D5B3" : //PolicyFooterImageURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyFooterImageURL = tempPolicyValue;
							} else {
								this.PolicyFooterImageURL = "images/humanityfooter.jpg";
							}
							break;
						case "E454B1D6EA78407A843776C99" : //PolicyFooterPageURL
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyFooterPageURL = tempPolicyValue;
							} else {
								// A NULL footer page becomes the relative page "footer.aspx".
								this.PolicyFooterPageURL = "footer.aspx";
							}
							break;
						case "DE62C899EF994BB188D0AD237": //PolicyCurrentPortalSkin
							tempPolicyValue = dr["Value"] as string;
							if (tempPolicyValue != null) {
								this.PolicyCurrentPortalSkin = tempPolicyValue;
							} else {
								this.PolicyCurrentPortalSkin = "";
							}
							break;
					}
				}

				// Moves past the policy set; any further result set is not read.
				dr.NextResult();

				// close the connection
				myConnection.Close();
			} catch (SqlException) {
				// Database errors reach the caller unchanged.
				throw;
			} catch (Exception SQLe) {
				// Other exceptions, such as an InvalidCastException from a NULL column or the
				// empty tab index above, are published and swallowed, so the caller gets a partly
				// filled object with no sign of failure.
				if (SQLe.GetType().ToString() != "System.Data.SqlClient.SqlException") {
					ExceptionManager.Publish(SQLe);
				}
			} finally {
				if (myConnection != null) {
					// Closing the connection also ends the reader, which is not closed separately;
					// Close on an already closed connection does nothing.
					myConnection.Close();
				}
			}
		}
		
		
		/// <summary>
		/// Runs GetTab and copies the row into a new TabStripDetails. No row gives an object with
		/// default fields, several rows leave the last. Unlike the constructor, AttributeHash and
		/// BreadCrumbText are cast directly, so a NULL in either throws.
		/// </summary>
		private TabStripDetails mGetTab(string PortalID, string TabID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

			SqlCommand myCommand = new SqlCommand("GetTab", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			// PORTAL ID
			SqlParameter paraPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
			paraPortalID.Value = PortalID;
			myCommand.Parameters.Add(paraPortalID);

			// TAB ID
			SqlParameter paraTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
			paraTabID.Value = TabID;
			myCommand.Parameters.Add(paraTabID);

			// execute the command
			myConnection.Open();
			// CloseConnection ties the connection to the reader, so dr.Close below releases it.
			SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			TabStripDetails tab = new TabStripDetails();
			while (dr.Read()) {
				tab.TabId							= (string)dr["TabId"];
				tab.BranchID						= (string)dr["BranchID"];
				tab.TabName							= (string)dr["TabName"];
				tab.TabOrder						= (int)dr["TabOrder"];
				tab.ParentTabID						= (dr["ParentTabID"].ToString().Trim());
				tab.IsSystemDefault					= (bool)dr["IsSystemDefault"];
				tab.Enabled							= (bool)dr["Enabled"];
				tab.BreadCrumbText					= (string)dr["BreadCrumbText"];
				tab.DisplayOnTabBar					= (bool)dr["DisplayOnTabBar"];
				tab.AttributeHash					= (string)dr["AttributeHash"];
			}
			dr.Close();
			
			return tab;
		}
		
		/// <summary>
		/// Load module settings 
		/// </summary>
		public static Hashtable GetModuleSettings(string ModuleInstanceID)
		{
			// Column 0 is the key and column 1 the value. Indexer assignment lets a repeated key
			// keep the later value instead of throwing, and no rows give an empty table. GetString
			// throws on a NULL in either column.
			Hashtable settings = new Hashtable();

			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

			SqlCommand myCommand = new SqlCommand("GetModuleSettings", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			// MODULE INSTANCE ID
			SqlParameter paraModuleInstanceID = new SqlParameter("@ModuleInstanceID", SqlDbType.NVarChar, 25);
			paraModuleInstanceID.Value = ModuleInstanceID;
			myCommand.Parameters.Add(paraModuleInstanceID);

			// execute the command
			myConnection.Open();
			// Closing the reader also closes the connection opened just above.
			SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			while (dr.Read()) {
				settings[dr.GetString(0)] = dr.GetString(1);
			}
			dr.Close();

			return settings;	
		}
		
		/// <summary>
		/// Get a list of tabs for a portal
		/// </summary>
		public static SqlDataReader GetTabsList(string PortalID)
		{
			// The caller must close the returned reader; with CloseConnection that closes the
			// connection, and an unclosed reader keeps it open.
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

			SqlCommand myCommand = new SqlCommand("GetTabList", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			// PORTAL ID
			SqlParameter paraPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
			paraPortalID.Value = PortalID;
			myCommand.Parameters.Add(paraPortalID);

			// execute the command
			myConnection.Open();
			SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return dr;
		}
		
		
		public static SqlDataReader GetTopLevelTabs(string PortalID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

			// Same ownership as GetTabsList: the caller closes the reader to release the
			// connection.
			SqlCommand myCommand = new SqlCommand("GetTopLevelTabs", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			// PORTAL ID
			SqlParameter paraPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
			paraPortalID.Value = PortalID;
			myCommand.Parameters.Add(paraPortalID);

			// execute the command
			myConnection.Open();
			SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return dr;
		}
		
		/// <summary>
		/// Retrieve the information for all the child tabs that belong to a parent
		/// </summary>
		public static SqlDataReader GetChildTabs(string PortalID, string ParentTabID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

			SqlCommand myCommand = new SqlCommand("GetChildTabs", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			// PORTAL ID
			SqlParameter paraPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
			paraPortalID.Value = PortalID;
			myCommand.Parameters.Add(paraPortalID);

			// PARENT TAB ID
			SqlParameter paraParentTabID = new SqlParameter("@ParentTabID", SqlDbType.NVarChar, 25);
			paraParentTabID.Value = ParentTabID;
			myCommand.Parameters.Add(paraParentTabID);

			// execute the command
			myConnection.Open();
			// Same ownership: the caller closes the reader to release the connection.
			SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return dr;
		}

		/// <summary>
		/// Determine if one tab has any children
		/// </summary>
		public static int CountChildTabs(string PortalID, string ParentTabID)
		{
			try {
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

				SqlCommand myCommand = new SqlCommand("CountChildTabs", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				// PORTAL ID
				SqlParameter paraPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				paraPortalID.Value = PortalID;
				myCommand.Parameters.Add(paraPortalID);

				// PARENT TAB ID
				SqlParameter paraParentTabID = new SqlParameter("@ParentTabID", SqlDbType.NVarChar, 25);
				paraParentTabID.Value = ParentTabID;
				myCommand.Parameters.Add(paraParentTabID);

				// execute the command
				myConnection.Open();
				SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

				if (dr != null) {
					// Read's result is not checked, so with no row the indexer below throws and
					// the catch returns 0; a 0 can mean no child tabs as well as a failed query.
					dr.Read();
					if (dr["RecordCount"] != null) {
						// ToString before Parse accepts an integer column or numeric text: a count
						// of 3 becomes "3" and then 3.
						int recordCount = int.Parse(dr["RecordCount"].ToString());
						dr.Close();
						return recordCount;
					}
				}
				
				// close the connection
				dr.Close();
				
				return 0;
			} catch (Exception e) {
				ExceptionManager.Publish(e);
				// Errors are published and reported as 0 rather than thrown.
				return 0;
			}
		}
		
		/// <summary>
		/// Determine if one tab exists
		/// </summary>
		public static bool TabExists(string PortalID, string TabID)
		{
			try {
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

				SqlCommand myCommand = new SqlCommand("GetTab", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				// PORTAL ID
				SqlParameter paraPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				paraPortalID.Value = PortalID;
				myCommand.Parameters.Add(paraPortalID);

				// TAB ID
				SqlParameter paraTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
				paraTabID.Value = TabID;
				myCommand.Parameters.Add(paraTabID);

				// execute the command
				myConnection.Open();
				SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

				if (dr != null) {
					// True only when a first row can be read; an empty result gives false, and an
					// error also gives false, so a failed query looks like a missing tab.
					if (dr.Read() && dr["TabID"] != null) {
						dr.Close();
						return true;
					}
				}
				
				// close the connection
				dr.Close();
				
				return false;
			} catch (Exception e) {
				ExceptionManager.Publish(e);
				return false;
			}
		}
		
		/// <summary>
		/// Retrieve information about a single tab
		/// </summary>
		public static SqlDataReader GetTab(string PortalID, string TabID)
		{
			try {
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

				SqlCommand myCommand = new SqlCommand("GetTab", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				
				// PORTAL ID
				SqlParameter paraPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				paraPortalID.Value = PortalID;
				myCommand.Parameters.Add(paraPortalID);

				// TAB ID
				SqlParameter paraTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
				paraTabID.Value = TabID;
				myCommand.Parameters.Add(paraTabID);

				myConnection.Open();
				// On success the reader is open for the caller, who closes it to release the
				// connection.
				SqlDataReader results = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

				return results;
			} catch (Exception e) {
				ExceptionManager.Publish(e);
				// On failure the method returns null, so callers must check for null before
				// reading.
				return null;
			}
		}
		
		/// <summary>
		/// Retrieve the global portal theme settings
		/// </summary>
		public static SqlDataReader GetPortalThemeSettings()
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);

			// Takes no parameters; the procedure returns the theme settings for the whole portal.
			SqlCommand myCommand = new SqlCommand("GetThemeSettings", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			myConnection.Open();
			// The caller closes the returned reader to release the connection; errors here are not
			// caught.
			SqlDataReader results = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return results;
		}
	}
}
