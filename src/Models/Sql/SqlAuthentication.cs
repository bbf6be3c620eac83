/*
 * Reads, checks and writes user accounts through a ProjectXEDContext, opening a new context in
 * each method and disposing it before the method returns. GetCurrentUser ties the signed-in
 * identity of the current HTTP request to a stored account. Login matches credentials and copies
 * the role flags into an authentication view model. Register and Update write accounts, passing
 * passwords through DefaultEncryption.EncryptUserPassword before saving. No state is kept between
 * calls, so the methods can be called in any order.
 */
using ProjectXEDWeb.Models.Interface;
using ProjectXEDWeb.Models.Sql.Data;
using ProjectXEDWeb.Utility.Authentication;
using ProjectXEDWeb.Utility.Encryption;
using ProjectXEDWeb.ViewModels.Account;
using ProjectXEDWeb.ViewModels.Admin;
using System;
using System.Linq;
using System.Web;

namespace ProjectXEDWeb.Models.Sql
{
    public class SqlAuthentication : IAuthentication
    {
        public UpdateViewModel GetCurrentUser()
        {
            // The cast yields null when the request's identity is not a ProjectXEDIdentity, such
            // as for an anonymous user, and that case falls through to the final throw.
            var identity = HttpContext.Current.User.Identity as ProjectXEDIdentity;
            if(identity != null && identity.ID != null)
            {
                using (var ctx = new ProjectXEDContext())
                {
                    // The guard checks ID, but the lookup matches on Email ignoring case, so the
                    // stored email must still equal the identity's email.
                    var user = ctx.UserAccounts.FirstOrDefault(t => t.Email.Equals(identity.Email, StringComparison.OrdinalIgnoreCase));
                    if (user != null)
                    {
                        if (user.Active)
                        {
                            return new UpdateViewModel
                            {
                                Email = user.Email,
                                FirstName = user.FirstName,
                                LastName = user.LastName,
                                Id = user.Id,
                                PhoneNumber = user.PhoneNumber
                            };
                        }
                        // An account that exists but is not Active throws here instead of
                        // returning data; a missing account or identity reaches the generic throw
                        // below.
                        throw new Exception("Account not activated!");
                    }
                }
            }
            throw new Exception("Unable to identify user");            
        }

        public UserAccountViewModel GetUser(string email)
        {
            using (var ctx = new ProjectXEDContext())
            {
                var user = ctx.UserAccounts.FirstOrDefault(t => t.Email != null && t.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
                // With no match, user is null and that null is what the explicit conversion
                // receives.
                return (UserAccountViewModel)user;
            }
        }

        public UserAuthenticationViewModel Login(string email, string password)
        {
            // Empty or null credentials return null, the same result as a failed match, so callers
            // see both as a failed login.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                return null;

            using (var ctx = new ProjectXEDContext())
            {
                // The email match ignores case, while the password comparison is ordinal and
                // exact.
                var user = ctx.UserAccounts.FirstOrDefault(t => t.Email != null && t.Password != null && t.Email.Equals(email, StringComparison.OrdinalIgnoreCase) && t.Password.Equals(password));
                if (user != null)
                {
                    return new UserAuthenticationViewModel
                    {
                        ACEMID = user.ACEMID,
                        Accessor = user.Accessor,
                        Active = user.Active,
                        SuperAdmin = user.SuperAdmin,
                        Trainee = user.Trainee,
                        Email = user.Email,
                        FirstName = user.FirstName,
                        LastName = user.LastName,
                        PhoneNumber = user.PhoneNumber,
                        Id = user.Id
                    };
                }
            }

            return null;            
        }


        public void Register(UserRegistrationViewModel viewModel)
        {
            var manager = new DataManager();

            // Every new account starts inactive with no role, and at most one role flag is then
            // set from RoleRequested.
            var userAccount = new UserViewModel
            {
                Id = UserViewModel.NewId(),
                CreatedAt = DateTimeOffset.UtcNow,
                ACEMID = viewModel.ACEMID,
                Email = viewModel.Email,
                FirstName = viewModel.FirstName,
                LastName = viewModel.LastName,
                PhoneNumber = viewModel.PhoneNumber,
                Trainee = false,
                Accessor = false,
                SuperAdmin = false,
                Active = false
            };


            // The comparison ignores case, so "assessor" or "TRAINEE" also match; any other value,
            // including null, leaves both role flags false. A request for "Assessor" sets the
            // Accessor flag.
            if (string.Equals(viewModel.RoleRequested,"Assessor",StringComparison.OrdinalIgnoreCase))
            {
                userAccount.Accessor = true;
            }
            else if(string.Equals(viewModel.RoleRequested, "Trainee", StringComparison.OrdinalIgnoreCase))
            {
                userAccount.Trainee = true;
            }

            using (var ctx = new ProjectXEDContext())
            {
                // Add returns the tracked entity, so the Password set on it here is saved by the
                // same SaveChanges call.
                var newUser = ctx.UserAccounts.Add((UserAccount)userAccount);
                newUser.Password = DefaultEncryption.EncryptUserPassword(viewModel.Password);

                ctx.SaveChanges();
            }
        }

        public void Update(UpdateViewModel viewModel)
        {

            using (var ctx = new ProjectXEDContext())
            {
                // Find looks up by primary key, so viewModel.Id must hold an existing account's
                // key.
                var user = ctx.UserAccounts.Find(viewModel.Id);

                try
                {
                    user.FirstName = viewModel.FirstName;
                    user.LastName = viewModel.LastName;
                    user.Email = viewModel.Email;
                    user.PhoneNumber = viewModel.PhoneNumber;

                    // A password change needs both NewPassword and ConfirmPassword to be non-null,
                    // and only their presence is checked here; leaving either null keeps the
                    // stored password.
                    if (viewModel.NewPassword != null && viewModel.ConfirmPassword != null)
                    {
                        user.Password = DefaultEncryption.EncryptUserPassword(viewModel.NewPassword);
                    }

                    ctx.SaveChanges();
                }
                catch (Exception)
                {
                    throw;
                }
            }            
        }
    }
}
