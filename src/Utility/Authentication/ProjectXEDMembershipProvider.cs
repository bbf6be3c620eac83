/*
 * Lets ASP.NET membership check a sign-in. ValidateUser hashes the given password with
 * DefaultEncryption and asks the data layer's Authentication.Login for a matching account, and it
 * succeeds only when one comes back. Each other member either reports a fixed setting or throws
 * NotSupportedException, so any membership call that creates, finds, updates, unlocks or resets
 * users through this provider fails.
 */
using System;
using System.Web.Security;
using ProjectXEDWeb.Models;
using ProjectXEDWeb.Utility.Encryption;

namespace ProjectXEDWeb.Utility.Authentication
{
    /// <summary>
    /// Registered in Web.config under Models.Interface.Authentication.PROVIDER_NAME. It only signs
    /// users in; accounts are managed through DataManager.
    /// </summary>
    public class ProjectXEDMembershipProvider : MembershipProvider
    {
        public override bool ValidateUser(string username, string password)
        {
            // The password is hashed before the call, so Login compares stored hashes and never
            // receives the plain text; a null password throws in the hash, since
            // Encoding.UTF8.GetBytes rejects null.
            return new DataManager().Authentication.Login(username, DefaultEncryption.EncryptUserPassword(password)) != null;
        }

        public override string ApplicationName { get; set; }
        public override bool EnablePasswordReset => false;
        public override bool EnablePasswordRetrieval => false;
        public override int MaxInvalidPasswordAttempts => 0;
        public override int MinRequiredNonAlphanumericCharacters => 0;
        public override int MinRequiredPasswordLength => 0;
        public override int PasswordAttemptWindow => 0;
        /// <summary>
        /// Hashed agrees with what DefaultEncryption produces: a Base64 SHA-256 hash, which cannot
        /// be turned back into the password.
        /// </summary>
        public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Hashed;
        public override string PasswordStrengthRegularExpression => null;
        public override bool RequiresQuestionAndAnswer => false;
        /// <summary>
        /// RequiresUniqueEmail is only reported here; nothing in this provider enforces it, because
        /// CreateUser throws.
        /// </summary>
        public override bool RequiresUniqueEmail => true;
        /// <summary>
        /// From here down, every operation throws, so a call such as Membership.CreateUser or
        /// Membership.GetUser that reaches this provider ends in NotSupportedException.
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword) => throw new NotSupportedException();
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) => throw new NotSupportedException();
        public override bool DeleteUser(string username, bool deleteAllRelatedData) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override int GetNumberOfUsersOnline() => throw new NotSupportedException();
        public override string GetPassword(string username, string answer) => throw new NotSupportedException();
        /// <summary>
        /// Because GetUser throws, the signed-in account is read through
        /// DataManager.Authentication.GetUser in Application_PostAuthenticateRequest rather than
        /// through Membership.GetUser.
        /// </summary>
        public override MembershipUser GetUser(string username, bool userIsOnline) => throw new NotSupportedException();
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) => throw new NotSupportedException();
        public override string GetUserNameByEmail(string email) => throw new NotSupportedException();
        public override string ResetPassword(string username, string answer) => throw new NotSupportedException();
        public override bool UnlockUser(string userName) => throw new NotSupportedException();
        public override void UpdateUser(MembershipUser user) => throw new NotSupportedException();
    }
}
