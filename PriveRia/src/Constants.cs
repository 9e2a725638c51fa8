/*
 * Holds portal-wide compile-time constants: literal defaults for the portal's look and privacy
 * headers, then 25-character identifier strings for roles, policy settings, event types and tabs.
 * Because they are const, C# copies each value into every referencing assembly at compile time, so
 * an edited value reaches callers only after they are rebuilt. The identifiers are plain strings
 * with no grouping type, so any string field or parameter accepts any of them.
 */
using System.Configuration;
using System.Web;
using System.Web.Caching;
using Humanity.Utilities;

namespace PriveRia
{		
	/// <summary>
	/// Shared portal constants.
	/// </summary>
	public class Constants
	{
	
		///
		/// Portal Constants 
		/// 
		public const string PORTAL_DEFAULT_PORTAL_SKIN =			"BlackWidow";
		/// <summary>
		/// This is an application-relative "~/" path, which ASP.NET resolves against the
		/// application root rather than the current page.
		/// </summary>
		public const string PORTAL_DEFAULT_FOOTER_IMAGE_URL = 		"~/images/HumanityFooter.jpg";
		/// <summary>
		/// The PORTAL_DEFAULT_ values are literals of their final type, whereas the POLICY_ names
		/// below hold identifiers, not values. For example, PORTAL_DEFAULT_FOOTER_VISIBLE is false,
		/// while POLICY_FOOTER_VISIBLE is a 25-character string.
		/// </summary>
		public const bool PORTAL_USE_FOOTER_IMAGE = 				true; 
		public const bool PORTAL_DEFAULT_FOOTER_VISIBLE = 			false;
		public const bool PORTAL_DEFAULT_DISPLAY_PORTAL_SPLASH =	true;
		public const bool PORTAL_DEFAULT_DISPLAY_INFOLINKS = 		true;
		public const bool PORTAL_DEFAULT_CREATE_P3P_HEADERS =		false;
		/// <summary>
		/// A single space-separated token list, matched by name with POLICY_PRIVACY_COMPACT_POLICY
		/// and paired with the P3P header flag just above.
		/// </summary>
		public const string PORTAL_DEFAULT_COMPACT_PRIVACY_POLICY = "ALL DSP COR CUR ADMi DEVi PSAi PSDi IVAi IVDi CONi HISi TELi OTPi OUR DELi SAMi OTRi IND UNI"; 
		
		/// 
		/// Portal Roles
		/// 
		public const string PORTALROLE_ADMINS = 							"AF5BD1CD511B4107B9F28EA5B";
		/// <summary>
		/// Role identifiers are 25 characters long, the same length as the NVarChar(25) ID
		/// parameters that WebActivityEvent sends. C# string equality on them is ordinal and
		/// case-sensitive.
		/// </summary>
		public const string PORTALROLE_ALLUSERS = 							"DCF5D92CA00849A09FDA28DC8";		
		public const string PORTALROLE_DEVELOPERS = 						"E9DB8854432145A6B54027CF7";
		public const string PORTALROLE_TRANSLATORS = 						"B79148AA3472454BBC045FB7F";
		public const string PORTALROLE_EMPLOYEES = 							"A0DEE1BA89544C6C82192DCA5";
		public const string PORTALROLE_SUBSCRIBERS = 						"CE3804AF07564537A50AB2CC3";
		public const string PORTALROLE_PARTNERS = 							"B6CAD53ED4C645B7AD02631CC";
		public const string PORTALROLE_INVESTORS = 							"FF541BB456FC41B88FF38CB01";
		public const string PORTALROLE_MARKETING = 							"BDA06AF7398046469B0155FB9";
		public const string PORTALROLE_QA_ANALYSTS =						"ABB2CB05AEA443F3831E28BFE";
		public const string PORTALROLE_BUSINESS_ANALYSTS =					"FB62406333D142F9AD7A8FBD8";		
		public const string PORTALROLE_CUSTOMER_SUPPORT = 					"AB3C74569A97403EA02C55665";
		public const string PORTALROLE_GUEST_USERS =						"F03FD509F6DC4462BC4507DEE";
		public const string PORTALROLE_CONTENT_OWNERS =						"C7ED26151D6E4BC796DC77790";
		public const string PORTALROLE_NETWORK_ANALYSTS = 					"D9BB5328726B4C13A721A841E";
		public const string PORTALROLE_WEB_DESIGNERS = 						"BCA673C0FFC04C4E98EDA01D5";
		public const string PORTALROLE_AUTHORS =							"C7A272C4D40D4B6591C69885C";
		public const string PORTALROLE_XML_ADMINS =							"F3479520157341C2ABCBE7369";
		public const string PORTALROLE_PRIVACY_OFFICERS =					"C84AADABA82B4EC69D473A8D1";
		/// <summary>
		/// A new role takes a new constant with its own 25-character identifier. Editing an
		/// existing value reaches only the callers that are rebuilt.
		/// </summary>
		public const string PORTALROLE_WEBSERVICES_ADMINS =					"AC4D4F11E76E4F4C8BC8B087E";

