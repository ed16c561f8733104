/*
 * Backs a settings tab for choosing the database server and database. At construction it reads the
 * saved settings from the ConfigDbServer singleton; Load lists the bundled server's databases only
 * when the bundled server is in use and already running. Commands create, drop or activate bundled
 * databases, connect to a custom server, or move the data directory. None of the switching
 * commands changes the running settings: each edits a clone, passes it serialized to
 * SwitchDatabase.exe and shuts the application down. Creating a database takes two steps: a
 * placeholder row in edit mode, then the real creation once its name is committed.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Config
{
    public class ConfigDatabasesViewModel : ObservableObject
    {
        /// <summary>
        /// Stays true while the constructor assigns saved values, so setting IsCustomPgServer there
        /// never starts the bundled server; it is cleared at the end of the constructor.
        /// </summary>
        private bool isInitializing = true;
        private DatabaseViewModel selectedDatabase;
        private bool isCustomPgServer = false;
        private string customServerDatabaseName;
        private string databaseClusterPath;
        private ObservableCollection<DatabaseViewModel> databases;

        public DatabaseViewModel SelectedDatabase { get => selectedDatabase; set { selectedDatabase = value; RaisePropertyChanged(nameof(SelectedDatabase)); } }
        /// <summary>
        /// Equal values return early; only a change to false after construction calls
        /// StartBundledServerAndLoad, and a change to true does nothing beyond notifying.
        /// </summary>
        public bool IsCustomPgServer { get => isCustomPgServer; set { if (isCustomPgServer == value) return; isCustomPgServer = value; RaisePropertyChanged(nameof(IsCustomPgServer)); if (isInitializing || value) return; StartBundledServerAndLoad(); } }
        public string CustomServerDatabaseName { get => customServerDatabaseName; set { customServerDatabaseName = value; RaisePropertyChanged(nameof(CustomServerDatabaseName)); } }
        public string DatabaseClusterPath { get => databaseClusterPath; set { databaseClusterPath = value; RaisePropertyChanged(nameof(DatabaseClusterPath)); } }

        public ObservableCollection<DatabaseViewModel> Databases { get => databases; set { databases = value; RaisePropertyChanged(nameof(Databases)); } }

        /// <summary>The databases tab over the server settings saved: the bundled server's databases are listed when the tab is selected (Load).</summary>
        public ConfigDatabasesViewModel()
        {
            // Runs while isInitializing is still true, so a saved value of false here only
            // notifies and loads nothing.
            IsCustomPgServer = ConfigDbServer.I.IsUsingCustomServer;
            CustomServerDatabaseName = ConfigDbServer.I.CustomServerDatabaseName;
            DatabaseClusterPath = ConfigDbServer.I.DataDirectory;

            RemoveDatabaseCommand = new RelayCommand<DatabaseViewModel>(RemoveDatabaseExecute);
            ActivateDatabaseCommand = new RelayCommand<DatabaseViewModel>(ActivateDatabaseExecute);
            // The guard keeps a second placeholder row from being added while one is still being
            // named.
            CreateDatabaseCommand = new RelayCommand(CreateDatabaseExecute, CanCreateDatabaseExecute);
            ConnectToCustomServerCommand = new RelayCommand(ConnectToCustomServerExecute);
            OpenPgAdminCommand = new RelayCommand(OpenPgAdminExecute);
            ChangeDatabaseClusterCommand = new RelayCommand(ChangeDatabaseClusterExecute);
            OpenDatabaseClusterFolderCommand = new RelayCommand(OpenDatabaseClusterFolderExecute);

            isInitializing = false;
        }

        public RelayCommand<DatabaseViewModel> RemoveDatabaseCommand { get; set; }
        public RelayCommand<DatabaseViewModel> ActivateDatabaseCommand { get; set; }
        public ICommand CreateDatabaseCommand { get; set; }
        public ICommand ConnectToCustomServerCommand { get; set; }
        public ICommand OpenPgAdminCommand { get; set; }
        public ICommand ChangeDatabaseClusterCommand { get; set; }
        public ICommand OpenDatabaseClusterFolderCommand { get; set; }

        public async Task Load()
        {
            // Otherwise Databases keeps its previous value, which is null at first; that also
            // makes CreateDatabaseExecute return without adding a row.
            if (!IsCustomPgServer && (await PgBundledServerHelper.IsServerActiveAsync(ConfigDbServer.I.DataDirectory, LogSessions.Database)))
            {
                Databases = (await GetDatabasesAsync()).ToObservableCollection();
                // Selects the row named as the saved bundled database, or null if no row matches.
                SelectedDatabase = Databases.FirstOrDefault(x => x.Name == ConfigDbServer.I.BundledServerDatabaseName);
            }
        }

        public async Task<List<DatabaseViewModel>> GetDatabasesAsync()
        {
            // The listing runs on a background task so the server queries don't block the caller;
            // GetDatabasesList materializes the lazy query inside that task.
            return await Task<List<DatabaseViewModel>>.Factory.StartNew(GetDatabasesList);
        }

        public IEnumerable<DatabaseViewModel> GetDatabases()
        {
            // The Select is lazy, so the size queries run only when the result is enumerated; a
            // failed size query is logged and the row is kept with a null size.
            return PgDatabaseHelper.GetAllDatabases(ConfigDbServer.I.BundledServerConnection)
                .Select(database =>
                {
                    string dbSize = null;
                    try { dbSize = PgDatabaseHelper.GetDatabaseSizeString(ConfigDbServer.I.BundledServerConnection, database); }
                    catch (Exception e) { LogSessions.Database.LogException($"in GetDatabases while getting database size of {database}", e); }
                    return new DatabaseViewModel(database, dbSize);
                }); 
        }

        public void OpenPgAdminExecute()
        {
            Process.Start(Path.Combine(PgBundledServerHelper.PgsqlBinDirectory, "pgadmin.exe"));
        }

        public void ConnectToCustomServerExecute()
        {
            DatabaseDialogResult dialogResult = Workflow.Get<IDatabaseDialogService>().ShowDialog(
                ConfigDbServer.I.CustomServerConnection,
                DatabaseTypes.TELVAREL3,
                ConfigDbServer.I.CustomServerDatabaseName ?? "CalsaLia3",
                false,
                true,
                null);
            // Returns when the dialog gives null, or when a custom server is already in use with
            // the same database name, host and port, so an unchanged choice causes no restart.
            if (dialogResult == null || (ConfigDbServer.I.IsUsingCustomServer && dialogResult.DatabaseName == ConfigDbServer.I.CustomServerDatabaseName && dialogResult.ServerConnection.Host == ConfigDbServer.I.CustomServerConnection.Host && dialogResult.ServerConnection.Port == ConfigDbServer.I.CustomServerConnection.Port)) return;

            // Only the clone is changed; the live settings stay as they are until
            // SwitchDatabase.exe applies the new ones.
            var temporaryConfigDbServer = ConfigDbServer.I.CloneByProto();
            temporaryConfigDbServer.IsUsingCustomServer = true;
            temporaryConfigDbServer.CustomServerConnection = dialogResult.ServerConnection;
            temporaryConfigDbServer.CustomServerDatabaseName = dialogResult.DatabaseName;
            SwitchDatabase(temporaryConfigDbServer);
        }

        public void CreateDatabaseExecute()
        {
            if (Databases == null) return;

            // The row starts in edit mode and the database does not exist yet; OnNewDatabaseNamed
            // creates it once editing ends.
            var dbModel = new DatabaseViewModel("new database") { IsInEditMode = true };
            dbModel.PropertyChanged += OnNewDatabaseNamed;
            SelectedDatabase = dbModel;
            Databases.Add(dbModel);
        }

        public void ActivateDatabaseExecute(DatabaseViewModel database)
        {
            if (database == null)
                return;

            // Switching to a bundled database also turns the custom server off in the clone.
            var temporaryConfigDbServer = ConfigDbServer.I.CloneByProto();
            temporaryConfigDbServer.IsUsingCustomServer = false;
            temporaryConfigDbServer.BundledServerDatabaseName = database.Name;
            SwitchDatabase(temporaryConfigDbServer);
        }

        public void RemoveDatabaseExecute(DatabaseViewModel database)
        {
            if (database == null) return;

            // Only an explicit Yes goes on; No and Cancel both leave the database untouched.
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog($"{Properties.Config.AreYouSureRemoveDatabase} \"{database.Name}\"?") != MessageBoxResult.Yes) return;

            try
            {
                // The row is removed only after the drop succeeds; a failure leaves the list
                // unchanged and shows the exception message.
                PgDatabaseHelper.DropDatabase(ConfigDbServer.I.BundledServerConnection, database.Name);
                Databases?.Remove(database);
                // Falls back to the first remaining row, or null when none remain.
                SelectedDatabase = Databases.FirstOrDefault();
            }
            catch (Exception e) { MessageBox.Show(e.Message); }
        }

        public void ChangeDatabaseClusterExecute()
        {
            string directory = Workflow.Get<IFileDialogs>().ChooseDirectory(null);
            // A null directory means the dialog gave no choice; the current directory is nothing
            // to switch to.
            if (directory == null || directory == ConfigDbServer.I.DataDirectory) return;

            // A folder that is not a cluster gets an h2ndb subfolder appended, so choosing folder
            // D gives D\h2ndb.
            if (!PgBundledServerHelper.IsDatabaseCluster(directory))
                directory = $"{directory}\\h2ndb";

            var temporaryConfigDbServer = ConfigDbServer.I.CloneByProto();
            temporaryConfigDbServer.CustomDataDirectory = directory;
            SwitchDatabase(temporaryConfigDbServer);
        }

        public void OpenDatabaseClusterFolderExecute()
        {
            Process.Start(ConfigDbServer.I.DataDirectory);
        }

        private void SwitchDatabase(ConfigDbServer newDatabaseInfo)
        {
            // The new settings travel as a serialized string argument, and the application ends
            // right after, so the switch is carried out by the separate program.
            Process.Start("SwitchDatabase.exe", ProtoHelper.SerializeToString(newDatabaseInfo));
            ApplicationHelper.ShutDown();
        }

        /// <summary>
        /// Acts only when the saved settings still name a custom server: it starts the bundled
        /// server if it is not running, then calls Load, which lists databases because
        /// IsCustomPgServer is now false.
        /// </summary>
        private async void StartBundledServerAndLoad()
        {
            if (ConfigDbServer.I.IsUsingCustomServer)
            {
                if (!await PgBundledServerHelper.IsServerActiveAsync(ConfigDbServer.I.DataDirectory, LogSessions.Database))
                    await PgBundledServerHelper.StartServerAsync(ConfigDbServer.I.DataDirectory, ConfigDbServer.I.BundledServerConnection.Port, DatabaseLogFilesHelper.GetLogFileName());
                await Load();
            }
        }

        /// <summary>The new row's name is given (its edit mode ends): the database is created on the bundled server, as the database dialog creates one;
        /// the row goes when it can't be.</summary>
        private async void OnNewDatabaseNamed(object sender, PropertyChangedEventArgs e)
        {
            var database = (DatabaseViewModel)sender;
            // Ignores other properties and the switch into edit mode; unsubscribing at once keeps
            // a later rename from creating the database again.
            if (e.PropertyName != nameof(DatabaseViewModel.IsInEditMode) || database.IsInEditMode) return;
            database.PropertyChanged -= OnNewDatabaseNamed;

            try
            {
                // The connection is read once here and shared by both background tasks.
                var serverConnection = ConfigDbServer.I.BundledServerConnection;
                // A duplicate name is thrown as an exception so it takes the same path as a failed
                // creation.
                if (await Task.Factory.StartNew(() => PgDatabaseHelper.DatabaseExists(database.Name, serverConnection)))
                    throw new InvalidOperationException($"{Properties.Common.Database} \"{database.Name}\" {Properties.Common.AlreadyExists}");

                await Task.Factory.StartNew(() => DatabaseService.CreateDatabase(serverConnection, database.Name));
            }
            catch (Exception ex)
            {
                // Any failure removes the placeholder row and shows the message, so no row stays
                // for a database that was not created.
                LogSessions.Database.LogException($"in ConfigDatabasesViewModel while creating database {database.Name}", ex);
                Databases?.Remove(database);
                Workflow.Get<IMessageDialogService>().ShowOkDialog(ex.Message);
            }
        }

        /// <summary>
        /// With Databases null the expression yields true, but CreateDatabaseExecute then returns
        /// without adding a row.
        /// </summary>
        private bool CanCreateDatabaseExecute() => !(Databases?.Any(x => x.IsInEditMode) ?? false);
        /// <summary>
        /// ToList forces the lazy query from GetDatabases to run on the calling thread.
        /// </summary>
        private List<DatabaseViewModel> GetDatabasesList() => GetDatabases().ToList();
    }
}
