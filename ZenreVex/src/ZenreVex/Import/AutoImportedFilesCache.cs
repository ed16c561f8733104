/*
 * Keeps a map from file path to hash bytes, mirrored in the autoimported_files table: Load fills
 * it from the table, AddOrUpdate changes entries, and Flush rewrites the whole table from it, all
 * under lockObj. Hashes are text in the table and UTF-16 bytes in memory, converted with
 * Encoding.Unicode both ways.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using Common;
using Common.MethodBoundaryAspect.Fody.Attributes;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.Import {
    public class AutoImportedFilesCache {

        public Dictionary<string, byte[]> Hashes;

        private object lockObj;

        /// <summary>
        /// Добавить или обновить запись
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddOrUpdate(string filePath, byte[] hash) {
            lock (lockObj) {
                Hashes.AddOrSet(filePath, hash);
            }
        }

        /// <summary>
        /// Инициализировать коллекцию с записями из базы
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load() {
            lock (lockObj) {
                // SELECT * is read by position, with column 0 as the path and column 1 as the
                // hash; rows for files no longer on disk are dropped.
                foreach (var cachedRow in QueryExtensions.ExecuteQuery("SELECT * FROM autoimported_files", dr => new CachedRow {
                    path = dr[0].ToString(),
                    hash = dr[1].ToString(),
                }).Where(x => File.Exists(x.path))) {

                    // An entry already in memory is kept over the stored one.
                    Hashes.AddIfNotExists(cachedRow.path, Encoding.Unicode.GetBytes(cachedRow.hash));
                }
            }
        }

        /// <summary>
        /// Сбросить содержимое коллекции в базу
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Flush() {
            LogSessions.AutoImport.EnterMethod("AutoImportedFilesCache.Flush()");

            // The table is emptied before the map is read; with an empty map nothing is inserted
            // afterwards and the table stays empty.
            PgDatabaseHelper.ClearTable("autoimported_files");

            var stringBuilder = new StringBuilder();

            lock (lockObj) {
                foreach (var pair in Hashes) {
                    // Single quotes are doubled so values stay inside the SQL literals; all
                    // inserts go out as one batch.
                    stringBuilder.Append($"INSERT INTO autoimported_files VALUES ('{pair.Key.Replace("'", "''")}','{Encoding.Unicode.GetString(pair.Value).Replace("'", "''")}');");
                }
            }

            if (stringBuilder.Length > 0) {
                QueryExtensions.ExecuteNonQuery(stringBuilder.ToString());
            }

            LogSessions.AutoImport.LeaveMethod("AutoImportedFilesCache.Flush()");
        }

        private struct CachedRow {
            public string path;
            public string hash;
        }
    }
}