		/// 
		/// Policy Constants
		/// Describe the elements of the privacy policy, core system configuration, and more
		/// 
		public const string POLICY_TRACK_USERS = 						"EAB698369B724CDF85C6BF07B";
		/// <summary>
		/// Policy identifiers name settings, not their values; no setting value is held in this
		/// class.
		/// </summary>
		public const string POLICY_AUDIT_DEFAULT_PAGE = 					"F18E383455AB4425821EFA273";

		//Email and SMTP Server Configuration
		public const string POLICY_SMTP_SERVER = 						"EFE0FF0E6D5145759936AF5DB";
		/// <summary>
		/// These are keys for the mail settings group; like every other POLICY_ constant, each one
		/// is only a key.
		/// </summary>
		public const string POLICY_EMAIL_PRIMARY = 						"F7440E4C6FBE481EA49123FF8";
		public const string POLICY_EMAIL_SECONDARY = 					"B5930033286843399B2D1682B";
		
		//IPDR Logging and Alert Settings
		public const string POLICY_ALERT_SESSION_START = 				"A8DD4B8729DD42A5A7AAD6FAF";
		/// <summary>
		/// These session alert keys sit beside IPDR_SESSION_START and IPDR_SESSION_END below, but
		/// the two sets hold different strings, so one cannot be passed where the other is
		/// expected.
		/// </summary>
		public const string POLICY_ALERT_SESSION_END = 					"BC83FB4FC5724BA6BCA5BED52";
		public const string POLICY_ALERT_ON_LOGON = 					"FA580A917A0C46A49822E43A8"; 
		public const string POLICY_ALERT_ON_FAILED_LOGON = 				"F2BC7B64860C4B22A8083532B";
		public const string POLICY_ALERT_ON_LOGOFF = 					"BDE43296B04E4D8585321CF1E";
		public const string POLICY_ALERT_ON_MODULE_ACCESS = 				"B53D01DF10114475A3805B538";
		public const string POLICY_ALERT_ON_MODULE_LOAD_FAILURE = 	  		"C9F606680C9E4F1F8604ECF70";
		public const string POLICY_ALERT_ON_SYSTEM_ERROR =					"B365A089B1744592977451C4A";
		public const string POLICY_ALERT_ON_USER_DOWNLOAD =					"DC328C8DCA8F444EBA9DAD091";		
		
		// Default Language / Localization 
		public const string POLICY_LOCALIZE_CONTENT =					"E5D593A83E594884827F44D1F";
		/// <summary>
		/// This key names the culture setting itself; WebActivityEvent takes the culture value as a
		/// string such as "en".
		/// </summary>
		public const string POLICY_CURRENT_UI_CULTURE = 				"E2220E89BA1E44E88052E8A5B";

		// Portal Settings
		public const string POLICY_PORTAL_HELP_URL =					"B0D9FE780D8849969957CD1EA";
		public const string POLICY_PORTAL_NAME = 						"D22AC14AEA0B46059FB7F733A";
		public const string POLICY_DEFAULT_PAGING_SIZE =				"DF8FDB743DC24ED998F3CA66A";
		public const string POLICY_ALLOW_PORTAL_CLONING =				"D9E6B3EB85574366BE3A4ED28";
		public const string POLICY_PORTAL_MODE = 						"ECED689E08284800962DEF884";
		
