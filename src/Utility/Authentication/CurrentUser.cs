/*
 * Reads the request's signed-in account id and its Superadmin or Assessor role from the principal
 * on the request context.
 */
using System.Web;

namespace ProjectXEDWeb.Utility.Authentication
{
    /// <summary>
    /// The signed-in account of a request, as Global.asax set it.
    /// </summary>
    public static class CurrentUser
    {
        public static string GetCurrentUserId(HttpContextBase context)
        {
            // The cast throws when the identity is not a ProjectXEDIdentity.
            return ((ProjectXEDIdentity)context.User.ToCustomPrincipal().Identity).ID;
        }

        public static bool IsAdmin(HttpContextBase context)
        {
            // ProjectXEDPrincipal returns false for any role name it does not match exactly.
            return context.User.IsInRole("Superadmin");
        }

        public static bool IsAssessor(HttpContextBase context)
        {
            return context.User.IsInRole("Assessor");
        }
    }
}
