/*
 * Drives the running site through WebSession to check four things: the home page's top links, the
 * application requirements page and its image buttons, the overlay example's buttons, and where a
 * documents search goes when a row has no created date. Rows are put in with LinksDAL and with raw
 * SQL through DataTests.Sql. Sign-in comes from AdminTests.Admin. The tests that add rows delete
 * them at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace BrineTec.Tests
{
    /// <summary>The user controls, the plain pages they lead to and the error handler.</summary>
    public class ControlsTests
    {
        /// <summary>
        /// Adds a link whose Url ends in a fresh Guid. It reads the link back by that unique Url,
        /// so Single finds exactly this row, and then writes the wanted click count through Update.
        /// </summary>
        private static LinksDAL Link(string title, int clicks, bool enabled, bool isPublic)
        {
            LinksDAL link = new LinksDAL();
            link.Title = title;
            link.Url = "http://example.org/" + Guid.NewGuid().ToString("N");
            link.AuthorUserID = "admin.user";
            link.CreatedDate = DateTime.Now;
            link.Enabled = enabled;
            link.IsPublic = isPublic;
            link.ClickCount = clicks;
            LinksDAL.Add(link);
            link = LinksDAL.GetPagedLinks().Single(l => l.Url == link.Url);
            link.ClickCount = clicks;
            LinksDAL.Update(link);
            return link;
        }

        private static List<string> Top(string html)
        {
            // Takes, in page order, the titles of anchors whose path is lowercase hex digits, the
            // form Link gives its Urls, so other links on the page are skipped.
            return Regex.Matches(html, "<a href=\"http://example.org/[0-9a-f]+\">([^<]+)</a>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void HomePageListsTheMostClickedEnabledLinks()
        {
            // Starts a thousand above the highest existing count so the new links outrank every
            // other link, and DefaultIfEmpty keeps Max from throwing on an empty table. For
            // example, a highest count of 40 gives Public 1 to 6 the counts 1041 to 1046, Private
            // 1050 and Disabled 1060.
            int top = LinksDAL.GetPagedLinks().Select(l => l.ClickCount).DefaultIfEmpty(0).Max() + 1000;
            List<LinksDAL> links = new List<LinksDAL>();
            for (int i = 1; i <= 6; i++)
                links.Add(Link("Public " + i, top + i, true, true));
            links.Add(Link("Private", top + 10, true, false));
            links.Add(Link("Disabled", top + 20, false, true));

            WebSession visitor = new WebSession();
            visitor.Get("/Default.aspx");
            // A visitor gets five public, enabled links by count: Private and Disabled drop out,
            // and Public 1 is sixth, so it is cut.
            Assert.Equal(new[] { "Public 6", "Public 5", "Public 4", "Public 3", "Public 2" }, Top(visitor.Html));

            WebSession admin = AdminTests.Admin();
            admin.Get("/Default.aspx");
            // The admin list keeps the private link, first at 1050, but still drops the disabled
            // one, which pushes Public 2 out.
            Assert.Equal(new[] { "Private", "Public 6", "Public 5", "Public 4", "Public 3" }, Top(admin.Html));
            foreach (LinksDAL link in links)
                LinksDAL.Delete(link.LinkID);
        }

        [Fact]
        public void ApplicationRequirementsShowsItsContentAndItsButtonsLeadOn()
        {
            WebSession visitor = new WebSession();
            visitor.Get("/ApplicationRequirements.aspx");
            Match frame = Regex.Match(visitor.Html, "<IFRAME Name=ContentTarget src=\"([^\"]+)\"");
            Assert.Equal("/App_Content/Application_Requirements.htm", frame.Groups[1].Value);
            // An image button posts its click as its name followed by .x, which is the name given
            // here.
            visitor.PostBack("BtnContinue.x");
            Assert.EndsWith("/Default.aspx", visitor.Url);

            visitor.Get("/ApplicationRequirements.aspx");
            visitor.PostBack("btnCancel.x");
            Assert.EndsWith("/DownloadNow.aspx", visitor.Url);
            visitor.Get(frame.Groups[1].Value);
            Assert.Contains("<h1>Application requirements</h1>", visitor.Html);
        }

        [Fact]
        public void OverlayExampleReportsItsButtons()
        {
            WebSession visitor = new WebSession();
            visitor.Get("/OverlayPanelExample.aspx");
            Assert.Contains("src=\"images/close.gif\"", visitor.Html);
            visitor.PostBack("OKButton");
            Assert.Contains("Saved.", visitor.Html);
            visitor.PostBack("CancelBtn");
            Assert.Contains("Cancelled.", visitor.Html);
            // Reloads first, so the "Cancelled." found next comes from the close button and not
            // from the earlier cancel.
            visitor.Get("/OverlayPanelExample.aspx");
            visitor.PostBack("CloseOverlayBtn.x");
            Assert.Contains("Cancelled.", visitor.Html);
        }

        [Fact]
        public void DocumentWithoutCreatedDateSendsTheListToDefaultNoDatabase()
        {
            // CreatedDate is left out, so the new row holds NULL there.
            DataTests.Sql("INSERT INTO Documents (DisplayName, Description, AuthorUserID, ContentType, ContentSize, Enabled, Encrypted, Approved, IsPublic, "
                + "AllowFriendsREAD, AllowFriendsWRITE, AllowFriendsDELETE, AllowRegisteredUsers) VALUES ('No date', 'x', 'admin.user', 'text/plain', 0, 1, 0, 1, 1, 1, 0, 0, 0)");
            try
            {
                WebSession admin = AdminTests.Admin();
                admin.Get("/Documents/Documents.aspx");
                admin.PostBack("SearchNowButton.x", new Dictionary<string, string> { { "SearchText", "date" } });
                Assert.EndsWith("/DefaultNoDatabase.aspx", admin.Url);
            }
            finally
            {
                // Runs even when an assertion fails, and removes every row with no created date,
                // the inserted one included.
                DataTests.Sql("DELETE FROM Documents WHERE CreatedDate IS NULL");
            }
        }
    }
}
