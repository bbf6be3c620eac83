/*
 * Adds ToCustomPrincipal, a plain cast to ProjectXEDPrincipal that throws InvalidCastException for
 * any other principal type.
 */
using System.Security.Claims;
using System.Security.Principal;

namespace ProjectXEDWeb.Utility.Authentication
{
    public static class ProjectXEDSecurityExtentions
    {
        public static ProjectXEDPrincipal ToCustomPrincipal(this IPrincipal principal)
        {
            return (ProjectXEDPrincipal)principal;
        }
    }
}
