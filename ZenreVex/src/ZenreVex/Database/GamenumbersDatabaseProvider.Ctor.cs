using Common;
using Npgsql;

namespace ZenreVex.Database
{
    public partial class GamenumbersDatabaseProvider
    {
        /// <summary>
        /// Reads the game numbers of the hands in the database; the command running is kept so that it can be cancelled.
        /// </summary>
        public GamenumbersDatabaseProvider()
        {
            // Empty until a query runs; until then CancelCommand does nothing.
            cmd = new ObjectReference<NpgsqlCommand>(null);
        }
    }
}
