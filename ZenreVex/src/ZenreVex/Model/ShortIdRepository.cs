/*
 * Keeps a two-way map between long ids and short ids for one database table. Load fills the map
 * from the table, and GetShortId refuses to run until Load has finished. An unseen long id gets
 * the lowest free short id, and the pair is inserted into the table at once. Both dictionaries are
 * changed together under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Model {
    public class ShortIdRepository {
        public Dictionary<int, int> Short_long = new Dictionary<int, int>();
        public Dictionary<int, int> Long_Short = new Dictionary<int, int>();

        public bool IsLoaded { get; private set; }
        public int MaxPossibleShort;

        private readonly string _tableName;
        public string FilePath;
        private object _lock = new object();

        public virtual int GetShortId(int longId) {
            lock (_lock) {
                if (!IsLoaded) {
                    throw new InvalidOperationException("Trying to GetShortId but repository is not loaded");
                }

                if (Long_Short.TryGetValue(longId, out int shortId)) {
                    return shortId;
                }

                // CreateNewShortId takes the same lock again, which Monitor allows for the thread
                // that holds it, so no other thread can claim this slot before it is added.
                shortId = CreateNewShortId();

                Short_long.Add(shortId, longId);
                Long_Short.Add(longId, shortId);

                Save(longId, shortId);

                return shortId;
            }
        }

        public int GetLongId(int shortId) {
            lock (_lock) {
                int longId;

                // An unknown short id yields 0, which CreateNewShortId never hands out.
                Short_long.TryGetValue(shortId, out longId);

                return longId;
            }
        }

        public int CreateNewShortId() {
            lock (_lock) {
                // A linear scan from 1 returns the lowest gap. Ids run from 1 to MaxPossibleShort
                // - 1, for example 65534 for ushort.MaxValue, and 0 is never used.
                for (int shortId = 1; shortId < MaxPossibleShort; shortId++) {
                    if (!Short_long.ContainsKey(shortId)) {
                        return shortId;
                    }
                }
                throw new Exception("No more ids " + MaxPossibleShort);
            }
        }

        public ShortIdRepository(string tableName, int maxPossibleShort) {
            MaxPossibleShort = maxPossibleShort;
            _tableName = tableName;
            FilePath = Helpers.PathHelper.GetCurrentDirectory() + @"\"+ tableName +@".bin";
        }

        public void Save(int longId, int shortId) {
            string query = $"INSERT INTO {_tableName} VALUES({longId}, {shortId})";

            ZenreVex.Database.QueryExtensions.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Loads only from database.
        /// </summary>
        public ShortIdRepository Load() {
            lock (_lock) {
                string query = $"select long_id, short_id from {_tableName}";

                foreach (var val in ZenreVex.Database.QueryExtensions.ExecuteQuery(query, dr => {
                    int longId = Convert.ToInt32(dr[0]);
                    int shortId = Convert.ToInt32(dr[1]);

                    return new {LongId = longId, ShortId = shortId};
                })) {

                    // A long or short id that appears twice in the table makes Add throw, and
                    // IsLoaded then stays false.
                    Short_long.Add(val.ShortId, val.LongId);
                    Long_Short.Add(val.LongId, val.ShortId);
                }

                IsLoaded = true;

                return this;
            }
        }
    }
}
