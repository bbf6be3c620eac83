using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using ProjectXEDWeb.Controllers;
using ProjectXEDWeb.Models.Test;
using ProjectXEDWeb.ViewModels.Admin;
using Xunit;

// The in-memory data source is static and shared: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectXEDWeb.Tests
{
    /// <summary>
    /// Requests as the site makes them: forms authentication names the email, then Global.asax
    /// turns it into the account's principal.
    /// </summary>
    internal static class Site
    {
        public const string Admin = "alex@users.example";
        public const string Assessor = "sam@users.example";
        public const string Trainee = "jordan@users.example";

        /// <summary>
        /// The tests run as an application at "/" in this folder, so that settings read during a
        /// request are found as in a hosted site.
        /// </summary>
        static Site()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Directory.GetCurrentDirectory());
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        public static UserViewModel Account(string email)
        {
            return new TAdminData().AllUsers().First(u => u.Email == email);
        }

        /// <summary>
        /// The controller with a request signed in as the email, or anonymous where it is null.
        /// </summary>
        public static T As<T>(this T controller, string email) where T : Controller
        {
            var context = new HttpContext(new Response());
            context.User = email == null
                ? new GenericPrincipal(new GenericIdentity(string.Empty), new string[0])
                : new GenericPrincipal(new FormsIdentity(new FormsAuthenticationTicket(email, false, 60)), new string[0]);
            HttpContext.Current = context;
            new MvcApplication().Application_PostAuthenticateRequest(null, EventArgs.Empty);
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(context), new RouteData(), controller);
            return controller;
        }

        public static BatchDataResult Grid(ActionResult result)
        {
            return (BatchDataResult)((JsonResult)result).Data;
        }

        public static T[] Rows<T>(ActionResult result)
        {
            return ((IEnumerable)((JsonResult)result).Data).Cast<T>().ToArray();
        }

        /// <summary>
        /// What the current request sent: its headers and its body.
        /// </summary>
        public static Response Sent()
        {
            HttpContext.Current.Response.Flush();
            return Response.Current;
        }
    }

    internal class Response : SimpleWorkerRequest
    {
        public Response() : base("/", Directory.GetCurrentDirectory(), string.Empty, string.Empty, TextWriter.Null)
        {
            Current = this;
        }

        public static Response Current { get; private set; }
        public MemoryStream Body { get; } = new MemoryStream();
        public string Headers { get; private set; } = string.Empty;
        public string Verb { get; set; } = "GET";

        public override string GetHttpVerbName()
        {
            return Verb;
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            Body.Write(data, 0, length);
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            Headers += GetKnownResponseHeaderName(index) + ": " + value + "\n";
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            Headers += name + ": " + value + "\n";
        }
    }
}
