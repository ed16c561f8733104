/*
 * Encrypt and Decrypt differ only in the transform they build; both run the data through one
 * CryptoStream into memory.
 */
using System.IO;
using System.Security.Cryptography;

namespace ClientServerCommon
{
    /// <summary>AES (CBC, PKCS7) encryption of a byte block with a given key and initialization vector.</summary>
    public static class SymmetricCryptHelper
    {
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
                return Transform(data, encryptor);
        }

        /// <summary>
        /// A wrong key or IV can fail the padding check and throw CryptographicException.
        /// </summary>
        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
                return Transform(data, decryptor);
        }

        private static byte[] Transform(byte[] data, ICryptoTransform transform)
        {
            using (var result = new MemoryStream())
            {
                // Disposing the CryptoStream before ToArray writes the final padded block: 20
                // bytes encrypt to 32, and 16 bytes also to 32, as PKCS7 always adds padding.
                using (var crypto = new CryptoStream(result, transform, CryptoStreamMode.Write))
                    crypto.Write(data, 0, data.Length);
                return result.ToArray();
            }
        }
    }
}
