/*
 * Declares three field-only classes describing tabs and the modules placed on them. TabSettings
 * carries every field of TabStripDetails plus a TabIndex and a Modules list, while ModuleSettings
 * has its own TabId string. None of them has methods, so filling them and keeping them consistent
 * with each other is left to the code that uses them.
 */
using System.Collections;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using BRIRERA.ExceptionManagement;

namespace PriveRia
{
	public class TabStripDetails
	{
		public string TabId;
		public string BranchID;
		public string TabName;
		public int TabOrder;
		public bool IsSystemDefault;
		public string ParentTabID;
		public bool Enabled;
		public string BreadCrumbText;
		public bool DisplayOnTabBar;
		public string AttributeHash;
    }
	public class TabSettings
	{
		public int TabIndex;
		public string TabId;
		public string BranchID;
		public string TabName;
		public int TabOrder;
		public string BreadCrumbText;
		public bool DisplayOnTabBar;
		public bool IsSystemDefault;
		public string ParentTabID;
		public bool Enabled;
		public string AttributeHash;
		/// <summary>
		/// ArrayList is untyped, so the compiler accepts any object here and readers must cast each
		/// item; the list starts empty, not null, for every new instance.
		/// </summary>
		public ArrayList Modules = new ArrayList();
    }

	public class ModuleSettings
	{
		public string ModuleInstanceID;
		public string ModuleTemplateID;
		public string TabId;
		public int CacheTime;
		public int ModuleOrder;
		public string PaneName;
		public string ModuleTitle;
		public bool ShowMobile;
		public bool ContentHidden;
		public bool Borderless;
		public bool DisplayTitle;
		public string DesktopSrc;
		public string MobileSrc;
		public string EditText;
		public string EditURL;
		public bool IsSystemDefault;
		public string AttributeHash;
	}
}
