/*
 * Handles application-wide ASP.NET events for a site built on BrineTec.Global. At startup it hooks
 * site-map resolution so that the current node and its parent carry the request's query string,
 * and on unhandled errors it sends failures wrapping reflection or SQL exceptions to a fallback
 * page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.Routing;

namespace ASP
{
    public class global_asax : BrineTec.Global
    {
        /// <summary>
        /// Registering here means every lookup of the site map's current node goes through
        /// AppendQueryString for the life of the application.
        /// </summary>
        void Application_Start(object sender, EventArgs e)
        {
            // Code that runs on application startup
            System.Web.SiteMap.SiteMapResolve += new SiteMapResolveEventHandler(AppendQueryString);
        }

        private SiteMapNode AppendQueryString(Object o, SiteMapResolveEventArgs e)
        {
            try
            {
                if (SiteMap.CurrentNode != null)
                {
                    SiteMapNode dynamicNode;
                    // Cloning with ancestors lets the URLs below be changed on copies, leaving the
                    // shared site map nodes untouched for other requests.
                    dynamicNode = SiteMap.CurrentNode.Clone(true);

                    // Append QueryString if any
                    Uri uri = new Uri(e.Context.Request.Url.ToString());
                    // Example: node "/Orders.aspx" and request "/Orders.aspx?id=5" give
                    // "/Orders.aspx?id=5". With no query string, Query is empty and the URL is
                    // unchanged.
                    dynamicNode.Url = dynamicNode.Url + uri.Query;
                    if ((dynamicNode.ParentNode != null))
                    {
                        // Only the immediate parent gets the query string; nodes higher up keep
                        // their plain URLs.
                        dynamicNode.ParentNode.Url = dynamicNode.ParentNode.Url + uri.Query;
                    }
                    return dynamicNode;
                }
                else
                {
                    // A null result leaves the node lookup to the site map provider.
                    return null;
                }
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        void Application_Error(object sender, EventArgs e)
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx != null)
            {
                // Type names are compared exactly, so subclasses of these exception types do not
                // match.
                if (ctx.Error.GetType().ToString() == "System.Web.HttpUnhandledException" || ctx.Error.GetType().ToString() == "System.Web.HttpException")
                {
                    // An inner exception of any other type leaves the error in place for the
                    // normal error handling.
                    if (ctx.Error.InnerException != null)
                    {
                        if (ctx.Error.InnerException.GetType().ToString() == "System.Reflection.TargetInvocationException")
                        {
                            ctx.ClearError();
                            Server.ScriptTimeout = 300;
                            // TrimEnd keeps the path well formed: an application at "/" gives
                            // "/DefaultNoDatabase.aspx" and one at "/shop" gives
                            // "/shop/DefaultNoDatabase.aspx".
                            ctx.Response.Redirect(this.Request.ApplicationPath.TrimEnd('/') + "/DefaultNoDatabase.aspx", true);
                        }
                        else if (ctx.Error.InnerException.GetType().ToString() == "System.Data.SqlClient.SqlException")
                        {
                            ctx.ClearError();
                            Server.ScriptTimeout = 300;
                            ctx.Response.Redirect(this.Request.ApplicationPath.TrimEnd('/') + "/DefaultNoDatabase.aspx", true);
                        }
                    }
                    else
                    {
                        // With no inner exception, the error is cleared and nothing else happens.
                        ctx.ClearError();
                    }
                }
            }
        }

        void Profile_MigrateAnonymous(Object sender, ProfileMigrateEventArgs pe)
        {
        }

        void Profile_ProfileAutoSaving(Object sender, ProfileAutoSaveEventArgs e)
        {
            // Continue the persist operation. The default is true
            e.ContinueWithProfileAutoSave = true;
        }
    }
}
