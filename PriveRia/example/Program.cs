/*
 * Exercises PortalSettings from the console: the constructor call supplies everything printed
 * except module settings, which come from one GetModuleSettings query per module, and
 * ArchiveContent's static calls run last.
 */
using System;
using System.Collections;
using PriveRia;

namespace PortalExample
{
    /// <summary>
    /// Loads the portal settings for the default tab, prints the portal, its tabs in tab order and
    /// the active tab's modules with their settings, then runs the two archive calls.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // "DEFAULT" makes the constructor replace the active tab's id with the first desktop
            // tab's id, which is the id the [active] marker below compares against.
            PortalSettings portal = new PortalSettings(0, "DEFAULT");
            Console.WriteLine("Portal: " + portal.PortalName);

            // Copies into TabItem objects so Sort can use TabItem's own ordering; DesktopTabs
            // keeps the order the procedure returned.
            ArrayList tabs = new ArrayList();
            foreach (TabStripDetails details in portal.DesktopTabs)
            {
                TabItem tab = new TabItem();
                tab.TabId = details.TabId;
                tab.TabName = details.TabName;
                tab.TabOrder = details.TabOrder;
                tab.ParentTabID = details.ParentTabID;
                tabs.Add(tab);
            }
            tabs.Sort();
            foreach (TabItem tab in tabs)
                Console.WriteLine("Tab " + tab.TabOrder + ": " + tab.TabName + (tab.IsChild ? " (under " + tab.ParentTabID + ")" : "")
                    + (tab.TabId == portal.ActiveTab.TabId ? " [active]" : ""));

            foreach (ModuleSettings module in portal.ActiveTab.Modules)
            {
                Console.WriteLine("Module " + module.ModuleTitle + " in " + module.PaneName + ": " + module.DesktopSrc);
                // Each module costs a separate database call, keyed by its instance id.
                foreach (DictionaryEntry setting in PortalSettings.GetModuleSettings(module.ModuleInstanceID))
                    Console.WriteLine("  " + setting.Key + " = " + setting.Value);
            }

            ArchiveContent.DeleteAuthTokens();
            ArchiveContent.ArchiveNewsArticles();
            Console.WriteLine("Removed the sign-in tokens older than " + ArchiveContent.GetNHoursEarlier(1)
                + " and archived the news articles older than " + ArchiveContent.GetNDaysEarlier(14) + ".");
        }
    }
}
