/*
 * Checks the portal, crypto and GUID libraries directly against a database seeded with one portal,
 * its tabs, modules and policies. Tests that change rows add or alter their own and undo or
 * isolate them, so the seeded data stays as the other tests expect. Tests that read state which
 * may already be held in the test process run their calls through DataTests.InOwnDomain. The
 * lambda leaves its values in the domain data under "result", and the test casts what InOwnDomain
 * returns.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BRIRERA.Crypto;
using Humanity.Utilities;
using PriveRia;
using Xunit;

namespace BrineTec.Tests
{
    /// <summary>The libraries: PriveRia against the SQL Server stand-in, the crypto and GUID helpers.</summary>
    public class LibraryTests
    {
        private const string Portal = "BRINETECPORTAL";

        [Fact]
        public void PortalSettingsLoadForTheDefaultTabAndForANamedTab()
        {
            // Tab index 0 with the "DEFAULT" ID loads the portal's home tab as the active tab.
            PortalSettings portal = new PortalSettings(0, "DEFAULT");
            Assert.Equal(Portal, portal.PortalId);
            Assert.Equal("BrineTec Portal", portal.PortalName);
            Assert.Equal("HOMETAB", portal.ActiveTab.TabId);
            Assert.Equal("Home", portal.ActiveTab.TabName);
            Assert.Equal(3, portal.DesktopTabs.Count);
            Assert.Equal(2, portal.MasterTabs.Count);
            // The tab lists hold untyped items, so each one is cast before its fields are read;
            // the third desktop tab is a child of the documents tab.
            Assert.Equal("DOCUMENTSTAB", ((TabStripDetails)portal.DesktopTabs[2]).ParentTabID);
            ModuleSettings module = (ModuleSettings)Assert.Single(portal.ActiveTab.Modules);
            Assert.Equal("NEWSMODULE", module.ModuleInstanceID);
            Assert.Equal("ContentPane", module.PaneName);
            Assert.True(module.DisplayTitle);
            Assert.Equal("25", portal.PolicyDefaultPagingSize);
            Assert.True(portal.TrackUserActivity);
            Assert.False(portal.PolicyPrivacyEnabled);
            Assert.Equal("ENTERPRISE", portal.PolicyPortalMode);
            Assert.Equal("en", portal.CurrentUICulture);

            // A named tab is loaded by its index and ID. Its breadcrumb joins the parent's name
            // and its own with " > ", and it has no modules.
            PortalSettings archive = new PortalSettings(2, "ARCHIVETAB");
            Assert.Equal("ARCHIVETAB", archive.ActiveTab.TabId);
            Assert.Equal(2, archive.ActiveTab.TabIndex);
            Assert.Equal("DOCUMENTSTAB", archive.ActiveTab.ParentTabID);
            Assert.Equal("Documents > Archive", archive.ActiveTab.BreadCrumbText);
            Assert.Empty(archive.ActiveTab.Modules);
        }

        [Fact]
        public void PortalSettingsLoadATabWithoutParentAndPoliciesWithoutValue()
        {
            // Adds a tab row holding a NULL column and blanks one policy value, so the test can
            // see how NULLs from the database are read.
            DataTests.Sql("INSERT INTO Tabs VALUES ('TOPTAB', 'BRINETECPORTAL', '0000000000A', 'Top', 9, NULL, 0, 1, 'Top', 1, 'n/a')");
            DataTests.Sql("UPDATE PortalPolicies SET Value = NULL WHERE PolicyID = 'B5930033286843399B2D1682B'");
            try
            {
                object loaded = DataTests.InOwnDomain(() =>
                {
                    PortalSettings top = new PortalSettings(3, "TOPTAB");
                    AppDomain.CurrentDomain.SetData("result", new[] { top.ActiveTab.TabName, top.ActiveTab.ParentTabID, top.PolicyDefaultPagingSize });
                });
                // The test expects the NULL parent to read as an empty string, and the paging size
                // to stay "25" even with the policy value NULL.
                Assert.Equal(new[] { "Top", "", "25" }, (string[])loaded);
            }
            finally
            {
                // Runs whether or not the asserts pass, removing the added tab and restoring the
                // policy so the seeded data is intact for other tests.
                DataTests.Sql("DELETE FROM Tabs WHERE TabID = 'TOPTAB'");
                DataTests.Sql("UPDATE PortalPolicies SET Value = '' WHERE PolicyID = 'B5930033286843399B2D1682B'");
            }
        }

        [Fact]
        public void ModuleSettingsAreReadByModule()
        {
            // Settings come back as a table keyed by setting name. A module without settings gives
            // an empty table, not null.
            Hashtable settings = PortalSettings.GetModuleSettings("NEWSMODULE");
            Assert.Equal("5", settings["ItemsToShow"]);
            Assert.Empty(PortalSettings.GetModuleSettings("NOMODULE"));
        }

        [Fact]
        public void ChildTabsAreCountedAndTabsFound()
        {
            // more calls than the connection pool holds: each gives its connection back
            for (int i = 0; i < 110; i++)
            {
                Assert.Equal(1, PortalSettings.CountChildTabs(Portal, "DOCUMENTSTAB"));
                Assert.True(PortalSettings.TabExists(Portal, "ARCHIVETAB"));
            }
            // A tab with no children counts zero rather than failing.
            Assert.Equal(0, PortalSettings.CountChildTabs(Portal, "HOMETAB"));
            // A hundred lookups of a missing tab must each return false and must still leave a
            // connection free for the final lookup of an existing tab.
            Assert.Equal(new[] { false, true }, DataTests.InOwnDomain(() =>
            {
                bool found = false;
                for (int i = 0; i < 100; i++)
                    found |= PortalSettings.TabExists("BRINETECPORTAL", "NOTAB");
                AppDomain.CurrentDomain.SetData("result", new[] { found, PortalSettings.TabExists("BRINETECPORTAL", "ARCHIVETAB") });
            }));
        }

        [Fact]
        public void TabItemsSortByTabOrderAfterANull()
        {
            TabItem third = new TabItem();
            third.TabOrder = 3;
            TabItem first = new TabItem();
            first.TabOrder = 1;
            TabItem second = new TabItem();
            second.TabOrder = 2;
            ArrayList tabs = new ArrayList { third, null, first, second };
            // ArrayList.Sort uses the items' own comparison and places the null first. The rest
            // follow TabOrder, so orders 3, 1, 2 sort to 1, 2, 3.
            tabs.Sort();
            Assert.Equal(new object[] { null, first, second, third }, tabs.ToArray());
            // Any item compares greater than null.
            Assert.Equal(1, first.CompareTo(null));
        }

        [Fact]
        public void ArchiveCallsActOnRowsOlderThanTheCutOff()
        {
            // The bounds are read after the call, so a result taken from the current time cannot
            // pass the upper bound; five seconds cover a slow run.
            Assert.InRange(ArchiveContent.GetNDaysEarlier(14), DateTime.Now.AddDays(-14).AddSeconds(-5), DateTime.Now.AddDays(-14));
            Assert.InRange(ArchiveContent.GetNHoursEarlier(1), DateTime.Now.AddHours(-1).AddSeconds(-5), DateTime.Now.AddHours(-1));
            Assert.InRange(ArchiveContent.GetNSecondsEarlier(30), DateTime.Now.AddSeconds(-35), DateTime.Now.AddSeconds(-30));

            // A random 20-character prefix keeps these rows apart from any others, and the
            // suffixes tell the old row from the new one.
            string id = Guid.NewGuid().ToString("N").Substring(0, 20);
            // A 2-hour-old token must go and a 30-minute-old one must stay, and likewise a
            // 20-day-old article against a 1-day-old one. The cut-offs therefore lie inside those
            // gaps.
            DataTests.Sql("INSERT INTO AuthTokens (TokenID, UserID, CreatedDate) VALUES (@p0, 'old', @p1)", id + "O", DateTime.Now.AddHours(-2));
            DataTests.Sql("INSERT INTO AuthTokens (TokenID, UserID, CreatedDate) VALUES (@p0, 'new', @p1)", id + "N", DateTime.Now.AddMinutes(-30));
            DataTests.Sql("INSERT INTO NewsArticles (Title, CreatedDate) VALUES (@p0, @p1)", id + "old", DateTime.Now.AddDays(-20));
            DataTests.Sql("INSERT INTO NewsArticles (Title, CreatedDate) VALUES (@p0, @p1)", id + "new", DateTime.Now.AddDays(-1));
            ArchiveContent.DeleteAuthTokens();
            ArchiveContent.ArchiveNewsArticles();
            Assert.Equal(0, Convert.ToInt32(DataTests.Sql("SELECT COUNT(*) FROM AuthTokens WHERE TokenID = @p0", id + "O")));
            Assert.Equal(1, Convert.ToInt32(DataTests.Sql("SELECT COUNT(*) FROM AuthTokens WHERE TokenID = @p0", id + "N")));
            Assert.True((bool)DataTests.Sql("SELECT Archived FROM NewsArticles WHERE Title = @p0", id + "old"));
            Assert.False((bool)DataTests.Sql("SELECT Archived FROM NewsArticles WHERE Title = @p0", id + "new"));
        }

        [Fact]
        public void CryptoSupportRoundTripsStringsStreamsAndFiles()
        {
            // Both constructors are checked, one taking a pass phrase and one taking a flag, each
            // through the same round trips.
            foreach (CryptoSupport crypto in new[] { new CryptoSupport("a pass phrase"), new CryptoSupport(true) })
            {
                string secret = crypto.EncryptString("The plain text");
                Assert.NotEqual("The plain text", secret);
                Assert.Equal("The plain text", crypto.DecryptString(secret));

                byte[] data = Encoding.UTF8.GetBytes("Stream content");
                MemoryStream encrypted = crypto.EncryptStream(new MemoryStream(data));
                // Decryption reads from a fresh stream over the encrypted bytes, so it starts at
                // position 0 wherever the returned stream was left.
                Assert.Equal(data, crypto.DecryptStream(new MemoryStream(encrypted.ToArray())).ToArray());

                string plain = Path.GetTempFileName();
                string target = plain + ".enc";
                File.WriteAllBytes(plain, data);
                Assert.True(crypto.EncryptFile(plain, target));
                Assert.Equal(data, crypto.DecryptStream(new MemoryStream(File.ReadAllBytes(target))).ToArray());
                // The one-argument call encrypts the file in place. The test expects the same
                // bytes as the two-path call, so the same object must give the same output for the
                // same data.
                Assert.True(crypto.EncryptFile(plain));
                Assert.Equal(File.ReadAllBytes(target), File.ReadAllBytes(plain));
                // GetTempFileName creates the file on disk, so both it and the encrypted copy are
                // deleted.
                File.Delete(plain);
                File.Delete(target);
            }
        }

        [Fact]
        public void WrongPassPhraseOrMalformedTextDoesNotComeBackAsPlainText()
        {
            // The test does not fix what a wrong phrase or non-base64 input returns. It only
            // requires that neither gives back the plain text.
            object result = DataTests.InOwnDomain(() =>
            {
                string secret = new CryptoSupport("the right phrase").EncryptString("The plain text");
                AppDomain.CurrentDomain.SetData("result", new[] {
                    new CryptoSupport("a wrong phrase").DecryptString(secret), new CryptoSupport("the right phrase").DecryptString("not base64!") });
            });
            string[] values = (string[])result;
            Assert.NotEqual("The plain text", values[0]);
            Assert.NotEqual("not base64!", values[1]);
        }

        [Fact]
        public void PasswordSaltsDifferAndHashesRepeat()
        {
            string salt = PasswordCrypto.CreateSalt(16);
            // The argument is the salt's byte count: 16 bytes come back as a 24-character base64
            // string.
            Assert.Equal(16, Convert.FromBase64String(salt).Length);
            Assert.NotEqual(salt, PasswordCrypto.CreateSalt(16));
            object hashes = DataTests.InOwnDomain(() => AppDomain.CurrentDomain.SetData("result", new[] {
                PasswordCrypto.CreatePasswordHash("password", "salt"), PasswordCrypto.CreatePasswordHash("password", "salt"),
                PasswordCrypto.CreatePasswordHash("password", "pepper") }));
            string[] values = (string[])hashes;
            // A hash is 40 upper-case hex digits (20 bytes). The same password and salt repeat it,
            // and another salt changes it.
            Assert.Matches("^[0-9A-F]{40}$", values[0]);
            Assert.Equal(values[0], values[1]);
            Assert.NotEqual(values[0], values[2]);
        }

        [Fact]
        public void AttributeHashIsValidUntilAFieldChanges()
        {
            CryptoSupport crypto = new CryptoSupport(true);
            ModuleInstanceAttributes module = new ModuleInstanceAttributes();
            module.ModuleInstanceID = "NEWSMODULE";
            module.TabID = "HOMETAB";
            module.ModuleTitle = "News";
            module.PaneName = "ContentPane";
            string hash = crypto.CreateHashModuleInstance(module);
            // The hash may be in either case here, unlike the password hash.
            Assert.Matches("^[0-9A-Fa-f]{40}$", hash);
            Assert.True(crypto.ValidHashModuleInstance(module, hash));
            // Changing only the pane name makes the old hash fail, so the pane name is part of the
            // hashed fields.
            module.PaneName = "LeftPane";
            Assert.False(crypto.ValidHashModuleInstance(module, hash));
        }

        [Fact]
        public void GuidHelpersHaveTheirLengthsAndForm()
        {
            // The four forms are 32 hex digits, 36 characters with dashes, 25 digits and 10
            // digits; two 25-digit values in a row must differ.
            Assert.Matches("^[0-9A-F]{32}$", GUIDSupport.GenerateGUID());
            Assert.Matches("^[0-9A-F]{8}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{12}$", GUIDSupport.GenerateFULLGUID());
            Assert.Matches("^[0-9A-F]{25}$", GUIDSupport.GenerateGUID25());
            Assert.Matches("^[0-9A-F]{10}$", GUIDSupport.GenerateGUID10());
            Assert.NotEqual(GUIDSupport.GenerateGUID25(), GUIDSupport.GenerateGUID25());
        }
    }
}
