using System.Collections.ObjectModel;
using Common;

namespace ZenreVex.Database
{
    public partial class DatabaseDialogViewModel
    {
        /// <summary>
        /// The choice of a database of the allowed types on the server: the initial database is chosen when the server
        /// has it, or offered as the new database's name when creating one is allowed; the server's databases are
        /// read each time the connection to it succeeds.
        /// </summary>
        public DatabaseDialogViewModel(ServerConnection initialServerConnection, string initialDatabase, DatabaseTypes allowedDatabaseTypes,
            bool allowCreateDatabase, bool isStartupDialog, IDatabaseFilter databaseFilter)
        {
            // A null connection starts from a default ServerConnection.
            _serverConnection = new ServerConnectionViewModel(initialServerConnection ?? new ServerConnection());
            _newDatabaseName = initialDatabase;
            _databaseTypes = allowedDatabaseTypes;
            _allowCreateDatabase = allowCreateDatabase;
            _isStartUpDialog = isStartupDialog;
            _databaseFilter = databaseFilter;
            _databases = new ObservableCollection<string>();
            // Every successful connect reloads the database list. The list stays empty until the
            // first connect.
            _serverConnection.Connected += RefreshCommand;
        }
    }
}
