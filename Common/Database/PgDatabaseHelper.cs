/*
 * Runs PostgreSQL chores through Npgsql, either on a server named by a ServerConnection or on the
 * program's own database through ConnectionProvider.GetOpened. Each method opens its own
 * connection and disposes it before returning, except the TableExists overload that uses the
 * caller's connection. Names put into SQL text pass through QuoteIdentifier, while values travel
 * as parameters. Large objects are written and read with protobuf-net inside a transaction that is
 * committed before the result is given back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Npgsql;
using ProtoBuf;

namespace Common
{
    /// <summary>PostgreSQL chores: databases on a server, tables and columns of a database, large objects.</summary>
    public static class PgDatabaseHelper
    {
        public static bool DatabaseExists(string databaseName, ServerConnection sc)
        {
            // Opens the server's maintenance database, since pg_database lists every database of
            // the server whichever database is connected.
            using (var conn = sc.Open())
            using (var cmd = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @name", conn))
            {
                cmd.Parameters.AddWithValue("name", databaseName ?? string.Empty);
                // ExecuteScalar gives null when the query finds no row, so a non-null result means
                // the database exists.
                return cmd.ExecuteScalar() != null;
            }
        }

        public static void DropDatabase(ServerConnection sc, string databaseName)
        {
            // Connects to the maintenance database, because a session cannot drop the database it
            // is connected to.
            using (var conn = sc.Open())
            {
                // the server refuses to drop a database that others are connected to
                using (var cmd = new NpgsqlCommand("SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = @name AND pid <> pg_backend_pid()", conn))
                {
                    cmd.Parameters.AddWithValue("name", databaseName);
                    // The pg_backend_pid() filter leaves this session out, so only other sessions
                    // on the target database are ended.
                    cmd.ExecuteNonQuery();
                }
                // Empties this process's connection pools, whose idle connections may be among the
                // sessions just ended.
                NpgsqlConnection.ClearAllPools();
                // IF EXISTS makes a missing database no error; the quoted name keeps its case and
                // characters.
                using (var cmd = new NpgsqlCommand($"DROP DATABASE IF EXISTS {QuoteIdentifier(databaseName)}", conn))
                    cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The version string of the server that the program's database lives on.</summary>
        public static string GetVersion()
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand("SELECT version()", conn))
                return cmd.ExecuteScalar()?.ToString();
        }

        /// <summary>The databases on the server that can be connected to (templates left out).</summary>
        public static IEnumerable<string> GetAllDatabases(ServerConnection sc)
        {
            var databases = new List<string>();
            using (var conn = sc.Open())
            using (var cmd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE NOT datistemplate AND datallowconn ORDER BY datname", conn))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                    databases.Add(reader.GetString(0));
            // The list is filled before returning, so the connection is already closed when the
            // caller reads it.
            return databases;
        }

        public static string GetDatabaseSizeString(ServerConnection sc, string databaseName)
        {
            using (var conn = sc.Open())
            using (var cmd = new NpgsqlCommand("SELECT pg_size_pretty(pg_database_size(@name))", conn))
            {
                cmd.Parameters.AddWithValue("name", databaseName);
                return cmd.ExecuteScalar()?.ToString();
            }
        }

        /// <summary>Whether the program's database has the table.</summary>
        public static bool TableExists(string tableName)
        {
            using (var conn = ConnectionProvider.GetOpened())
                return TableExists(tableName, conn);
        }

        public static bool TableExists(string tableName, string databaseName, ServerConnection sc)
        {
            using (var conn = sc.Open(databaseName))
                return TableExists(tableName, conn);
        }

        public static bool TableExists(string tableName, NpgsqlConnection conn)
        {
            // Only the schema that current_schema() gives is searched, so a table of the same name
            // in another schema counts as missing.
            using (var cmd = new NpgsqlCommand("SELECT 1 FROM information_schema.tables WHERE table_schema = current_schema() AND table_name = @name", conn))
            {
                cmd.Parameters.AddWithValue("name", tableName);
                return cmd.ExecuteScalar() != null;
            }
        }

        public static bool TablesExists(string firstTable, string secondTable, NpgsqlConnection conn)
        {
            // The second table is not looked up when the first is missing.
            return TableExists(firstTable, conn) && TableExists(secondTable, conn);
        }

        /// <summary>Removes every row of the program's database table.</summary>
        public static void ClearTable(string tableName)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand($"TRUNCATE TABLE {QuoteIdentifier(tableName)}", conn))
                cmd.ExecuteNonQuery();
        }

        public static void AddColumnIfNotExists(string tableName, string columnName, string columnType)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var cmd = new NpgsqlCommand($"ALTER TABLE {QuoteIdentifier(tableName)} ADD COLUMN IF NOT EXISTS {QuoteIdentifier(columnName)} {columnType}", conn))
                cmd.ExecuteNonQuery();
        }

        /// <summary>The text made fit to stand inside a quoted SQL string literal.</summary>
        public static string ReplacePgChars(string text)
        {
            // Doubling each single quote is how SQL writes a quote inside a literal: it's becomes
            // it''s; null stays null.
            return text?.Replace("'", "''");
        }

        /// <summary>Writes the object (protobuf-net) as a large object of the program's database; gives its oid.</summary>
        public static uint SerializeLargeObect<T>(T obj)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var transaction = conn.BeginTransaction())
            {
                // Large object calls must run inside a transaction; without the commit the new
                // object would be rolled back when the transaction is disposed.
                var manager = new NpgsqlLargeObjectManager(conn);
                uint oid = manager.Create();
                using (var stream = manager.OpenReadWrite(oid))
                    Serializer.Serialize(stream, obj);
                transaction.Commit();
                return oid;
            }
        }

        public static T DeserializeLargeObject<T>(uint oid)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var transaction = conn.BeginTransaction())
            {
                var manager = new NpgsqlLargeObjectManager(conn);
                T result;
                using (var stream = manager.OpenRead(oid))
                using (var buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    // CopyTo leaves the buffer at its end; rewinding lets Deserialize read from
                    // the first byte.
                    buffer.Position = 0;
                    result = Serializer.Deserialize<T>(buffer);
                }
                transaction.Commit();
                return result;
            }
        }

        public static void DeleteLargeObject(uint oid)
        {
            using (var conn = ConnectionProvider.GetOpened())
            using (var transaction = conn.BeginTransaction())
            {
                new NpgsqlLargeObjectManager(conn).Unlink(oid);
                // Unlink takes effect only once the transaction commits.
                transaction.Commit();
            }
        }

        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in double quotes and doubles any inside it: a"b becomes "a""b".
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
