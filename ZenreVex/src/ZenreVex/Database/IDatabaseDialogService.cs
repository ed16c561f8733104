using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Asks the user for a server and a database on it, of the types allowed (and passing the filter);
    /// null when the user cancels.
    /// </summary>
    public interface IDatabaseDialogService
    {
        /// <summary>
        /// Creating a database and the startup form are off unless asked for.
        /// </summary>
        DatabaseDialogResult ShowDialog(ServerConnection initialServerConnection, DatabaseTypes allowedDatabaseTypes, string initialDatabase = null,
            bool isStartupDialog = false, bool allowCreateDatabse = false, IDatabaseFilter filter = null);
    }
}
