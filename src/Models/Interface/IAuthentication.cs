/*
 * Declares sign-in, registration, account update and user lookup by email or for the current user.
 */
using ProjectXEDWeb.ViewModels.Account;

namespace ProjectXEDWeb.Models.Interface
{
    interface IAuthentication
    {
        UserAuthenticationViewModel Login(string email, string password);
        void Register(UserRegistrationViewModel viewModel);
        void Update(UpdateViewModel viewModel);
        UserAccountViewModel GetUser(string email);
        UpdateViewModel GetCurrentUser();
    }
}
