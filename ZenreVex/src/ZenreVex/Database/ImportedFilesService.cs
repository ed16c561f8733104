/*
 * Tracks which files have already been imported by comparing a file's current size and UTC
 * last-write time with a row kept in the imported_files table. ImportedFileInfo.FromFile reads the
 * file system side, GetImpotedFileInfoFromDb reads the stored row, and IsFileImported compares the
 * two. MarkFileAsImported records the current state through the update_imported_file database
 * function, so a later check matches until the file's size or write time changes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using Gurock.SmartInspect;

using ZenreVex.Common;

using Npgsql;

namespace ZenreVex.Database
{
    public class ImportedFilesService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFileImportedOrCatch(string filePath, bool exceptionResult)
        {
            // Any exception from the check, whether a missing file or a failing query, yields the
            // caller's exceptionResult instead.
            try
            {
                return IsFileImported(filePath);
            }
            catch (Exception)
            {
                return exceptionResult;
            }
        }
        
        /// <summary>
        /// Check if file has been imported.
        /// </summary>
        /// <param name="filePath">full path to file.</param>
        /// <returns>returns TRUE if file has been imported success. Otherwise, returns FALSE.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFileImported(string filePath)
        {
            ImportedFileInfo newFileInfo = ImportedFileInfo.FromFile(filePath);
            // A missing or unreadable file raises an error here, unlike MarkFileAsImported, which
            // ignores it.
            if (newFileInfo == null)
                throw new IOException("Can't read fileinfo for " + filePath);

            ImportedFileInfo importedFileInfo = GetImpotedFileInfoFromDb(filePath);

            // No stored row means the file was never imported.
            if (importedFileInfo == null)
                return false;

            // Size must match exactly, so a stored 2048 against a current 2049 returns false
            // without comparing timestamps; otherwise the times are compared through AlmostEqual
            // with a tolerance argument of 1000.
            return importedFileInfo.Size == newFileInfo.Size && importedFileInfo.LastModified.AlmostEqual(newFileInfo.LastModified, 1000);
        }

        /// <summary>
        /// Mark file as imported.
        /// </summary>
        /// <param name="filePath">full path to file.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MarkFileAsImported(string filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));

            ImportedFileInfo fileInfo = ImportedFileInfo.FromFile(filePath);
            // A file that does not exist or cannot be read is skipped without error.
            if (fileInfo == null)
                return;
            MarkFileAsImported(fileInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MarkFileAsImported(ImportedFileInfo fileInfo)
        {
            if (fileInfo == null)
                throw new ArgumentNullException(nameof(fileInfo));

            // The path goes through PgDatabaseHelper.ReplacePgChars before being placed in the SQL
            // text, and the UTC time is formatted with the invariant culture. The function's text
            // result is not read.
            string sql = string.Format("SELECT update_imported_file('{0}',timestamp '{1}', {2})::TEXT",
                PgDatabaseHelper.ReplacePgChars(fileInfo.FilePath),
                fileInfo.LastModified.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture), 
                fileInfo.Size);
            sql.ExecuteNonQuery();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImportedFileInfo GetImpotedFileInfoFromDb(string filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));

            // The date is formatted in the database with DateTimeHelper.SelectPgFormat, which
            // DateTimeHelper.Parse then reads back.
            string strQuery =
                string.Format(
                    "SELECT to_char(last_modified_date, '{2}') , file_size FROM imported_files WHERE file_path = '{0}'",
                     PgDatabaseHelper.ReplacePgChars(filePath),
                    "", DateTimeHelper.SelectPgFormat);

            // FirstOrDefault gives null when no row matches. FilePath comes from the argument, not
            // the database.
            return
                strQuery
                .ExecuteQuery(dr => new ImportedFileInfo
                {
                    FilePath = filePath,
                    LastModified = DateTimeHelper.Parse(dr[0].ToString()),
                    Size = Convert.ToInt64(dr[1])
                })
                .FirstOrDefault();
        }
    }

    public class ImportedFileInfo
    {
        public string FilePath;
        public DateTime LastModified;
        public long Size;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImportedFileInfo FromFile(string filePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);
                // LastWriteTimeUtc is used, so the stored and compared times are UTC.
                return File.Exists(filePath) == false ? null : new ImportedFileInfo
                {
                    FilePath = filePath,
                    LastModified = fileInfo.LastWriteTimeUtc,
                    Size = fileInfo.Length
                };
            }
            catch (Exception e)
            {
                // Errors such as an invalid path are logged and turned into null.
                LogSessions.Import.LogExceptionUnique("in GetImportedFileInfo", e);
                return null;
            }
        }
    }
}
