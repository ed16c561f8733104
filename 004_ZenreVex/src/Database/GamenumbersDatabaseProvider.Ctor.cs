using Common;
using Npgsql;

namespace ZenreVex.Database
{
    public partial class GamenumbersDatabaseProvider
    {
        /// <summary>The command of the game numbers' query running, kept so that CancelCommand can stop it.</summary>
        public GamenumbersDatabaseProvider()
        {
            cmd = new ObjectReference<NpgsqlCommand>(null);
        }
    }
}
