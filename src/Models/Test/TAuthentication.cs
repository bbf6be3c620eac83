/*
 * Handles account operations for the test data source by reading and writing the users that
 * DataManager.AdminData provides. Each method builds its own DataManager, so it works on whatever
 * store the configured source selects. Lookups go through AllUsers, whose results are the stored
 * objects, and this lets Update edit records in place.
 */
using ProjectXEDWeb.Models.Interface;
using ProjectXEDWeb.Utility.Authentication;
using ProjectXEDWeb.ViewModels;
using ProjectXEDWeb.ViewModels.Account;
using ProjectXEDWeb.ViewModels.Admin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace ProjectXEDWeb.Models.Test
{
    public class TAuthentication : IAuthentication
    {
        public UpdateViewModel GetCurrentUser()
        {
            ProjectXEDIdentity identity = HttpContext.Current.User.Identity as ProjectXEDIdentity;
            // Email matching here ignores case, unlike GetUser and Login, which need an exact
            // match. A missing identity, a null ID or an unknown email all end in the 'Unable to
            // identify user' exception, while an account that is found but inactive throws its own
            // message.
            if (identity != null &&  identity.ID != null)
            {
                DataManager dm = new DataManager();
                UserViewModel user = dm.AdminData.AllUsers().FirstOrDefault(t => t.Email.Equals(identity.Email, StringComparison.OrdinalIgnoreCase));
                if (user != null)
                {
                    if (user.Active)
                        return new UpdateViewModel() { Email = user.Email, FirstName = user.FirstName, LastName = user.LastName, Id = user.Id, PhoneNumber = user.PhoneNumber };
                    else
                        throw new Exception("Account not activated!");
                }
            }
            throw new Exception("Unable to identify user");
        }

        public UserAccountViewModel GetUser(string email)
        {
            DataManager dm = new DataManager();
            // Returns null when no email matches exactly.
            return dm.AdminData.AllUsers().FirstOrDefault(t => t.Email == email);
        }

        public UserAuthenticationViewModel Login(string email, string password)
        {
            DataManager dm = new DataManager();
            UserViewModel user = dm.AdminData.AllUsers().FirstOrDefault(t => t.Email == email);
            if (user != null)
            {
                return new UserAuthenticationViewModel() { ACEMID = user.ACEMID, Email = user.Email, FirstName = user.FirstName, LastName = user.LastName, PhoneNumber = user.PhoneNumber , Id = user.Id};
            }
            return null;
        }

        /// <summary>
        /// The account starts inactive. RoleRequested 'Assessor' or 'Trainee', in any case, sets
        /// that flag on top of the flags passed in, and any other value leaves them as given. Under
        /// the test source, TAdminData.Add replaces the Id set here.
        /// </summary>
        public void Register(UserRegistrationViewModel viewModel)
        {
            DataManager dm = new DataManager();
            var users = new List<UserViewModel>();
            UserViewModel user = new UserViewModel()
            {
                Id = BaseViewModel.NewId(),
                ACEMID = viewModel.ACEMID,
                Email = viewModel.Email,
                FirstName = viewModel.FirstName,
                LastName = viewModel.LastName,
                PhoneNumber = viewModel.PhoneNumber,
                Trainee = viewModel.Trainee,
                Accessor = viewModel.Accessor,
                SuperAdmin = false,
                Active = false
            };
            if (string.Equals(viewModel.RoleRequested, "Assessor", StringComparison.OrdinalIgnoreCase))
            {
                user.Accessor = true;
            }
            else if (string.Equals(viewModel.RoleRequested, "Trainee", StringComparison.OrdinalIgnoreCase))
            {
                user.Trainee = true;
            }
            users.Add(user);
            dm.AdminData.Add(users);
        }

        public void Update(UpdateViewModel viewModel)
        {
            DataManager dm = new DataManager();
            // AllUsers gives each Id once, so at most one stored record is edited, and the new
            // email applies to later lookups by email.
            foreach (UserViewModel user in dm.AdminData.AllUsers().Where(t => t.Id == viewModel.Id))
            {
                user.FirstName = viewModel.FirstName;
                user.LastName = viewModel.LastName;
                user.Email = viewModel.Email;
                user.PhoneNumber = viewModel.PhoneNumber;
            }
        }
    }
}
