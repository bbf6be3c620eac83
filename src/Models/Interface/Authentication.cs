/*
 * Holds one string constant naming a membership provider.
 */
using System.Web;

namespace ProjectXEDWeb.Models.Interface
{
    public class Authentication
    {

        public const string PROVIDER_NAME = "ProjectXEDMembershipProvider";
    }
}
