/*
 * Keeps the serial key as a lazily loaded static Guid and stores it in a file in the working
 * directory, encrypted and decrypted through SymmetricCryptHelper with the class's Key and Iv. The
 * SerialKey getter loads the file on first read. SetSerialKey updates memory and file together,
 * and ClearKey deletes the default file and resets memory.
 */
using ClientServerCommon;
using Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;

namespace ZenreVex
{
    public class SerialKeyProvider
    {
        private const string OptionsFileName = "appoptions";
        /// <summary>
        /// Key and Iv are passed to both SetSerialKey's Encrypt and ReadKey's Decrypt, so changing
        /// either makes previously written files unreadable.
        /// </summary>
        private static byte[] Key = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static byte[] Iv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public static Guid? _serialKey = null;
        public static Guid? SerialKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A null result from ReadKey (no file) is not remembered, so each read retries the
                // file until a key is stored.
                if (_serialKey is null)
                    _serialKey = ReadKey();

                return _serialKey;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _serialKey = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSerialKey(Guid key, string fileName = OptionsFileName)
        {
            SerialKey = key;

            using (FileStream fs = File.Create(fileName))
            {
                // The Guid is written as its default string form, encoded as UTF-16, which is the
                // encoding ReadKey decodes before Guid.Parse.
                byte[] buffer = SymmetricCryptHelper.Encrypt(System.Text.Encoding.Unicode.GetBytes(key.ToString()), Key, Iv);
                fs.Write(buffer, 0, buffer.Length);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Guid? ReadKey(string fileName = OptionsFileName)
        {
            if (!File.Exists(fileName))
                return null;

            using (FileStream fs = File.OpenRead(fileName))
            {
                byte[] bytes = fs.ReadBytesByChunks(1024, int.MaxValue);
                // Guid.Parse throws FormatException if the decrypted text is not a Guid, and
                // nothing here catches it, so the SerialKey getter can throw.
                return System.Guid.Parse(System.Text.Encoding.Unicode.GetString(SymmetricCryptHelper.Decrypt(bytes, Key, Iv)));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearKey()
        {
            FileHelper.RemoveIfExists(OptionsFileName);
            // After this, the next SerialKey read consults the file again, which is now removed,
            // so the value stays null.
            SerialKey = null;
        }
    }
}
