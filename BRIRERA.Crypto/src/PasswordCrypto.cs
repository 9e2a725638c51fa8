namespace BRIRERA.Crypto
{
        using System;
        using System.Security.Cryptography;
        using System.Web.Security;
        using BRIRERA.ExceptionManagement;

        /// <summary>
        /// Static helpers that make a random salt and hash a password joined with it; the empty
        /// constructor holds no state.
        /// </summary>
        public class PasswordCrypto
        {
                public PasswordCrypto()
                {
                }

                /// <summary>
                /// Returns size random bytes as Base64, or null when generation fails, so callers
                /// must check for null; for example, size 16 gives a 24-character string.
                /// </summary>
                public static string CreateSalt(int size)
                {
                        try
                        {
                                return _CreateSalt(size);
                        }
                        catch (System.Exception ex)
                        {
                                // Failures go to ExceptionManager.Publish instead of being thrown
                                // to the caller.
                                ExceptionManager.Publish(ex);
                                return null;
                        }
                }

                /// <summary>
                /// A negative size makes the array allocation throw, which is caught below and
                /// yields null.
                /// </summary>
                private static string _CreateSalt(int size)
                {
                        try
                        {
                                //RNGCryptoServiceProvider is an implementation of a random number generator.
                                RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                                // Buffer storage.
                                byte[] buff = new byte[size];
                                // Fill the buffer with the generated data
                                // The data is generated as values between 0 and 255
                                rng.GetBytes(buff);
                                // return a base 64 encoded string.
                                return Convert.ToBase64String(buff);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                                return null;
                        }
                }

                public static string CreatePasswordHash(string pwd, string salt)
                {
                        // The password comes first and the salt second, so a later check only
                        // matches if it joins them in this same order.
                        string saltAndPwd = pwd + salt;
                        // Returns the SHA1 digest as 40 hex characters; unlike in CreateSalt,
                        // errors here reach the caller.
                        string hashedPwd = FormsAuthentication.HashPasswordForStoringInConfigFile(saltAndPwd, "SHA1");
                        return hashedPwd;
                }
        }
}
