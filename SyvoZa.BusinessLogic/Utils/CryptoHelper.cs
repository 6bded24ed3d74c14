using System;
using System.Security.Cryptography;
using System.Text;

namespace SyvoZa.Utils
{
    /// <summary>
    /// Salted password hashing used by sign-in and by the user register, update and password change.
    /// </summary>
    public static class CryptoHelper
    {
        /// <summary>
        /// Random salt text built from the given number of random bytes.
        /// </summary>
        public static string GenerateSalt(int length)
        {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator generador = RandomNumberGenerator.Create())
            {
                generador.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// SHA-256 of the salt followed by the password, as Base64 text.
        /// </summary>
        public static string EncodePassword(string password, string salt)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + password)));
            }
        }
    }
}
