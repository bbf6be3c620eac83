using System.Security.Principal;
using ProjectXEDWeb.ViewModels.Account;

namespace ProjectXEDWeb.Utility.Authentication
{
    /// <summary>
    /// The signed-in account: ID is the account's Id, Name its email.
    /// </summary>
    public class ProjectXEDIdentity : IIdentity
    {
        public ProjectXEDIdentity(string id, string email)
        {
            ID = id;
            Email = email;
        }

        public string ID { get; private set; }
        public string Email { get; private set; }
        public string Name { get { return Email; } }
        public string AuthenticationType { get { return "Forms"; } }
        public bool IsAuthenticated { get { return true; } }
    }

    /// <summary>
    /// The signed-in account with the roles "Superadmin", "Assessor" and "Trainee" taken from its
    /// SuperAdmin, Accessor and Trainee flags.
    /// </summary>
    public class ProjectXEDPrincipal : IPrincipal
    {
        private readonly UserAccountViewModel _account;

        public ProjectXEDPrincipal(UserAccountViewModel account)
        {
            _account = account;
            Identity = new ProjectXEDIdentity(account.Id, account.Email);
        }

        public IIdentity Identity { get; private set; }

        public bool IsInRole(string role)
        {
            switch (role)
            {
                case "Superadmin":
                    return _account.SuperAdmin;
                case "Assessor":
                    return _account.Accessor;
                case "Trainee":
                    return _account.Trainee;
                default:
                    return false;
            }
        }
    }
}
