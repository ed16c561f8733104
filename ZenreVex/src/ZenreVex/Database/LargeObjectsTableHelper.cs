using System.Linq;
using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The table large_objects names the large objects of the database that hold whole collections
    /// (one blob each, e.g. the tournaments' info): its name, the large object's oid.
    /// </summary>
    public static class LargeObjectsTableHelper
    {
        /// <summary>
        /// The other methods query this table, so it must exist before they are called.
        /// </summary>
        public static void CreateTableIfNotExists()
        {
            "CREATE TABLE IF NOT EXISTS large_objects (name text PRIMARY KEY, oid oid NOT NULL)".ExecuteNonQuery();
        }

        /// <summary>The oid of the object saved under the name; null when none is.</summary>
        public static uint? FindObject(string name)
        {
            // The name's special characters are replaced before it goes into the query text.
            return $"SELECT oid FROM large_objects WHERE name = '{PgDatabaseHelper.ReplacePgChars(name)}'"
                .ExecuteQuery(dr => (uint?)System.Convert.ToUInt32(dr[0])).FirstOrDefault();
        }

        /// <summary>Saves the object under the name, in place of the one saved before.</summary>
        public static void SaveObject<T>(string name, T obj)
        {
            // The previous oid is read before the upsert so its object can be deleted once no row
            // names it.
            var previous = FindObject(name);
            var oid = PgDatabaseHelper.SerializeLargeObect(obj);
            $@"INSERT INTO large_objects (name, oid) VALUES ('{PgDatabaseHelper.ReplacePgChars(name)}', {oid})
               ON CONFLICT (name) DO UPDATE SET oid = EXCLUDED.oid".ExecuteNonQuery();
            // The old object is deleted only after the row points to the new one, so a failure in
            // between leaves the old object still named.
            if (previous != null)
                PgDatabaseHelper.DeleteLargeObject(previous.Value);
        }

        /// <summary>The object saved under the name; default(T) when none is.</summary>
        public static T LoadObject<T>(string name)
        {
            var oid = FindObject(name);
            return oid == null ? default(T) : PgDatabaseHelper.DeserializeLargeObject<T>(oid.Value);
        }

        /// <summary>Deletes every object the table names (statistics cleared).</summary>
        public static void ClearObjects()
        {
            // ToList reads every oid before the first deletion; the rows go only after their
            // objects.
            foreach (var oid in "SELECT oid FROM large_objects".ExecuteQuery(dr => System.Convert.ToUInt32(dr[0])).ToList())
                PgDatabaseHelper.DeleteLargeObject(oid);
            "DELETE FROM large_objects".ExecuteNonQuery();
        }
    }
}
