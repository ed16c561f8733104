/*
 * Streams Hand objects from a PostgreSQL query, one row per step. Nothing is opened until the
 * first MoveNext. That call fetches the query text from the delegate, then the DataReader property
 * creates Command, which creates Connection, so the query is set before it is used. Dispose
 * releases the reader, command and connection. Reset only disposes, so the next MoveNext opens a
 * new connection and runs the cached query again from its first row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Npgsql;

namespace ZenreVex.Database
{
    public class HandsFromDatabaseEnumerator : IEnumerator<Hand>
    {
        /// <summary>
        /// The delegate is called only once; its result stays in query, including across Reset.
        /// </summary>
        private readonly Func<string> getQuery;
        private Hand current;
        private string query;
        private NpgsqlConnection connection;
        private NpgsqlCommand command;
        private NpgsqlDataReader dataReader;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandsFromDatabaseEnumerator(Func<string> getQuery)
        {
            this.getQuery = getQuery;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            dataReader?.Dispose();
            command?.Dispose();

            if(connection != null) {
                connection.Close();
                connection.Dispose();
            }

            dataReader = null;
            command = null;
            connection = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MoveNext()
        {
            if(query == null) {
                query = getQuery();
            }

            bool parsed = false;
            // Rows that fail to parse are logged and skipped, so false means the reader is
            // exhausted. Example: if rows 2 and 3 throw, the call after row 1 yields row 4.
            while(!parsed) {
                if(!DataReader.Read()) return false;
                try {
                    // Columns 0, 1 and 2 are read as the hand id, the room (cast to Rooms) and the
                    // hand history text.
                    current = Hand.FromDatabaseHh(DataReader[0].ToInt(), (Rooms)DataReader[1].ToInt(), DataReader[2].ToString());
                    parsed = true;
                }
                catch(Exception ex) {
                    LogSessions.Database.LogExceptionUnique("In HandsFromDatabaseEnumerator.MoveNext", ex);
                }
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Current keeps the last hand read until MoveNext is called again.
            Dispose();
        }

        public Hand Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => current;
        }

        object IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => Current;
        }

        public string Query
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => query;
        }

        public NpgsqlConnection Connection
        {
            // The connection is opened on first use and belongs to this enumerator; Dispose closes
            // it.
            [MethodImpl(MethodImplOptions.NoInlining)] get => connection ?? (connection = ConnectionProvider.GetOpened());
        }

        public NpgsqlCommand Command
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => command ?? (command = new NpgsqlCommand(Query, Connection));
        }

        public NpgsqlDataReader DataReader
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => dataReader ?? (dataReader = Command.ExecuteReader());
        }
    }
}