		//Privacy Controls
		public const string POLICY_PRIVACY_ENABLED = 					"C5ABDF0813B94C9F8E8842CD7";
		public const string POLICY_PRIVACY_XMLFILE_URL = 				"FC5C6B6F85E143EFA5C50264E";
		public const string POLICY_PRIVACY_HTMLFILE_URL = 				"CD2FA0E063AB4AACBFD650D62";
		public const string POLICY_PRIVACY_XMLCODES_URL =				"CC40E6D56138428E80CFA037D";
		/// <summary>
		/// The key whose literal default, matched by name, is PORTAL_DEFAULT_CREATE_P3P_HEADERS
		/// above.
		/// </summary>
		public const string POLICY_PRIVACY_CREATE_P3P_HEADERS =			"AF57442C7DF1462CAEFE26EA7";
		/// <summary>
		/// The key whose literal default, matched by name, is PORTAL_DEFAULT_COMPACT_PRIVACY_POLICY
		/// above.
		/// </summary>
		public const string POLICY_PRIVACY_COMPACT_POLICY =				"C6C0931F795F4F2DBBFAB8FC8";

		// Authentication Settings
		public const string POLICY_PRIMARY_AUTHENTICATOR =				"A0B48EEC9F91434A96E5EC352";
		public const string POLICY_PRIMARY_AUTH_MECHANISM =				"D57BF2D322B0477583A01D719";
		public const string POLICY_MAX_ALLOWED_LOGIN_ATTEMPTS =			"CB4D34DED2CF44E3B0CDBE3F1";
		/// <summary>
		/// The skin key sits in the authentication group; it is matched by name with
		/// PORTAL_DEFAULT_PORTAL_SKIN.
		/// </summary>
		public const string POLICY_CURRENT_PORTAL_SKIN = 				"DE62C899EF994BB188D0AD237";
		public const string POLICY_USE_SYSTEM_IV =						"E91588A5089A466EACF6946C5";

		// Splash
		public const string POLICY_SPLASH_IMAGE_URL =					"B2B087E02E4943ADBACA97B1F";
		public const string POLICY_SPLASH_PAGE_URL = 					"EC141895EB4E4826B7ADDEFD9";
		public const string POLICY_SPLASH_USE_IMAGE = 					"BD31AEB2BA404AB7A09F0AC01";
		/// <summary>
		/// This and the next key match PORTAL_DEFAULT_DISPLAY_PORTAL_SPLASH and
		/// PORTAL_DEFAULT_DISPLAY_INFOLINKS by name.
		/// </summary>
		public const string POLICY_DISPLAY_PORTAL_SPLASH =				"F2CE2F7099B84DBD99ADBDC79";
		public const string POLICY_DISPLAY_INFOLINKS = 					"C1D88F6C44244432BAA87F951";

		// Footer
		public const string POLICY_FOOTER_IMAGE_URL = 					"F4E3C5C80B004987BCD78D5B3";
		public const string POLICY_FOOTER_PAGE_URL = 					"E454B1D6EA78407A843776C99";
		public const string POLICY_FOOTER_USE_IMAGE = 					"B16DD85E4A954B23977E38D4C";
		/// <summary>
		/// The footer keys match the PORTAL_DEFAULT_FOOTER_ literals by name; for example, this one
		/// pairs with PORTAL_DEFAULT_FOOTER_VISIBLE, whose value is false.
		/// </summary>
		public const string POLICY_FOOTER_VISIBLE = 					"DD11711488FD4918961C3A8AB";
		
