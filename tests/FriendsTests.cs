/*
 * Checks the members' pages through the running site: saved preferences and the page size they
 * set, the owner's watermark settings, changing a password, and password recovery. Stored reads or
 * rewrites a member's profile value straight in the SQLite membership database under the site's
 * App_Data folder. The recovery test counts the mail files written in that same folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

namespace BrineTec.Tests
{
    /// <summary>The members' area through the running site.</summary>
    public class FriendsTests
    {
        /// <summary>
        /// Goes two folders up from the test output and then into the site's App_Data, which holds
        /// the membership database and a Mail folder.
        /// </summary>
        internal static readonly string AppData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../site/App_Data");

        private static int Rows(string html)
        {
            // Counts the download links, one per document row.
            return Regex.Matches(html, "<a href=\"[^\"]*DocumentDownload.aspx\\?documentid=\\d+\">").Count;
        }

        private static List<DocumentDetails> Documents(int count)
        {
            return Enumerable.Range(0, count).Select(i => DataTests.NewDocument("Paging " + i, "paging", true)).ToList();
        }

        internal static object Stored(string user, string name, string newValue = null)
        {
            // Each call opens and disposes its own SQLite connection.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(AppData, "aspnetdb.sqlite") + ";version=3"))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                // A null newValue means read, and any other value updates the entry with that name
                // for that user, so this helper can never set a value to null.
                command.CommandText = (newValue == null ? "SELECT ValueString FROM ProfileData" : "UPDATE ProfileData SET ValueString = @Value")
                    + " WHERE Name = @Name AND Profile = (SELECT pId FROM Profiles WHERE Username = @User)";
                command.Parameters.AddWithValue("@Value", newValue);
                command.Parameters.AddWithValue("@Name", name);
                command.Parameters.AddWithValue("@User", user);
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void SavedPreferencesAreKeptAndSetThePageSize()
        {
            WebSession member = new WebSession();
            string name = AdminTests.SignInNewMember(member);
            member.Get("/Friends/MyBrineTecPreferences.aspx");
            Assert.Contains("FreshCutLawn", member.Html);
            // Saving sends the member back to the members' home page.
            member.PostBack("BtnUpdate.x", new Dictionary<string, string> { { "ThemeList", "FreshCutLawn" }, { "optPreferredPagingSize", "5" } });
            Assert.EndsWith("/Friends/MyBrineTec.aspx", member.Url);
            Assert.Equal("FreshCutLawn", Stored(name, "PreferredTheme"));
            Assert.Equal("5", Stored(name, "BrineTecPreferences.DataPagingSize"));
            member.Get("/Friends/MyBrineTecPreferences.aspx");
            // The form shows the saved size and theme as chosen.
            Assert.Matches("value=\"5\" checked=\"checked\"", member.Html);
            Assert.Matches("selected=\"selected\" value=\"FreshCutLawn\"", member.Html);

            // Twenty-six readable documents are more than a page at any size used here, so every
            // page shown is full.
            List<DocumentDetails> documents = Documents(26);
            member.Get("/Friends/GetBrineTec-FREE.aspx");
            Assert.Equal(5, Rows(member.Html));
            member.Get("/Documents/Documents.aspx");
            Assert.Equal(5, Rows(member.Html));

            // Writes a size straight into the profile, outside the page's own options.
            Stored(name, "BrineTecPreferences.DataPagingSize", "500");
            member.Get("/Friends/GetBrineTec-FREE.aspx");
            // The list shows 25 rows for the stored 500 and writes 25 back to the profile.
            Assert.Equal(25, Rows(member.Html));
            Assert.Equal("25", Stored(name, "BrineTecPreferences.DataPagingSize"));

            // an anonymous visitor sees the list at the default page size
            WebSession visitor = new WebSession();
            visitor.Get("/Friends/GetBrineTec-FREE.aspx");
            // With no stored preference, the page size is ten.
            Assert.Equal(10, Rows(visitor.Html));
            foreach (DocumentDetails d in documents)
                DocumentDetails.Delete(d.DocumentID);
        }

        [Fact]
        public void OwnerChangesTheWatermarkAndAPlainMemberIsNotShownIt()
        {
            WebSession admin = AdminTests.Admin();
            admin.Get("/Friends/MyBrineTecPreferences.aspx");
            string mark = "Mark " + Guid.NewGuid().ToString("N").Substring(0, 6);
            admin.PostBack("BtnUpdate.x", new Dictionary<string, string> {
                { "ThemeList", "FreshCutLawn" }, { "optPreferredPagingSize", "25" }, { "WatermarkCopyright", "(c) " + mark },
                { "WatermarkText1", mark + " 1" }, { "WatermarkText2", mark + " 2" }, { "WatermarkText3", mark + " 3" }, { "WatermarkText4", "A & B" } });
            Watermark watermark = Watermark.DefaultWatermark();
            Assert.Equal("(c) " + mark, watermark.CopyRightMsg);
            Assert.Equal(mark + " 3", watermark.WatermarkText3);
            // The ampersand is stored HTML-encoded.
            Assert.Equal("A &amp; B", watermark.WatermarkText4);

            WebSession member = new WebSession();
            AdminTests.SignInNewMember(member);
            member.Get("/Friends/MyBrineTecPreferences.aspx");
            Assert.Contains("optPreferredPagingSize", member.Html);
            // A plain member sees the paging choice but not the watermark fields.
            Assert.DoesNotContain("WatermarkCopyright", member.Html);
        }

        [Fact]
        public void MemberChangesTheirPasswordAndAWrongCurrentOneIsRefused()
        {
            WebSession member = new WebSession();
            string name = AdminTests.SignInNewMember(member);
            member.Get("/Friends/ChangeUserPassword.aspx");
            // A wrong current password leaves the form showing; the right one, posted next, is the
            // password the member signed up with.
            member.PostBack("ChangePasswordPushButton", new Dictionary<string, string> {
                { "CurrentPassword", "Wrong#1" }, { "NewPassword", "Secret#3" }, { "ConfirmNewPassword", "Secret#3" } });
            Assert.Contains("CurrentPassword", member.Html);
            member.PostBack("ChangePasswordPushButton", new Dictionary<string, string> {
                { "CurrentPassword", "Secret#1" }, { "NewPassword", "Secret#3" }, { "ConfirmNewPassword", "Secret#3" } });
            Assert.DoesNotContain("CurrentPassword", member.Html);

            // A fresh session shows that the new password signs in.
            WebSession again = new WebSession();
            again.SignIn(name, "Secret#3");
            Assert.Contains("Logout", again.Html);
        }

        [Fact]
        public void RecoveryMailsTheMemberAndRefusesAnUnknownName()
        {
            string name = AdminTests.CreateMember(AdminTests.Admin(), "Secret#1", false);
            string mail = Path.Combine(AppData, "Mail");
            int before = Directory.GetFiles(mail).Length;
            WebSession visitor = new WebSession();
            visitor.Get("/Friends/PasswordRecovery.aspx");
            // An unknown name keeps the form up and writes no mail file.
            visitor.PostBack("SubmitButton", new Dictionary<string, string> { { "UserName", "nobody" + name } });
            Assert.Contains("UserName", visitor.Html);
            Assert.Equal(before, Directory.GetFiles(mail).Length);

            visitor.PostBack("SubmitButton", new Dictionary<string, string> { { "UserName", name } });
            // Single demands exactly one mail file naming this member's address.
            string sent = Directory.GetFiles(mail).Select(File.ReadAllText).Single(text => text.Contains(name + "@example.org"));
            Assert.Contains("Your BrineTec password", sent);
        }
    }
}
