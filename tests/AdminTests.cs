/*
 * Drives the administrators' pages end to end through WebSession, then checks each result three
 * ways: in the rendered HTML, directly in the SQLite membership database, and through LinksDAL and
 * DocumentDetails. CreateMember is the setup most tests share, taking a fresh member through the
 * wizard and its final step. Because every member gets a random name, the tests can run again
 * against the same database without colliding. MembershipSql lets a test change rows behind the
 * site's back before loading a page, and GridRow isolates one member's row in the grid so that
 * assertions cannot match text from another row.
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
    /// <summary>The administrators' area through the running site, signed in as admin.user.</summary>
    public class AdminTests
    {
        /// <summary>
        /// Each call returns a new session with its own sign-in, so tests never share cookies or
        /// page state.
        /// </summary>
        internal static WebSession Admin()
        {
            WebSession web = new WebSession();
            web.SignIn("admin.user", "Admin#2026");
            return web;
        }

        /// <summary>Creates a member through the wizard and its final step; returns the name.</summary>
        internal static string CreateMember(WebSession admin, string password, bool owner)
        {
            // Keeps the first 8 hex digits of a dash-free GUID, giving a 9-character name: "m"
            // followed by 8 hex digits.
            string name = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            admin.Get("/Admin/Friends.aspx");
            // Posting the wizard's first step should redirect to the final step with the new name
            // in the query string, which the next line checks before the final form is posted.
            admin.PostBack("StepNextButtonButton", new Dictionary<string, string> {
                { "UserName", name }, { "Password", password }, { "ConfirmPassword", password }, { "Email", name + "@example.org" } });
            Assert.Contains("FinalCreateUserWizardStep.aspx?username=" + name, admin.Url);
            Dictionary<string, string> final = new Dictionary<string, string> { { "FullNameField", "Full " + name } };
            // A checked CheckBox3 makes the member an administrator, as the grid icon and the role
            // count in later tests show. An unchecked box is simply left out of the form, as a
            // browser would leave it out.
            if (owner) final["CheckBox3"] = "on";
            admin.PostBack("BtnUpdate.x", final);
            Assert.EndsWith("/Admin/Friends.aspx", admin.Url);
            return name;
        }

        /// <summary>Creates a plain member and signs the given session in as them; returns the name.</summary>
        internal static string SignInNewMember(WebSession member)
        {
            // Creates the member with a separate admin session, so the caller's session ends up
            // signed in only as the member.
            string name = CreateMember(Admin(), "Secret#1", false);
            member.SignIn(name, "Secret#1");
            return name;
        }

        /// <summary>Runs one statement on the membership database with the user name as @User.</summary>
        internal static object MembershipSql(string text, string user)
        {
            // Opens the site's SQLite membership file directly, with a new connection for each
            // call that is disposed on return.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(FriendsTests.AppData, "aspnetdb.sqlite") + ";version=3"))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = text;
                // The name is bound as a parameter, so quotes or ampersands in it need no escaping
                // in the statement text.
                command.Parameters.AddWithValue("@User", user);
                // Returns the first column of the first row, so COUNT(*) comes back as a long,
                // which is why a caller compares it with 1L.
                return command.ExecuteScalar();
            }
        }

        private static string GridRow(string html, string name)
        {
            // Finds a table row containing a cell exactly equal to the name. The (?:(?!</tr>).)*
            // parts stop the match from spreading across rows, and Singleline lets "." cross
            // newlines. The name is inserted without escaping; generated names contain no regex
            // metacharacters.
            Match row = Regex.Match(html, "<tr>(?:(?!</tr>).)*<td>" + name + "</td>(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            // Returns null when no row holds the name, which DeletedMemberIsGoneFromTheGrid relies
            // on.
            return row.Success ? row.Value : null;
        }

        /// <summary>
        /// Checks both kinds of member that CreateMember makes. An owner row shows the admin icon,
        /// a check mark and a delete link, and the signed-in admin has no delete link for themself.
        /// A plain member shows the friend icon and gets the stored profile defaults.
        /// </summary>
        [Fact]
        public void MemberIsCreatedThroughTheWizardAndTheFinalStep()
        {
            WebSession admin = Admin();
            string name = CreateMember(admin, "Secret#1", true);
            string row = GridRow(admin.Html, name);
            Assert.Contains("Full " + name, row);
            Assert.Contains("AdminUser.png", row);
            Assert.Contains("check.gif", row);
            Assert.Contains("FriendDelete.aspx?username=" + name, row);
            Assert.DoesNotContain("FriendDelete.aspx?username=admin.user", admin.Html);

            string plain = CreateMember(admin, "Secret#1", false);
            row = GridRow(admin.Html, plain);
            Assert.Contains("AFriend.png", row);
            Assert.Contains("spacer.gif", row);
            Assert.Equal("FreshCutLawn", FriendsTests.Stored(plain, "PreferredTheme"));
            Assert.Equal("25", FriendsTests.Stored(plain, "BrineTecPreferences.DataPagingSize"));

            // the administrator is still signed in as themself
            admin.Get("/Admin/Links.aspx");
            Assert.EndsWith("/Admin/Links.aspx", admin.Url);
        }

        /// <summary>
        /// Only the email and full name are posted, so every checkbox counts as unchecked. The
        /// member is therefore saved unapproved, which the grid shows as ADisabledFriend.png.
        /// </summary>
        [Fact]
        public void MemberEmailAndApprovalAreEdited()
        {
            WebSession admin = Admin();
            string name = CreateMember(admin, "Secret#1", false);
            admin.Get("/Admin/FriendEdit.aspx?username=" + name);
            Assert.Contains("Full " + name, admin.Html);
            admin.PostBack("BtnUpdate.x", new Dictionary<string, string> {
                { "TextBox2", "changed." + name + "@example.org" }, { "FullNameField", "Full " + name } });
            Assert.EndsWith("/Admin/Friends.aspx", admin.Url);
            string row = GridRow(admin.Html, name);
            Assert.Contains("changed." + name + "@example.org", row);
            Assert.Contains("ADisabledFriend.png", row);
        }

        [Fact]
        public void MemberPagesSaveTheNameAndAdministratorsRoleAsShown()
        {
            WebSession admin = Admin();
            string name = CreateMember(admin, "Secret#1", true);
            // Seeds text with an ampersand and doubled SQL quotes; 'Tom & Jerry''s' is stored as
            // Tom & Jerry's, the value expected after each save below.
            MembershipSql("UPDATE Users SET Comment = 'Tom & Jerry''s', Email = 'o''brien@example.org' WHERE Username = @User", name);
            foreach (string page in new[] { "/Admin/FinalCreateUserWizardStep.aspx?username=", "/Admin/FriendEdit.aspx?username=" })
            {
                // an administrator outside the owners' role is shown with the box checked, and a save keeps the role
                MembershipSql("DELETE FROM UsersInRoles WHERE Username = @User AND Rolename = 'BrineTecOwners'", name);
                admin.Get(page + name);
                Assert.Matches("name=\"ctl00\\$Main\\$CheckBox3\" checked", admin.Html);
                // Posts back exactly the values the page rendered. If a save changed the encoding
                // of the text, the stored Comment would no longer match.
                admin.PostBack("BtnUpdate.x", new Dictionary<string, string> {
                    { "TextBox2", admin.Shown("TextBox2") }, { "FullNameField", admin.Shown("FullNameField") }, { "CheckBox1", "on" }, { "CheckBox3", "on" } });
                Assert.EndsWith("/Admin/Friends.aspx", admin.Url);
                Assert.Equal("Tom & Jerry's", MembershipSql("SELECT Comment FROM Users WHERE Username = @User", name));
                Assert.Equal(1L, MembershipSql("SELECT COUNT(*) FROM UsersInRoles WHERE Username = @User AND Rolename = 'Administrators'", name));
            }
        }

        /// <summary>
        /// Suspending takes two pages: btnSuspend on the edit page leads to FriendSuspend, whose
        /// BtnUpdate confirms. A fresh session then signs in as the member, and its page must show
        /// no Logout link.
        /// </summary>
        [Fact]
        public void SuspendedMemberCannotSignIn()
        {
            WebSession admin = Admin();
            string name = CreateMember(admin, "Secret#1", false);
            admin.Get("/Admin/FriendEdit.aspx?username=" + name);
            admin.PostBack("btnSuspend");
            Assert.Contains("/Admin/FriendSuspend.aspx?username=" + name, admin.Url);
            admin.PostBack("BtnUpdate.x");
            Assert.EndsWith("/Admin/Friends.aspx", admin.Url);

            WebSession member = new WebSession();
            member.SignIn(name, "Secret#1");
            Assert.DoesNotContain("Logout", member.Html);
        }

        [Fact]
        public void ChangedPasswordSignsIn()
        {
            WebSession admin = Admin();
            string name = CreateMember(admin, "Secret#1", false);
            admin.Get("/Admin/FriendEdit.aspx?username=" + name);
            admin.PostBack("btnResetPassword");
            Assert.Contains("/Admin/ChangeUserPassword.aspx?username=" + name, admin.Url);
            // The current password is posted even in the admin flow, because the ChangePassword
            // control asks for it. Success is judged only by the new password signing in.
            admin.PostBack("ChangePasswordPushButton", new Dictionary<string, string> {
                { "CurrentPassword", "Secret#1" }, { "NewPassword", "Secret#2" }, { "ConfirmNewPassword", "Secret#2" } });

            WebSession member = new WebSession();
            member.SignIn(name, "Secret#2");
            Assert.Contains("Logout", member.Html);
        }

        [Fact]
        public void DeletedMemberIsGoneFromTheGrid()
        {
            WebSession admin = Admin();
            string name = CreateMember(admin, "Secret#1", false);
            admin.Get("/Admin/FriendDelete.aspx?username=" + name);
            admin.PostBack("BtnUpdate.x");
            Assert.EndsWith("/Admin/Friends.aspx", admin.Url);
            Assert.Null(GridRow(admin.Html, name));
        }

        [Fact]
        public void MemberWithoutAdminRolesIsKeptOut()
        {
            // A member without admin roles who asks for an admin page is redirected to the login
            // page instead of being shown the grid.
            string name = CreateMember(Admin(), "Secret#1", false);
            WebSession member = new WebSession();
            member.SignIn(name, "Secret#1");
            member.Get("/Admin/Friends.aspx");
            Assert.Contains("/Login.aspx", member.Url);
        }

        [Fact]
        public void LinkIsAddedEditedListedAndDeleted()
        {
            WebSession admin = Admin();
            // Comparing the count taken here with later counts keeps the test valid when the
            // database already holds links.
            int before = LinksDAL.TotalNumberOfLinks();
            admin.Get("/Admin/Links.aspx");
            Assert.Contains("LinkAdd.aspx", admin.Html);
            admin.Get("/Admin/LinkAdd.aspx");
            // An empty title must be rejected with a message and must add nothing.
            admin.PostBack("BtnUpdate.x", new Dictionary<string, string> { { "TitleField", "" }, { "URLField", "http://example.org/" }, { "chkEnabled", "on" } });
            Assert.Contains("Please enter a title", admin.Html);
            Assert.Equal(before, LinksDAL.TotalNumberOfLinks());

            string title = "Admin link " + Guid.NewGuid().ToString("N").Substring(0, 6);
            admin.PostBack("BtnUpdate.x", new Dictionary<string, string> { { "TitleField", title }, { "URLField", "http://example.org/" }, { "chkEnabled", "on" } });
            Assert.EndsWith("/Admin/Links.aspx", admin.Url);
            // The new link is found by its random title, and its author must be the signed-in
            // admin.
            LinksDAL link = LinksDAL.GetPagedLinks().Single(l => l.Title == title);
            Assert.Equal("admin.user", link.AuthorUserID);

            admin.Get("/Admin/LinkEdit.aspx?linkid=" + link.LinkID);
            // chkEnabled is left out and chkPublic is sent, so this edit renames the link and sets
            // IsPublic, which is read back through a fresh LinksDAL loaded by id.
            admin.PostBack("BtnUpdate.x", new Dictionary<string, string> { { "TitleField", title + " edited" }, { "URLField", "http://example.org/x" }, { "chkPublic", "on" } });
            Assert.EndsWith("/Admin/Links.aspx", admin.Url);
            Assert.Contains(title + " edited", admin.Html);
            Assert.Contains("LinkEdit.aspx?linkid=" + link.LinkID, admin.Html);
            Assert.True(new LinksDAL(link.LinkID).IsPublic);

            admin.Get("/Admin/LinkDelete.aspx?linkid=" + link.LinkID);
            admin.PostBack("BtnUpdate.x");
            Assert.DoesNotContain(title, admin.Html);
            Assert.Equal(before, LinksDAL.TotalNumberOfLinks());
        }

        [Fact]
        public void LinkKeepsItsTextAsShownAndAnUnknownAuthorDoesNotStopItsPages()
        {
            // Adds a link directly, with text that HTML encoding would change and an author who is
            // no member. It then re-posts the values the edit page shows; the saved fields must
            // equal the originals, and the pages must still load and delete the link.
            LinksDAL link = new LinksDAL();
            link.Title = "Tom & Jerry's";
            link.Url = "http://example.org/?a=1&b=2";
            link.Description = "Cats & mice";
            link.AuthorUserID = "nobody." + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The page URLs below use link.LinkID, so the test relies on Add setting it on the
            // object passed in.
            LinksDAL.Add(link);
            WebSession admin = Admin();
            admin.Get("/Admin/LinkEdit.aspx?linkid=" + link.LinkID);
            admin.PostBack("BtnUpdate.x", new Dictionary<string, string> {
                { "TitleField", admin.Shown("TitleField") }, { "URLField", admin.Shown("URLField") }, { "DescriptionField", admin.Shown("DescriptionField") }, { "chkEnabled", "on" } });
            Assert.EndsWith("/Admin/Links.aspx", admin.Url);
            LinksDAL saved = new LinksDAL(link.LinkID);
            Assert.Equal(new[] { "Tom & Jerry's", "http://example.org/?a=1&b=2", "Cats & mice" }, new[] { saved.Title, saved.Url, saved.Description });

            admin.Get("/Admin/LinkDelete.aspx?linkid=" + link.LinkID);
            admin.PostBack("BtnUpdate.x");
            Assert.DoesNotContain(LinksDAL.GetPagedLinks(), l => l.LinkID == link.LinkID);
        }

        [Fact]
        public void UpgradeButtonLeadsToManage()
        {
            WebSession admin = Admin();
            admin.Get("/Upgrade.aspx");
            // The posted image-button name carries the ".x" coordinate suffix that a browser adds
            // when an image button is clicked.
            admin.PostBack("btnDownloadPersonal.x");
            Assert.EndsWith("/Admin/Manage.aspx", admin.Url);
        }

        [Fact]
        public void DetailsOpensTheDocumentItsPageNames()
        {
            // Adding two documents guarantees at least two entries, so documents[1] exists.
            DataTests.NewDocument("Details first", "one", true);
            DataTests.NewDocument("Details second", "two", true);
            List<DocumentDetails> documents = DocumentDetails.GetDocuments();
            WebSession admin = Admin();
            // Page=1 is expected to open documents[1], the second entry in the order GetDocuments
            // returns, so the page number works as a zero-based index.
            admin.Get("/Admin/Details.aspx?Page=1");
            Assert.Contains("<h2>" + documents[1].DisplayName + "</h2>", admin.Html);
            // Deletes every document whose name starts with "Details ", including any left over
            // from earlier runs.
            foreach (DocumentDetails d in documents.Where(d => d.DisplayName.StartsWith("Details ")))
                DocumentDetails.Delete(d.DocumentID);
        }
    }
}
