/*
 * Exercises the documents pages as an administrator, as freshly signed-in members and as an
 * anonymous visitor. It checks listing, searching, sorting, paging, editing, deleting and
 * downloading, and which of these the document's friends flags allow. Rows are created through
 * DataTests.NewDocument and Document, sessions come from AdminTests, and page output is read with
 * the Names and Total regular expressions. Grid sorting and paging are driven by posting the
 * __EVENTTARGET and __EVENTARGUMENT fields that a grid's links would send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace BrineTec.Tests
{
    /// <summary>
    /// The documents area through the running site. The licence check refuses every new document,
    /// so the documents are put in behind it through DocumentDetails.Add.
    /// </summary>
    public class DocumentsTests
    {
        private static DocumentDetails Document(string name, bool friendsWrite, bool friendsDelete)
        {
            // Starts from a friends-readable document, reloads it with its bytes, sets the write
            // and delete flags and saves it.
            DocumentDetails doc = DataTests.NewDocument(name, "About " + name, true);
            doc = new DocumentDetails(doc.DocumentID, true);
            doc.AllowFriendsWRITE = friendsWrite;
            doc.AllowFriendsDELETE = friendsDelete;
            DocumentDetails.Update(doc);
            return doc;
        }

        private static WebSession Member()
        {
            WebSession member = new WebSession();
            // Signs the session in as a brand-new member, a user other than the documents' author.
            AdminTests.SignInNewMember(member);
            return member;
        }

        private static List<string> Names(string html)
        {
            // Collects, in page order, the text of each download link, which the list shows as the
            // document's name.
            return Regex.Matches(html, "<a href=\"[^\"]*DocumentDownload.aspx\\?documentid=\\d+\">([^<]+)</a>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        private static int Total(string html)
        {
            // Reads the count from text such as "12 documents in total", singular or plural, with
            // any spacing.
            return int.Parse(Regex.Match(html, "<p>(\\d+) +documents? *in total").Groups[1].Value);
        }

        [Fact]
        public void ListSortsAndFindsDocumentsByAWordOfTheirDescription()
        {
            // A random word ties the search to this test's documents alone.
            string word = "w" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DocumentDetails b = Document("Sortable B " + word, false, false);
            DocumentDetails a = Document("Sortable A " + word, false, false);
            // This one has friends-read off, and its description carries the same word.
            DocumentDetails hidden = DataTests.NewDocument("Hidden " + word, "About " + word, false);
            WebSession admin = AdminTests.Admin();
            admin.Get("/Documents/Documents.aspx");
            Assert.Contains("ctl00_Main_ObjectGrid", admin.Html);

            admin.PostBack("SearchNowButton.x", new Dictionary<string, string> { { "SearchText", word } });
            // Unsorted results come in insertion order: B, A, then the hidden one, which the admin
            // still sees.
            Assert.Equal(new[] { "Sortable B " + word, "Sortable A " + word, "Hidden " + word }, Names(admin.Html));
            // Imitates a click on the grid's DisplayName header, with SearchText sent again so the
            // same search is the one sorted.
            admin.PostBack("", new Dictionary<string, string> { { "__EVENTTARGET", "ctl00$Main$ObjectGrid" }, { "__EVENTARGUMENT", "Sort$DisplayName" }, { "SearchText", word } });
            Assert.Equal(new[] { "Hidden " + word, "Sortable A " + word, "Sortable B " + word }, Names(admin.Html));

            // a member without the admin roles does not see the document friends may not read
            WebSession member = Member();
            member.Get("/Documents/Documents.aspx");
            member.PostBack("SearchNowButton.x", new Dictionary<string, string> { { "SearchText", word } });
            Assert.Equal(new[] { "Sortable B " + word, "Sortable A " + word }, Names(member.Html));
            int unreadable = DocumentDetails.GetDocuments().Count(d => !d.AllowFriendsREAD);
            // The member's total is the admin's total less every document in the table that has
            // friends-read off.
            Assert.Equal(Total(admin.Html) - unreadable, Total(member.Html));

            admin.PostBack("SearchNowButton.x", new Dictionary<string, string> { { "SearchText", "nothing" + word } });
            Assert.Empty(Names(admin.Html));
            foreach (DocumentDetails d in new[] { a, b, hidden })
                DocumentDetails.Delete(d.DocumentID);
        }

        [Fact]
        public void PagesCountOnlyTheDocumentsTheVisitorIsShown()
        {
            // Counts the friends-readable rows before adding, which sets how many pages to walk.
            int shown = Convert.ToInt32(DataTests.Sql("SELECT COUNT(*) FROM Documents WHERE AllowFriendsREAD = 1"));
            string tag = "Paged " + Guid.NewGuid().ToString("N").Substring(0, 6) + " ";
            List<DocumentDetails> added = new List<DocumentDetails> { DataTests.NewDocument(tag + "hidden", "paged", false) };
            for (int i = 0; i < 10; i++)
                added.Add(DataTests.NewDocument(tag + i, "paged", true));

            // an anonymous visitor sees ten rows a page; the ten new ones fill the end of one page and the start of the next
            WebSession visitor = new WebSession();
            visitor.Get("/Friends/GetBrineTec-FREE.aspx");
            List<string> names = new List<string>();
            // Walks one page past what the old rows and the ten new ones need. For example, 37
            // readable rows give pages 1 to 5, and after adding, rows 38 to 47 sit on pages 4 and
            // 5.
            for (int page = 1; page <= shown / 10 + 2; page++)
            {
                // Page 1 is the page first loaded; each later page is reached by posting Page$N to
                // the grid.
                if (page > 1)
                    visitor.PostBack("", new Dictionary<string, string> { { "__EVENTTARGET", "ctl00$Main$ObjectGrid" }, { "__EVENTARGUMENT", "Page$" + page } });
                names.AddRange(Names(visitor.Html).Where(n => n.StartsWith(tag)));
            }
            // The ten tagged rows must each appear once and in order, and the hidden one never.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => tag + i), names);
            added.ForEach(d => DocumentDetails.Delete(d.DocumentID));
        }

        [Fact]
        public void AddingIsRefusedWhileTheLicenceCheckRefuses()
        {
            WebSession admin = AdminTests.Admin();
            admin.Get("/Documents/Documents.aspx");
            // aspNetDisabled is the class ASP.NET puts on a disabled control's markup.
            Assert.Matches("name=\"ctl00\\$Main\\$btnAdd\"[^>]*aspNetDisabled", admin.Html);
            Assert.Contains("document_add_disabled.png", admin.Html);
            admin.Get("/Documents/DocumentAdd.aspx");
            // The add page still renders its file field.
            Assert.Contains("BlobFile", admin.Html);
            Assert.DoesNotContain("ImageButton4", admin.Html);
        }

        [Fact]
        public void OwnerEditsADocumentAndAMemberWithoutWriteCannot()
        {
            DocumentDetails doc = Document("Editable", false, false);
            WebSession admin = AdminTests.Admin();
            admin.Get("/Documents/DocumentEdit.aspx?documentid=" + doc.DocumentID);
            // A browser does not post unchecked boxes, so only the boxes listed here arrive as
            // ticked.
            admin.PostBack("Update_Button.x", new Dictionary<string, string> {
                { "DisplayNameField", "Edited name" }, { "DescriptionField", "Edited description" }, { "chkEnabled", "on" }, { "chkAllowFriendsREAD", "on" } });
            Assert.EndsWith("/Documents/Documents.aspx", admin.Url);
            DocumentDetails edited = new DocumentDetails(doc.DocumentID, true);
            Assert.Equal("Edited name", edited.DisplayName);
            Assert.Equal("Edited description", edited.Description);

            WebSession member = Member();
            member.Get("/Documents/DocumentEdit.aspx?documentid=" + doc.DocumentID);
            Assert.Matches("name=\"ctl00\\$Main\\$Update_Button\"[^>]*aspNetDisabled", member.Html);
            // Posting anyway, past the disabled button, leaves the stored name untouched.
            member.PostBack("Update_Button.x", new Dictionary<string, string> { { "DisplayNameField", "Member name" }, { "DescriptionField", "x" } });
            Assert.Equal("Edited name", new DocumentDetails(doc.DocumentID, true).DisplayName);
            DocumentDetails.Delete(doc.DocumentID);
        }

        [Fact]
        public void FriendsFlagsServeFriendsAloneAndLeaveTheOwnersFlags()
        {
            // Friends get write and delete on this document; the name holds an ampersand and an
            // apostrophe to check that both survive a save.
            DocumentDetails doc = Document("Tom & Jerry's", true, true);

            // a friend saves the page as shown: the name keeps its characters, and approval and enabling stay the owner's
            WebSession friend = Member();
            friend.Get("/Documents/DocumentEdit.aspx?documentid=" + doc.DocumentID);
            // Sends back the name and description read from the rendered page, so the save must
            // store them unchanged.
            friend.PostBack("Update_Button.x", new Dictionary<string, string> {
                { "DisplayNameField", friend.Shown("DisplayNameField") }, { "DescriptionField", friend.Shown("DescriptionField") }, { "chkEnabled", "on" }, { "chkApproved", "on" } });
            Assert.EndsWith("/Documents/Documents.aspx", friend.Url);
            DocumentDetails saved = new DocumentDetails(doc.DocumentID, true);
            Assert.Equal("Tom & Jerry's", saved.DisplayName);
            Assert.Equal("About Tom & Jerry's", saved.Description);
            // The friend posted both boxes ticked, yet both stay off as they were before.
            Assert.False(saved.Approved);
            Assert.False(saved.Enabled);

            // a member outside the friends' roles can neither download, edit nor delete it
            WebSession outsider = new WebSession();
            // Removes all role rows of the newly signed-in member, leaving a member with no roles.
            AdminTests.MembershipSql("DELETE FROM UsersInRoles WHERE Username = @User", AdminTests.SignInNewMember(outsider));
            outsider.Get("/Documents/DocumentDownload.aspx?documentid=" + doc.DocumentID);
            // The download must not return the stored bytes.
            Assert.NotEqual(doc.Content, outsider.Body);
            outsider.Get("/Documents/DocumentEdit.aspx?documentid=" + doc.DocumentID);
            outsider.PostBack("Update_Button.x", new Dictionary<string, string> { { "DisplayNameField", "Outsider" }, { "DescriptionField", "x" } });
            Assert.Equal("Tom & Jerry's", new DocumentDetails(doc.DocumentID, true).DisplayName);
            outsider.Get("/Documents/DocumentDelete.aspx?documentid=" + doc.DocumentID);
            outsider.PostBack("Delete_Button.x");
            Assert.Contains(DocumentDetails.GetDocuments(), d => d.DocumentID == doc.DocumentID);
            DocumentDetails.Delete(doc.DocumentID);
        }

        [Fact]
        public void OwnerDeletesADocumentAndAMemberWithoutDeleteCannot()
        {
            DocumentDetails doc = Document("Deletable", false, false);
            WebSession member = Member();
            member.Get("/Documents/DocumentDelete.aspx?documentid=" + doc.DocumentID);
            // The member's post is refused, so the row stays.
            member.PostBack("Delete_Button.x");
            Assert.Contains(DocumentDetails.GetDocuments(), d => d.DocumentID == doc.DocumentID);

            WebSession admin = AdminTests.Admin();
            admin.Get("/Documents/DocumentDelete.aspx?documentid=" + doc.DocumentID);
            admin.PostBack("Delete_Button.x");
            // Deleting sends the owner back to the documents list.
            Assert.EndsWith("/Documents/Documents.aspx", admin.Url);
            Assert.DoesNotContain(DocumentDetails.GetDocuments(), d => d.DocumentID == doc.DocumentID);
        }

        [Fact]
        public void DownloadReturnsTheStoredFileAndDecryptsAnEncryptedOne()
        {
            byte[] plain = Encoding.UTF8.GetBytes("The plain content of a document");
            DocumentDetails doc = Document("Downloadable", false, false);
            doc.Encrypted = true;
            // Stores the encrypted bytes with Encrypted set, so the download page must decrypt
            // them to give back the plain text.
            doc.Content = new BRIRERA.Crypto.CryptoSupport(true).EncryptStream(new MemoryStream(plain)).ToArray();
            doc.ContentSize = doc.Content.Length;
            DocumentDetails.Update(doc);
            DocumentDetails open = Document("Open", false, false);

            WebSession member = Member();
            member.Get("/Documents/DocumentDownload.aspx?documentid=" + open.DocumentID);
            Assert.Equal("text/plain", member.Headers["Content-Type"]);
            // The file name is "Open.txt" because NewDocument adds the extension.
            Assert.Contains("filename=Open.txt", member.Headers["Content-Disposition"]);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, member.Body);

            member.Get("/Documents/DocumentDownload.aspx?documentid=" + doc.DocumentID);
            Assert.Equal(plain, member.Body);
            member.Get("/Documents/DocumentDownload.aspx?documentid=none");
            // A non-numeric id gives a server error status.
            Assert.Equal(500, member.Status);
            DocumentDetails.Delete(doc.DocumentID);
            DocumentDetails.Delete(open.DocumentID);
        }

        [Fact]
        public void DownloadPageOpensTheDocumentItsPageNames()
        {
            DataTests.NewDocument("Download first", "one", true);
            DataTests.NewDocument("Download second", "two", true);
            List<DocumentDetails> documents = DocumentDetails.GetDocuments();
            WebSession admin = AdminTests.Admin();
            admin.Get("/Download.aspx?Page=1");
            // Page=1 shows the document at index 1 of GetDocuments' order, the second one listed.
            Assert.Contains("<h2>" + documents[1].DisplayName + "</h2>", admin.Html);
            Assert.Contains("DocumentDownload.aspx?documentid=" + documents[1].DocumentID, admin.Html);
            // Removes every document whose name starts with "Download ", leftovers from earlier
            // runs included.
            foreach (DocumentDetails d in documents.Where(d => d.DisplayName.StartsWith("Download ")))
                DocumentDetails.Delete(d.DocumentID);
        }
    }
}
