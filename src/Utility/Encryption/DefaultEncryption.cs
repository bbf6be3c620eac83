using System;
using System.Security.Cryptography;
using System.Text;

namespace ProjectXEDWeb.Utility.Encryption
{
    public static class DefaultEncryption
    {
        /// <summary>
        /// The SHA-256 hash of the UTF-8 password in Base64: what UserAccount.Password holds, and
        /// what sign-in compares it with.
        /// </summary>
        public static string EncryptUserPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
            }
        }
    }
}