		//IPDR Settings
		public const string IPDREVENT_LOGON = 							"E4A001C73CA244BC8F81BC50B";
		public const string IPDREVENT_LOGOFF = 							"BE29A56DA34C4DB9BCED16108";
		public const string IPDREVENT_DOWNLOAD =						"AC9BA904F129471BB0E77DF3B";
		public const string IPDREVENT_SERVICE_START =					"ED3729DEC1FC44E68659FAB98";
		public const string IPDREVENT_SERVICE_STOP =					"B76CB93A206A474599D57D271";
		public const string IPDREVENT_AUTHENTICATION_FAILURE =			"FB2C26ABD17D427596F625096";
		public const string IPDREVENT_AUTHORIZATION_FAILURE =			"B1C1B8DAB3CE4C81989E3FA01";
		public const string IPDREVENT_AUTHENTICATION_SUCCESSFUL =		"AE6D318076E14F618FE53B74C";
		public const string IPDREVENT_AUTHORIZATION_SUCCESSFUL =		"B4CAD2EFDE954AA5BEC9F6FAE";
		public const string IPDREVENT_SECURITY_GENERAL =				"B9EDE93C4AB247D7B9081EEF4";
		public const string IPDREVENT_DOCUMENT_GENERATION = 			"EB96ACE5A76647288707F5FEA";
		public const string IPDREVENT_SERVICELIMIT_EXCEEDED = 			"D40D1ADE8B9A40848083512D4";
		public const string IPDREVENT_SERVICELIMIT_APPROACHING = 		"E0B06CD914CB4F24B5F1B2A1E";
		public const string IPDREVENT_SERVICELIMIT_UPDATEED = 			"EE3AD923A4B348F9AD54CA6BE";
		public const string IPDREVENT_SUBSCRIPTION_STARTED =			"B145CF370AAD4F21A67B75C35"; 
		public const string IPDREVENT_SUBSCRIPTION_EXPIRED =			"F0A9F265888B4679A58889157";
		public const string IPDREVENT_SUBSCRIPTION_RENEWED = 			"F1560876963248B887DB15249";
		public const string IPDREVENT_SUBSCRIPTION_CANCELLED =			"EC23F18DB4114E1FA3A3960A5";
		public const string IPDREVENT_TRIAL_STARTED =					"AD0C1D8B41524F88964DFEED3";
		public const string IPDREVENT_TRIAL_EXPIRED = 					"BD9D5FAD36AD46298F6676E39";
		public const string IPDREVENT_TRIAL_RENEWED =					"FB03E27289854FE698885BD5B";
		public const string IPDREVENT_TRIAL_CANCELLED = 				"F852F5200E4344CDBB5097F12";
		public const string IPDREVENT_HELP_ACCESS =						"B1EF0B57FDFD43419C446AAFF";
		public const string IPDREVENT_PASSWORD_UPDATED =					"A161E7187FAEA2AF287461ECE";
		public const string IPDREVENT_NEWUSER_REGISTRATION =	  		"B7BFFA44276D41D4A40DD56F0";

		public const string IPDREVENT_OTHER = 							"C8142FA245DE4565AA221A61D";

		/// <summary>
		/// The IPDR_ identifiers are also passed as event type IDs, and WebActivityEvent treats
		/// them the same way as the IPDREVENT_ ones.
		/// </summary>
		public const string IPDR_PAGE_REQUEST = 						"A791F38C6CCF4A97A0C165759";
		public const string IPDR_SESSION_START = 						"F4A9EF33494141ACA2F69B9F2";
		public const string IPDR_SESSION_END = 							"FD8FA07E62AC4808BF2EFFF39";
		public const string IPDR_HUMANITY_START = 						"E3270B13C5A741368E2EE1EF4";
		public const string IPDR_HUMANITY_END = 						"D322BEF968C14BEDB69841811";
		public const string IPDR_HUMANITY_LOGON_ATTEMPT = 	  			"B8659F0A4E174791AFF6CB54F";

		public const string IPDR_HUMANITY_UPDATE = 	  					"E3F97F4A58C24A69A8D34BA15"; 
		public const string IPDR_HUMANITY_MODULE_ACCESS = 	  			"D8EFBADED194416880FEFC4AF"; 
		public const string IPDR_HUMANITY_MODULE_USE = 	  				"ADC12A66E6824935B8927B3A9"; 
		public const string IPDR_HUMANITY_MODULE_LOAD_FAILURE =			"A6384101D52E495E92187B1A3"; 

		/// <summary>
		/// Audit record identifiers, passed the same way as the other event type IDs.
		/// </summary>
		public const string IPDR_AUDIT_RECORD_UPDATE = 					"CFA19605BCB84ABEA1D9635D7"; 
		public const string IPDR_AUDIT_RECORD_ADD = 					"A3FE0229DD9B404BBD144A977"; 
		public const string IPDR_AUDIT_RECORD_DELETE = 					"A7A7CE6F8C404621A75309F34"; 

		//TabIDs
		public const string TABID_HOME =								"C8142FA245DE4565AA221A61D";
		/// <summary>
		/// Tab identifiers are plain strings of the kind held in TabItem.TabId and
		/// TabItem.ParentTabID.
		/// </summary>
		public const string TABID_PORTALADMIN = 						"F283FD2FB4AB43A989334C6BA";
		public const string TABID_PORTALADMIN_TABS =					"N023G45FB4AB46T912310C12F";

	}
}
