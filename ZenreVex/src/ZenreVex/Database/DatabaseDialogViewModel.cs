/*
 * Drives a dialog in which the user picks a database on a server connection or, when creation is
 * allowed, names a new one to create. RefreshCommand loads the server's database names on
 * background tasks, filters them by the configured types and optional filter, and preselects a
 * name. OkCommand is enabled by MethodCanOkCommand; MethodOkCommand checks for conflicts,
 * optionally creates the database, and then raises DialogSuccess. The caller reads DialogResult
 * afterwards. IsLoadingDatabases, DatabaseName and ErrorMessage are shared between these steps and
 * the bound view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Properties;

namespace ZenreVex.Database
{
    public partial class DatabaseDialogViewModel : ObservableObject, IDialogViewModel<DatabaseDialogResult>
    {
        #region Fields

        #region fileds - creating database


        #region Databases

        private ObservableCollection<string> _databases;

        #endregion

        #region ServerConnection

        private ServerConnectionViewModel _serverConnection;

        #endregion


        #region NewDatabaseName

        private string _newDatabaseName;
        /// <summary>
        /// Read-only settings used to filter listed databases and to decide whether OK may create a
        /// database and which name conflicts apply.
        /// </summary>
        private readonly DatabaseTypes _databaseTypes;
        private readonly bool _allowCreateDatabase;
        private readonly IDatabaseFilter _databaseFilter;

        #endregion

        #region DatabaseName

        private string _databaseName;

        #endregion


        #region IsDatabasesLoaded

        private bool _isDatabasesLoaded;

        #endregion


        #region ErrorMessage

        private string _errorMessage;

        #endregion


        #region IsCreatingDatabase

        private bool _isCreatingDatabase;

        #endregion


        #region IsLoadingDatabases

        private bool _isLoadingDatabases;

        #endregion

        #endregion

        #region OkCommand

        private Action _okCommand;
        private Action _cancelCommand;
        private bool _isStartUpDialog;

        #endregion

        #endregion

        #region Properties

        #region Events

        /// <summary>
        /// Handlers are stored directly in the delegate that MethodOkCommand invokes without a null
        /// check, so a DialogSuccess subscriber must be attached before OK can run.
        /// </summary>
        public event Action DialogSuccess
        {
            add => _okCommand += value;
            remove => _okCommand -= value;
        }
        /// <summary>
        /// Stored in the delegate that MethodCancerCommand invokes unchecked, so a subscriber must
        /// be attached before cancelling.
        /// </summary>
        public event Action DialogCanceled
        {
            add => _cancelCommand += value;
            remove => _cancelCommand -= value;
        }

        #endregion


        /// <summary>
        /// Builds a new result on every read from the current connection model and the current
        /// DatabaseName.
        /// </summary>
        public DatabaseDialogResult DialogResult
        {
            get
            {
                return new DatabaseDialogResult
                {
                    ServerConnection = ServerConnection.GetModel(),
                    DatabaseName = DatabaseName
                };
            }
        }

        public bool AllowCreateDatabase => _allowCreateDatabase;

        #region IsStartUpDialog prop

        public bool IsStartUpDialog
        {
            get => _isStartUpDialog;
            set => this._isStartUpDialog = value;
        }

        #endregion

        #region ServerConnection

        public ServerConnectionViewModel ServerConnection
        {
            get { return _serverConnection; }
            set
            {
                _serverConnection = value;
                RaisePropertyChanged(nameof(ServerConnection));
            }
        }

        #endregion


        #region Databases

        public ObservableCollection<string> Databases
        {
            get { return _databases; }
            set
            {
                _databases = value;
                RaisePropertyChanged(nameof(Databases));
            }
        }

        #endregion

        #region DatabaseName

        public string DatabaseName
        {
            get { return _databaseName; }
            set
            {
                _databaseName = value;
                RaisePropertyChanged(nameof(DatabaseName));
            }
        }

        #endregion

        #region IsDatabasesLoaded

        public bool IsDatabasesLoaded
        {
            get { return _isDatabasesLoaded; }
            set
            {
                _isDatabasesLoaded = value;
                RaisePropertyChanged(nameof(IsDatabasesLoaded));
            }
        }

        #endregion

        #region ErrorMessage

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        #endregion

        #region IsCreatingDatabase

        public bool IsCreatingDatabase
        {
            get { return _isCreatingDatabase; }
            set
            {
                _isCreatingDatabase = value;
                RaisePropertyChanged(nameof(IsCreatingDatabase));
            }
        }

        #endregion

        #region IsLoadingDatabases

        public bool IsLoadingDatabases
        {
            get { return _isLoadingDatabases; }
            set
            {
                _isLoadingDatabases = value;
                RaisePropertyChanged(nameof(IsLoadingDatabases));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The predicate lets the command manager disable OK while databases load or the input is
        /// invalid.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(MethodOkCommand, MethodCanOkCommand);

        public ICommand CancelCommand => new RelayCommand(MethodCancerCommand);

        #region OkCommand

        private async void MethodOkCommand()
        {
            var serverConnection = ServerConnection.GetModel();
            bool existsDb;
            try
            {
                // A conflict is reported only if the name exists, creation is allowed, the type
                // set is TELVAREL3, and IsCalsaLia3Database rejects it. For example, if an
                // existing "x" passes IsCalsaLia3Database, the result is false and the flow
                // continues. A blank name also counts as a conflict.
                existsDb = string.IsNullOrWhiteSpace(DatabaseName) || await Task.Factory.StartNew(() =>
                {
                    if (PgDatabaseHelper.DatabaseExists(DatabaseName, serverConnection))
                    {
                        if (!AllowCreateDatabase || _databaseTypes != DatabaseTypes.TELVAREL3)
                            return false;
                        return !DatabaseService.IsCalsaLia3Database(serverConnection, DatabaseName);
                    }

                    return false;
                });
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
                return;
            }
            if (existsDb)
            {
                ErrorMessage = $"Database \"{DatabaseName}\" {ZenreVex.Properties.Common.AlreadyExists}";
                return;
            }

            // In creation mode, a name that already exists is only reached after passing the check
            // above, so it is accepted and used as is instead of being recreated.
            if (AllowCreateDatabase)
            {
                var dbExist = await Task.Factory.StartNew(() => PgDatabaseHelper.DatabaseExists(DatabaseName,
                    serverConnection));

                if (dbExist)
                {
                    _okCommand();
                    return;
                }

                // Setting this flag before the await lets the view show progress while the
                // database is being created. The flag is cleared afterwards whether creation
                // succeeded or failed.
                IsCreatingDatabase = true;
                try
                {
                    // Any exception, including the "already exists" one from CreateDatabaseAsync,
                    // ends up in the catch below and becomes ErrorMessage.
                    await CreateDatabaseAsync();
                    IsCreatingDatabase = true;
                    _okCommand();
                }
                catch (Exception e)
                {
                    ErrorMessage = e.Message;
                }

                IsCreatingDatabase = false;
            }
            else
            {
                _okCommand();
            }
        }

        /// <summary>
        /// Runs both the existence check and the creation on the thread pool, so the UI thread is
        /// not blocked. It throws InvalidOperationException with a localized message if the name is
        /// taken.
        /// </summary>
        public async Task CreateDatabaseAsync()
        {
            var serverConnection = ServerConnection.GetModel();

            var dbExist = await Task.Factory.StartNew(() => PgDatabaseHelper.DatabaseExists(DatabaseName,
                serverConnection));

            if (dbExist)
                throw new InvalidOperationException(
                    $"{ZenreVex.Properties.Common.Database} \"{DatabaseName}\" {ZenreVex.Properties.Common.AlreadyExists}");

            await Task.Factory.StartNew(() => { DatabaseService.CreateDatabase(serverConnection, DatabaseName); });
        }

        #endregion

        #region OkCommand

        /// <summary>
        /// OK stays disabled while loading, and when the name is blank or the connection is not
        /// connected. In creation mode any non-blank name is accepted; otherwise the name must be
        /// one of the listed databases.
        /// </summary>
        private bool MethodCanOkCommand()
        {
            if (IsLoadingDatabases)
                return false;

            if (string.IsNullOrWhiteSpace(DatabaseName) || !ServerConnection.IsConnected)
                return false;
            if (AllowCreateDatabase)
                return true;
            return Databases.Contains(DatabaseName);
        }

        #endregion

        #region CancelCommand

        private void MethodCancerCommand()
        {
            _cancelCommand();
        }

        #endregion

        #region RefreshCommand

        /// <summary>
        /// Errors are stored in ErrorMessage. The finally block always clears the loading flag and
        /// calls InvalidateRequerySuggested, so OK's CanExecute is evaluated again once loading
        /// ends.
        /// </summary>
        private async void RefreshCommand()
        {
            IsLoadingDatabases = true;
            try
            {
                var serverConnection = ServerConnection.GetModel();
                var allDatabases = await Task.Factory
                    .StartNew(() => PgDatabaseHelper.GetAllDatabases(serverConnection).ToList());

                // Each name is checked against the configured database types, and against the
                // optional filter if one is set. This runs on a background task because the checks
                // take the server connection.
                Databases = (await Task.Factory.StartNew(() =>
                    allDatabases.Where(x =>
                            DatabaseTypesHelper.VerifyAnyOfType(serverConnection, x, _databaseTypes) &&
                            (_databaseFilter == null || _databaseFilter.HitsFilter(serverConnection, x)))
                        .ToList())).ToObservableCollection();
                // If the proposed new name exists on the server but was filtered out, the absolute
                // value of a unique id is appended to get a fresh name. For example, "proj"
                // becomes "proj12345".
                if (allDatabases.Contains(_newDatabaseName) && !Databases.Contains(_newDatabaseName))
                    _newDatabaseName += Math.Abs(IdHelper.GenerateUniqueId());
                // In creation mode the proposed name is shown first in the list, even though it
                // does not exist yet.
                if (_allowCreateDatabase && _newDatabaseName != null && !Databases.Contains(_newDatabaseName))
                    Databases.Insert(0, _newDatabaseName);
                // The proposed name is preferred; otherwise the first listed database is selected,
                // or null if the list is empty.
                if (_newDatabaseName != null && Databases.Contains(_newDatabaseName))
                    DatabaseName = _newDatabaseName;
                else
                    DatabaseName = Databases.FirstOrDefault();
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
            }
            finally
            {
                IsLoadingDatabases = false;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
