using System;
using System.IO;
using System.Linq;

namespace ZenreVex.Import
{
    public static class HandHistoryFilesHelper
    {
        private static readonly string[] HandHistoryFileExtensions = { ".txt", ".xml" };

        /// <summary>Whether the file is of a kind the rooms write hand histories to (text, or iPoker's xml).</summary>
        public static bool HasHandHistoryFileExtension(string filePath)
        {
            // GetExtension includes the dot, and case is ignored, so ".TXT" matches. A null
            // extension is compared as empty and gives false.
            return HandHistoryFileExtensions.Contains(Path.GetExtension(filePath) ?? string.Empty, StringComparer.OrdinalIgnoreCase);
        }
    }
}
