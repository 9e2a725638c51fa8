/*
 * Checks the data classes straight against the application database: links through LinksDAL,
 * documents through DocumentDetails, the default watermark and the exception audit log. Sql runs
 * one-off statements for setup and inspection, and NewDocument gives the other test classes a
 * stored document. InOwnDomain lets exception publishing run in a separate application domain that
 * is unloaded afterwards. The tests delete the rows they add, and the watermark test puts back the
 * text it changed.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using BRIRERA.ExceptionManagement;
using Xunit;

namespace BrineTec.Tests
{
    /// <summary>The data classes against the SQL Server stand-in that the test run starts.</summary>
    public class DataTests
    {
        /// <summary>
        /// Runs a call in an application domain of its own, handing it "argument" and returning what
        /// it left under "result": for calls that publish an exception, since Publish runs System.Web's
        /// HttpUtility, after which the configuration of the domain is read as a web application's.
        /// </summary>
        internal static object InOwnDomain(CrossAppDomainDelegate call, object argument = null)
        {
            // The new domain shares the base directory and configuration file, so it finds the
            // same assemblies and settings.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            AppDomain domain = AppDomain.CreateDomain("isolated", null, setup);
            try
            {
                // The argument crosses into the other domain through SetData, and the call must
                // read it back from there, because the delegate runs in that domain; the value
                // must therefore be one that can be marshalled, such as a serializable exception.
                domain.SetData("argument", argument);
                domain.DoCallBack(call);
                return domain.GetData("result");
            }
            finally
            {
                // Unloads the domain whether the call returned or threw.
                AppDomain.Unload(domain);
            }
        }

        private static void Publish(Exception ex)
        {
            // The lambda captures nothing and fetches the exception from the domain's data, and
            // the returned result is not used.
            InOwnDomain(() => ExceptionManager.Publish((Exception)AppDomain.CurrentDomain.GetData("argument")), ex);
        }

        /// <summary>Runs one statement on the application database with values @p0, @p1, ...</summary>
        internal static object Sql(string text, params object[] values)
        {
            // Each call opens and disposes its own connection, built from the connectionString app
            // setting.
            using (SqlConnection connection = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["connectionString"]))
            {
                connection.Open();
                SqlCommand command = new SqlCommand(text, connection);
                // Binds values by position: Sql("... WHERE DocumentID = @p0", 7) sends 7 as @p0.
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                // Returns the first column of the first row, or null when the statement yields no
                // rows, as with UPDATE and DELETE.
                return command.ExecuteScalar();
            }
        }

        internal static DocumentDetails NewDocument(string name, string description, bool friendsRead)
        {
            DocumentDetails doc = new DocumentDetails();
            doc.FileName = name + ".txt";
            doc.DisplayName = name;
            doc.Description = description;
            doc.AuthorUserID = "admin.user";
            doc.Content = new byte[] { 1, 2, 3, 4 };
            doc.ContentType = "text/plain";
            doc.ContentSize = 4;
            doc.AllowFriendsREAD = friendsRead;
            DocumentDetails.Add(doc);
            // Treats the last listed document as the one just added, which holds only while
            // GetDocuments lists the newest last; the returned copy carries the stored DocumentID.
            return DocumentDetails.GetDocuments().Last();
        }

        [Fact]
        public void LinkIsAddedLoadedUpdatedCountedAndDeleted()
        {
            LinksDAL link = new LinksDAL();
            link.Title = "Data link";
            link.Url = "http://example.invalid/data";
            link.AuthorUserID = "admin.user";
            LinksDAL.Add(link);

            // Add has filled in LinkID on the object passed to it, so the row can be loaded by
            // that id.
            LinksDAL loaded = new LinksDAL(link.LinkID);
            Assert.Equal("Data link", loaded.Title);
            // A new link starts at zero clicks and is public unless told otherwise.
            Assert.Equal(0, loaded.ClickCount);
            Assert.True(loaded.IsPublic);

            loaded.Title = "Data link renamed";
            LinksDAL.Update(loaded);
            LinksDAL.IncrementClickCount(link.LinkID);
            LinksDAL.IncrementClickCount(link.LinkID);
            LinksDAL.DecrementClickCount(link.LinkID);
            loaded = new LinksDAL(link.LinkID);
            Assert.Equal("Data link renamed", loaded.Title);
            // Two increments and one decrement give 0 + 2 − 1 = 1.
            Assert.Equal(1, loaded.ClickCount);

            LinksDAL.Delete(link.LinkID);
            Assert.DoesNotContain(LinksDAL.GetPagedLinks(), l => l.LinkID == link.LinkID);
        }

        [Fact]
        public void PagedLinksSortOnlyByAKnownColumn()
        {
            List<LinksDAL> added = new List<LinksDAL>();
            foreach (string title in new[] { "Sort B", "Sort A" })
            {
                LinksDAL link = new LinksDAL();
                link.Title = title;
                LinksDAL.Add(link);
                added.Add(link);
            }
            // B was added before A, so A coming first shows that the sort took effect.
            List<string> titles = LinksDAL.GetPagedLinks("Title ASC").Select(l => l.Title).ToList();
            Assert.True(titles.IndexOf("Sort A") < titles.IndexOf("Sort B"));
            // Assert.Single with a predicate needs exactly one row titled Sort B in the page
            // fetched with 1 and Sort B's sorted index.
            Assert.Single(LinksDAL.GetPagedLinks(1, titles.IndexOf("Sort B"), "Title ASC"), l => l.Title == "Sort B");

            // a sort expression its check refuses leaves the list unsorted rather than failing
            Assert.Equal(LinksDAL.GetPagedLinks().Count, LinksDAL.GetPagedLinks("Title; DROP TABLE Links").Count);
            added.ForEach(l => LinksDAL.Delete(l.LinkID));
        }

        [Fact]
        public void TopLinksAreTheMostClickedEnabledOnes()
        {
            LinksDAL hidden = new LinksDAL();
            hidden.Title = "Top private";
            hidden.IsPublic = false;
            LinksDAL.Add(hidden);
            // Set after Add and written with Update, then relied on to exceed every other link's
            // count.
            hidden.ClickCount = 100000;
            LinksDAL.Update(hidden);

            // GetTop5Links ranks private links too, while GetTop5PublicLinks leaves them out.
            Assert.Equal("Top private", LinksDAL.GetTop5Links().First().Title);
            Assert.DoesNotContain(LinksDAL.GetTop5PublicLinks(), l => l.LinkID == hidden.LinkID);
            Assert.True(LinksDAL.GetTop5Links().Count <= 5);

            hidden.Enabled = false;
            LinksDAL.Update(hidden);
            Assert.DoesNotContain(LinksDAL.GetTop5Links(), l => l.LinkID == hidden.LinkID);
            LinksDAL.Delete(hidden.LinkID);
        }

        [Fact]
        public void DocumentIsAddedLoadedUpdatedAndDeleted()
        {
            DocumentDetails added = NewDocument("Data document", "kept for the data test", true);

            // The second argument decides whether the bytes are loaded: true fills Content, false
            // leaves it null.
            DocumentDetails withContent = new DocumentDetails(added.DocumentID, true);
            Assert.Equal("Data document.txt", withContent.FileName);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, withContent.Content);
            DocumentDetails details = new DocumentDetails(added.DocumentID, false);
            Assert.Equal("kept for the data test", details.Description);
            Assert.Null(details.Content);

            withContent.DisplayName = "Data document renamed";
            DocumentDetails.Update(withContent);
            Assert.Equal("Data document renamed", new DocumentDetails(added.DocumentID, false).DisplayName);

            // a document without a description still lists
            Sql("UPDATE Documents SET Description = NULL WHERE DocumentID = @p0", added.DocumentID);
            // A NULL description comes back as an empty string in the list.
            Assert.Equal("", DocumentDetails.GetDocuments().Single(d => d.DocumentID == added.DocumentID).Description);

            DocumentDetails.Delete(added.DocumentID);
            // Loading a deleted id does not throw; it yields an object with no file name.
            Assert.Null(new DocumentDetails(added.DocumentID, false).FileName);
        }

        [Fact]
        public void LoadingReleasesTheConnectionEachTime()
        {
            // more loads than the connection pool holds: each must give its connection back
            LinksDAL link = new LinksDAL();
            link.Title = "Pooled link";
            LinksDAL.Add(link);
            DocumentDetails doc = NewDocument("Pooled document", "pooled", true);
            // 110 rounds of four loads each open 440 connections, one after another.
            for (int i = 0; i < 110; i++)
            {
                Assert.Equal("Pooled link", new LinksDAL(link.LinkID).Title);
                Assert.True(Watermark.DefaultWatermark().IsSystemDefault);
                Assert.Equal("Pooled document.txt", new DocumentDetails(doc.DocumentID, true).FileName);
                Assert.Equal("pooled", new DocumentDetails(doc.DocumentID, false).Description);
            }
            LinksDAL.Delete(link.LinkID);
            DocumentDetails.Delete(doc.DocumentID);
        }

        [Fact]
        public void DefaultWatermarkIsLoadedAndUpdated()
        {
            Watermark mark = Watermark.DefaultWatermark();
            // The default watermark is known by a fixed id.
            Assert.Equal("A73C92D0301D4EA49AE3D7F1B", mark.WatermarkGUID);
            Assert.True(mark.IsSystemDefault);
            // Keeps the old text so the shared default can be put back after the check.
            string old = mark.WatermarkText2;
            mark.WatermarkText2 = "Data test mark";
            Watermark.Update(mark);
            Assert.Equal("Data test mark", Watermark.DefaultWatermark().WatermarkText2);
            mark.WatermarkText2 = old;
            Watermark.Update(mark);
        }

        [Fact]
        public void PublishedExceptionIsAuditedUnlessRefusedAndTheLogClears()
        {
            string message = "audited " + Guid.NewGuid();
            // Published in its own domain, then read back through ExceptionManager's audit
            // queries.
            Publish(new ApplicationException(message));
            string id;
            // "DESC" with 1 fetches the newest audited entry, and each using block disposes its
            // reader.
            using (SqlDataReader reader = new ExceptionManager().GetExceptions("DESC", 1))
            {
                Assert.True(reader.Read());
                Assert.Equal(message, (string)reader["Message"]);
                id = (string)reader["ExceptionAuditID"];
            }
            using (SqlDataReader reader = new ExceptionManager().GetException(id))
            {
                Assert.True(reader.Read());
                Assert.Contains("ApplicationException", (string)reader["Description"]);
            }

            // An ArgumentException is published but not audited, so the newest entry is still the
            // first message.
            Publish(new ArgumentException("refused " + message));
            using (SqlDataReader reader = new ExceptionManager().GetExceptions("DESC", 1))
            {
                Assert.True(reader.Read());
                Assert.Equal(message, (string)reader["Message"]);
            }

            // ClearLog empties the audit table, so asking for ten entries in ascending order finds
            // none.
            ExceptionManager.ClearLog();
            using (SqlDataReader reader = new ExceptionManager().GetExceptions("ASC", 10))
                Assert.False(reader.Read());
        }

        [Fact]
        public void FailingStatementReachesTheCallerAsSqlException()
        {
            SqlException e = Assert.Throws<SqlException>(() => Sql("SELECT [Nothing] FROM [NoSuchTable]"));
            // The server's error text names the missing table.
            Assert.Contains("NoSuchTable", e.Errors[0].Message);
        }
    }
}
