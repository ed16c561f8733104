using System;
using System.Collections.Generic;
using Common;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>A database of another tracker (or of an older version of the program) that hands are imported from.</summary>
    public interface ISideTrackerService
    {
        string DatabaseName { get; set; }

        ServerConnection ServerConnection { get; set; }

        /// <summary>The hands added to the database since the last call.</summary>
        IEnumerable<string> GetNewHands();

        /// <summary>
        /// Gives every hand in the database, however many were read before.
        /// </summary>
        IEnumerable<string> GetAllHands();

        /// <summary>
        /// Gives only the hands played on or after the date.
        /// </summary>
        IEnumerable<string> GetAllHands(DateTime minDatePlayed);

        /// <summary>Whether the database (through the connection, or the service's own when null) is of this tracker.</summary>
        bool VerifyDatabaseType(NpgsqlConnection conn);
    }
}
