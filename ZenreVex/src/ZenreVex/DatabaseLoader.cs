/*
 * Brings a PostgreSQL server up at startup. A configured custom server is tried first; if it
 * cannot connect or verify, that setting is switched off and saved, and the code falls back to the
 * bundled server. For the bundled server it creates the data cluster when absent, prunes old
 * server log files and starts the server unless one is already active on the data directory. Any
 * exception in that path makes it ask the user for an external server and save the choice, or shut
 * the application down on cancel. CreateDatabaseIfNotExists is called separately and creates a
 * named database only when it is missing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex
{

	public class DatabaseLoader
	{

		public static async Task LoadAsync(ILoadStatusObserver observer)
		{

			// first check if we are using custom server and if it's working
			if (ConfigDbServer.I.IsUsingCustomServer)
			{
				// The && short-circuits, so the database is verified only after a successful
				// connection; both blocking calls run on a worker task.
				bool connected = await Task.Factory.StartNew(() => DatabaseService.TryConnect() && DatabaseService.VerifyDatabase());

				// we are using external server
				if (connected)
				{
					LogSessions.Database.LogMessage("Connection to custom posgres server is successfull");
					return;
				}

				LogSessions.Database.LogMessage("Failed to connect to custom postgres server");
				// The custom-server flag is cleared and saved before falling through to the
				// bundled-server path below.
				ConfigDbServer.I.IsUsingCustomServer = false;
				ConfigDbServer.I.Save();
			}

			try
			{
				// initing db cluster if needed
				await Task.Factory.StartNew(() => InitDatabaseCluster(ConfigDbServer.I.DataDirectory, observer));

				DatabaseLogFilesHelper.RemoverExpiredLogFiles();

				// When a server is already active on this data directory, no start is attempted;
				// only a warning is logged.
				bool serverActive = await PgBundledServerHelper.IsServerActiveAsync(ConfigDbServer.I.DataDirectory, LogSessions.Database);

				// if we previously shut down app unexpectedly then we might don't have this db instance but still have running server
				if (serverActive)
				{
					LogSessions.Database.LogWarning("Bundled server is already running. Probably server failed to stop after the last shutdown. Consider installing external PostgreSQL server.");
				}
				else
				{
					observer.OnStatusChanged("Starting database server...");

					LogSessions.Database.LogMessage($"Starting bundled server  on {ConfigDbServer.I.DataDirectory}: {ConfigDbServer.I.ServerConnection.Port}...");

					await PgBundledServerHelper.StartServerAsync(ConfigDbServer.I.DataDirectory, ConfigDbServer.I.ServerConnection.Port, DatabaseLogFilesHelper.GetLogFileName());

					LogSessions.Database.LogMessage("PostgreSQL bundled server successfully started on " + ConfigDbServer.I.DataDirectory);
				}
			}
			catch (Exception ex)
			{
				LogSessions.Database.LogException($"Can't start database server on {ConfigDbServer.I.DataDirectory}: {ConfigDbServer.I.ServerConnection.Port}", ex);

				var msgDialog = new MessageBoxDialogService();
				msgDialog.ShowOkDialog($"{Properties.MainWindow.CantConnectToBundledPostgres} {Properties.MainWindow.AlsoDeleteFolderMayHelp} {ConfigDbServer.I.DataDirectory}");

				// A null result means the dialog was cancelled; a default database name is offered
				// when none is configured.
				DatabaseDialogResult res = new DatabaseDialogServiceService().ShowDialog(ConfigDbServer.I.CustomServerConnection, DatabaseTypes.TELVAREL3, ConfigDbServer.I.CustomServerDatabaseName ?? "CalsaLia3", true, true);

				if (res == null)
				{
					LogSessions.Database.LogMessage("PostgreSQL server dialog canceled. Closing application...");
					ApplicationHelper.ShutDown();
					return;
				}

				LogSessions.Database.LogMessage($"User selected external postgres server {res.ServerConnection}/{res.DatabaseName}");

				// The choice is only saved here; this call makes no connection to the selected
				// server.
				ConfigDbServer.I.SetCustomServer(res.ServerConnection, res.DatabaseName).Save();
			}
		}

		private static void InitDatabaseCluster(string dataDir, ILoadStatusObserver observer)
		{
			// A directory that is not already a cluster is deleted first, so initialization starts
			// from an empty location rather than from leftover contents.
			if (!PgBundledServerHelper.IsDatabaseCluster(dataDir))
			{
				LogSessions.Database.LogMessage("Initializing database cluseter on " + dataDir);
				observer.OnStatusChanged("Initializing database cluster...");


				DirectoryHelper.DeleteIfExists(dataDir);

				PgBundledServerHelper.InitDatabaseCluster(dataDir);
			}
		}

		public static async Task CreateDatabaseIfNotExists(string databaseName, ServerConnection sc, ILoadStatusObserver observer)
		{
			// The observer may be null here, unlike in LoadAsync, which calls it without a check.
			if (!await Task.Factory.StartNew(() => PgDatabaseHelper.DatabaseExists(databaseName, sc)))
			{
				LogSessions.Database.LogMessage($"Creating database : {sc}; {databaseName}");
				observer?.OnStatusChanged("Creating database...");

				await Task.Factory.StartNew(() => DatabaseService.CreateDatabase(sc, databaseName));
			}
		}

	}


	public class DatabaseLogFilesHelper
	{
		public static string GetLogFileName()
		{
			// The "g" format is culture-dependent and can contain '/' and ':', which cannot appear
			// in Windows file names, so both are replaced with '_'.
			return $"{Environment.CurrentDirectory}\\logs\\pgsqllog_{DateTime.Now.ToString("g").Replace("/", "_").Replace(":", "_")}.txt";
		}

		public static void RemoverExpiredLogFiles()
		{
			string folder = $"{Environment.CurrentDirectory}\\logs";

			if (!System.IO.Directory.Exists(folder))
			{
				return;
			}

			// Subfolders are searched too, and the "pgsqllog_" test runs on the full path, so
			// files older than two days by creation time are deleted whenever the folder path or
			// the file name contains it.
			System.IO.Directory.GetFiles(folder, "*", System.IO.SearchOption.AllDirectories)

					.Where(x => x.Contains("pgsqllog_"))
					// remove files that were created more than 2 days ago
					.Where(file => System.IO.File.GetCreationTime(file) < DateTime.Now.AddDays(-2))

					.ToList().ForEach(System.IO.File.Delete);
		}
	}
}
