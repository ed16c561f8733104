/*
 * Reads and writes entities as encrypted "locked" files, and picks the loader by file extension.
 * Saving always encrypts with PacksProvider.Key and IV. Loading uses static key and iv fields,
 * which start as those same values. If a load fails for any reason other than a missing file, the
 * fields switch to the other key pair and the load is tried once more. The switch stays in force
 * for later calls.
 */
using ClientServerCommon;

using Common;

using ZenreVex.Common;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace ZenreVex.Model
{
    public class LockedObjectHelper
    {
        private static byte[] key;

        private static byte[] iv;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SaveLockedEntity<T>(T entity, string dir)
            where T: MultiEntity
        {
            DirectoryHelper.CreateIfNotExists(dir);
            // The file name is built from the entity's name, its id and the locked extension for
            // T.
            string filePath = $"{dir}\\{entity.Name.GetFileName(entity.Id, PathsProvider.GetExtensionLocked<T>())}";
            File.WriteAllBytes(filePath, SymmetricCryptHelper.Encrypt(entity.SerializeToBytes(), PacksProvider.Key, PacksProvider.IV));
            return filePath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T LoadLockedEntity<T>(string path)
        {
            try
            {
                return SymmetricCryptHelper.Decrypt(File.ReadAllBytes(path), key, iv).Deserialize<T>();
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (Exception)
            {
                // Each of key and iv flips on its own between the current and obsolete values. The
                // == here compares array references. A second failure propagates to the caller.
                key = key == PacksProvider.Key ? PacksProvider.KeyObsolete : PacksProvider.Key;
                iv = iv == PacksProvider.IV ? PacksProvider.IVObsolete : PacksProvider.IV;
                return SymmetricCryptHelper.Decrypt(File.ReadAllBytes(path), key, iv).Deserialize<T>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T DecryptAndLoad<T>(string path)
        {
            // Paths with the locked extension are decrypted. Every other path is read as plain
            // protobuf through SaveLoadObjectProto.
            if (path.EndsWith(PathsProvider.GetExtensionLocked<T>()))
            {
                return LoadLockedEntity<T>(path);
            }
            else
            {
                return new SaveLoadObjectProto().LoadObject<T>(path);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<string> GetMultiEntityFiles<T>(string dir, SearchOption searchOption)
        {
            // Union merges the locked and plain listings and drops duplicate paths.
            return Directory.GetFiles(dir, "*" + PathsProvider.GetExtensionLocked<T>(), searchOption).Union(
                Directory.GetFiles(dir, "*" + PathsProvider.GetExtension<T>(), searchOption));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LockedObjectHelper()
        {
            key = PacksProvider.Key;
            iv = PacksProvider.IV;
        }
    }
}
