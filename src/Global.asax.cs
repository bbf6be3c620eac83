/*
 * Sets up MVC routing once at start, then on each request replaces the forms-authenticated user
 * with a ProjectXEDPrincipal, so role checks read the stored account's flags.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Utility.Authentication;

namespace ProjectXEDWeb
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // A path such as /Account/Login selects AccountController.Login; missing segments fall
            // back to Home and Index, and id may be left out.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }

        /// <summary>
        /// After forms authentication, the request's user becomes the signed-in account, found by
        /// its email, with its roles.
        /// </summary>
        public void Application_PostAuthenticateRequest(object sender, EventArgs e)
        {
            HttpContext context = HttpContext.Current;
            if (context.User != null && context.User.Identity is FormsIdentity && context.User.Identity.IsAuthenticated)
            {
                var account = new DataManager().Authentication.GetUser(context.User.Identity.Name);
                // Where no account matches the name, the request keeps the user that forms
                // authentication set.
                if (account != null)
                {
                    context.User = new ProjectXEDPrincipal(account);
                }
            }
        }
    }
}
