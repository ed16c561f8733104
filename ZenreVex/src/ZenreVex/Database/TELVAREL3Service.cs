/*
 * Reads hand-history text from the PostgreSQL database named by DatabaseName on ServerConnection,
 * and recognises that database by whether it has a key_value table. Both properties must be set
 * before GetAllHands runs, and before VerifyDatabaseType runs without a connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using Npgsql;

namespace ZenreVex.Database
{
    public partial class TELVAREL3Service : ISideTrackerService
    {
        private string databaseName;
        private ServerConnection serverConnection;

        public string DatabaseName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return databaseName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                databaseName = value;
            }
        }

        public ServerConnection ServerConnection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return serverConnection;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                serverConnection = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetAllHands()
        {
            // The connection from ServerConnection.Open(DatabaseName) is passed to ExecuteQuery.
            // Each row yields the text of its hh column.
            return "select hh from handhistory".ExecuteQuery(dr => dr[0].ToString(), ServerConnection.Open(DatabaseName));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
        {
            return GetAllHands();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool VerifyDatabaseType(NpgsqlConnection conn)
        {
            // A given connection takes precedence. Otherwise the check opens by DatabaseName and
            // ServerConnection.
            if (conn != null)
                return PgDatabaseHelper.TableExists("key_value", conn);
            return PgDatabaseHelper.TableExists("key_value", DatabaseName, ServerConnection);
        }
    }
}
