/*
 * Treats a database as matching only when it is a recognized database type and is not the same
 * server and database name configured for data import.
 */
using System.Runtime.CompilerServices;
using Common;
using Npgsql;

namespace ZenreVex.Database
{
    public class DatabaseFilterImport : IDatabaseFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HitsFilter(ServerConnection sc, string databaseName)
            =>
                (!sc.Equals(ConfigDbServer.I.ServerConnection) ||
                 databaseName != ConfigDbServer.I.DatabaseName) //prevent saving old hhs to the db where data imports
            && DatabaseTypesHelper.VerifyAnyOfType(sc, databaseName, DatabaseTypesExtensions.AllDatabaseTypes);
    }
}
