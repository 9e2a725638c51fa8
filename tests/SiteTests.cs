/*
 * Drives the running site over HTTP through WebSession. It checks that the home page comes through
 * its master page with both menus and the site map path, that a wrong password leaves the login
 * form showing while the right one lands on the home page, and that site map links keep the query
 * string.
 */
using Xunit;

namespace BrineTec.Tests
{
    public class SiteTests
    {
        [Fact]
        public void HomePageIsServedThroughItsMasterPage()
        {
            WebSession web = new WebSession();
            web.Get("/Default.aspx");
            Assert.Equal(200, web.Status);
            Assert.Contains("Welcome to BrineTec", web.Html);
            Assert.Contains("id=\"ctl00_menua\"", web.Html);
            Assert.Contains("id=\"ctl00_menub\"", web.Html);
            Assert.Contains("ctl00_SiteMapPath1", web.Html);
            Assert.Contains("FreshCutLawn", web.Html);
        }

        [Fact]
        public void AdministratorSignsInAndAWrongPasswordIsRefused()
        {
            WebSession web = new WebSession();
            // The password has one extra character, so sign-in must fail and the login control
            // must still be on the page.
            web.SignIn("admin.user", "Admin#2026x");
            Assert.Contains("Login1", web.Html);
            Assert.DoesNotContain("Logout", web.Html);

            web.SignIn("admin.user", "Admin#2026");
            Assert.EndsWith("/Default.aspx", web.Url);
            Assert.Contains("Logout", web.Html);
        }

        [Fact]
        public void SiteMapPathLinksCarryTheQueryString()
        {
            WebSession web = new WebSession();
            web.Get("/Login.aspx?probe=7");
            // The closing quote in the expected text makes the query string end the link's
            // address.
            Assert.Contains("/Default.aspx?probe=7\"", web.Html);
        }
    }
}
