using Common;

namespace ZenreVex.Database
{
    /// <summary>Which databases the database dialog offers.</summary>
    public interface IDatabaseFilter
    {
        /// <summary>
        /// True when the database on that server is to be offered.
        /// </summary>
        bool HitsFilter(ServerConnection sc, string databaseName);
    }
}
