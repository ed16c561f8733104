using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common
{
    public static class FileHelper
    {
        /// <summary>Creates the file, empty, when it does not exist; whether it was created.</summary>
        public static bool CreateIfNotExists(this string filePath)
        {
            if (File.Exists(filePath)) return false;
            CreateDirectory(filePath);
            File.WriteAllBytes(filePath, new byte[0]);
            return true;
        }

        /// <summary>Creates the folder that the file goes into; the file's path.</summary>
        public static string CreateDirectory(string filePath)
        {
            DirectoryHelper.CreateIfNotExists(GetDirFromPath(filePath));
            return filePath;
        }

        public static void RemoveIfExists(string filePath)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);
        }

        public static string GetDirFromPath(string filePath)
        {
            return Path.GetDirectoryName(filePath);
        }

        /// <summary>The file's name without its folder.</summary>
        public static string GetJustFileName(this string filePath)
        {
            return Path.GetFileName(filePath);
        }

        /// <summary>The path of a file of the same name in the other folder.</summary>
        public static string GetFilePathInAnotherDir(string filePath, string directory)
        {
            return Path.Combine(directory, Path.GetFileName(filePath));
        }

        /// <summary>The name with each character that a file name cannot hold replaced by '_'.</summary>
        public static string ReplaceRestrictedCharsInFileName(string fileName)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>Whether the file's text begins (after white space and a byte order mark) with '&lt;'.</summary>
        public static bool IsInXmlFormat(string filePath)
        {
            using (var reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                int c;
                while ((c = reader.Read()) >= 0)
                {
                    if (c == '\uFEFF' || char.IsWhiteSpace((char)c)) continue;
                    return c == '<';
                }
            }
            return false;
        }

        /// <summary>The file's lines, read while other programs may still be writing to it.</summary>
        public static IEnumerator<string> GetLinesEnumeratorShared(string filePath)
        {
            using (var reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    yield return line;
            }
        }
    }
}
