using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common
{
    public static class DirectoryHelper
    {
        public static string AppDataLocal => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        public static string AppDataRoaming => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static string Documents => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public static string ProgramFilesX86 => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

        public static string User => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        /// <summary>The root of the system drive, e.g. "C:\".</summary>
        public static string GetRootDir()
        {
            return Path.GetPathRoot(Environment.SystemDirectory);
        }

        public static void CreateIfNotExists(string directory)
        {
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        public static void DeleteIfExists(string directory)
        {
            if (Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        /// <summary>Whether the folder is missing or holds no file (in it or below it).</summary>
        public static bool NotExistOrEmpty(string directory)
        {
            return !Directory.Exists(directory) || !Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories).Any();
        }

        /// <summary>Takes out of the list each folder that lies inside another folder of the list (so no file is seen twice).</summary>
        public static void RemoveSubfolders(List<string> folders)
        {
            var full = folders.Select(Normalize).ToList();
            for (var i = folders.Count - 1; i >= 0; i--)
            {
                var folder = full[i];
                if (full.Where((other, j) => j != i && (folder.StartsWith(other, StringComparison.OrdinalIgnoreCase) && folder != other ||
                                                        folder == other && j < i)).Any())
                {
                    folders.RemoveAt(i);
                    full.RemoveAt(i);
                }
            }
        }

        /// <summary>Deletes the empty folders below the folder (a folder whose subfolders are all empty counts as empty).</summary>
        public static void RemoveEmptyDirectories(string directory)
        {
            if (!Directory.Exists(directory)) return;
            foreach (var sub in Directory.GetDirectories(directory))
            {
                RemoveEmptyDirectories(sub);
                if (!Directory.EnumerateFileSystemEntries(sub).Any())
                    Directory.Delete(sub);
            }
        }

        /// <summary>Whether the name can be a folder name (not empty, no path characters, no "." or "..").</summary>
        public static bool VerifyFolderName(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name == "." || name == "..") return false;
            return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) < 0;
        }

        /// <summary>The absolute folder of the file path.</summary>
        public static string GetDirectoryAbsolutePath(string filePath)
        {
            return Path.GetDirectoryName(Path.GetFullPath(filePath));
        }

        /// <summary>Copies the files of the folder into the destination folder, overwriting; with AllDirectories its subfolders too, each into its namesake.</summary>
        public static void CopyFiles(string sourceDirectory, string destinationDirectory, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            CreateIfNotExists(destinationDirectory);
            foreach (var file in Directory.GetFiles(sourceDirectory))
                File.Copy(file, Path.Combine(destinationDirectory, Path.GetFileName(file)), true);
            if (searchOption == SearchOption.AllDirectories)
            {
                foreach (var directory in Directory.GetDirectories(sourceDirectory))
                    CopyFiles(directory, Path.Combine(destinationDirectory, Path.GetFileName(directory)), searchOption);
            }
        }

        private static string Normalize(string folder)
        {
            return Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }
    }
}
