/*
 * Holds the account shapes that pass between the account views and the data layer: the stored
 * account with its role flags, the signed-in copy, the sign-up form, the profile form and the
 * login form. The Required and DataType attributes drive MVC model validation and password inputs.
 * Email and Password are the only properties marked Required, wherever they appear.
 */
using System.ComponentModel.DataAnnotations;

namespace ProjectXEDWeb.ViewModels.Account
{
    /// <summary>
    /// A user account. Accessor, Trainee and SuperAdmin are independent role flags.
    /// </summary>
    public class UserAccountViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        /// <summary>
        /// Spelled Accessor here, but ProjectXEDPrincipal reports this flag as the "Assessor" role.
        /// </summary>
        public bool Accessor { get; set; }
        public string ACEMID { get; set; }
        public bool Active { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public bool SuperAdmin { get; set; }
        public bool Trainee { get; set; }
    }

    /// <summary>
    /// The account that signed in.
    /// </summary>
    public class UserAuthenticationViewModel : UserAccountViewModel
    {
    }

    /// <summary>
    /// The sign-up form; unlike UserAccountViewModel, it carries the plain Password and a free-text
    /// RoleRequested, and it has no SuperAdmin or Active flag.
    /// </summary>
    public class UserRegistrationViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        public string ACEMID { get; set; }
        [Required]
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }
        public string RoleRequested { get; set; }
        public bool Trainee { get; set; }
        public bool Accessor { get; set; }
    }

    /// <summary>
    /// One's own profile; the password changes only where both password fields are given.
    /// </summary>
    public class UpdateViewModel : ProjectXEDWeb.ViewModels.BaseViewModel
    {
        [Required]
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        [DataType(DataType.Password)]
        public string NewPassword { get; set; }
        [DataType(DataType.Password)]
        public string ConfirmPassword { get; set; }
    }

    public class LoginViewModel
    {
        [Required]
        public string Email { get; set; }
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }
        public bool RememberMe { get; set; }
    }
}
