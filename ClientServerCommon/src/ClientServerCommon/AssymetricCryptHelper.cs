using System;
using System.IO;
using System.Security.Cryptography;

namespace ClientServerCommon
{
    /// <summary>RSA keys as they travel between client and server, and the signatures of packets.</summary>
    public static class AssymetricCryptHelper
    {
        public static byte[] ExportPublicKey(RSACryptoServiceProvider rsa)
        {
            // False exports only the public part, as a Windows CryptoAPI blob.
            return rsa.ExportCspBlob(false);
        }

        public static RSACryptoServiceProvider GetPublicCryptor(byte[] publicKey)
        {
            var rsa = new RSACryptoServiceProvider();
            // A public-only blob gives a provider that can encrypt and verify but not decrypt or
            // sign.
            rsa.ImportCspBlob(publicKey);
            return rsa;
        }

        public static byte[] Sign(RSACryptoServiceProvider signer, byte[] data)
        {
            return signer.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        public static bool Verify(RSACryptoServiceProvider verifier, byte[] data, byte[] signature)
        {
            // A null signature gives false instead of an exception.
            return signature != null && verifier.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        /// <summary>The signed fields of a packet as one block, each with its length, so that no field can pass into another.</summary>
        internal static byte[] Join(params byte[][] fields)
        {
            using (var result = new MemoryStream())
            {
                foreach (byte[] field in fields)
                {
                    byte[] value = field ?? new byte[0];
                    // Four-byte length in the machine's byte order. Null writes -1 and no bytes,
                    // empty writes 0, so the two differ. For example, {1,2} then null give 02 00
                    // 00 00 01 02 FF FF FF FF.
                    result.Write(BitConverter.GetBytes(field == null ? -1 : value.Length), 0, 4);
                    result.Write(value, 0, value.Length);
                }
                return result.ToArray();
            }
        }
    }
}
